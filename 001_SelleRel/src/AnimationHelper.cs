/*
 * Holds the fields that describe how the required Animation component on this object is browsed
 * and played. These are the selection, the speed and its 0 to 2 bounds, the filter text, the
 * scroll position and the wrap mode, which is Loop by default; player returns this object.
 */
using UnityEngine;

[RequireComponent (typeof(Animation))]
public class AnimationHelper : MonoBehaviour, CustomInspectorHelper
{
	public int[] items;
	public WrapMode _WrapMode = WrapMode.Loop;
	public readonly float FRAMES_PER_SECOND = 30.0f;
	public Animation _anim;
	
	protected int selected = 0;
	protected float animSpeed = 1.0f;
	protected float animMaxSpeed = 2.0f;
	protected float animMinSpeed = 0.0f;
	protected float animListViewHeight = 300f;
	protected string filter = string.Empty;
	protected bool sorting = true;
	protected string curAnimName = string.Empty;
	protected Vector2 scrollPosition = Vector2.zero;
	protected float prevSpeed = 1.0f;
	protected bool m_started = false;
	
	public GameObject player {
		get { return this.gameObject; }
	}
	
	public WrapMode wrapMode {
		get { return _WrapMode; }
	}
}
