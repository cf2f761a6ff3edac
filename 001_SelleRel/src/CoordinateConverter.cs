/*
 * Places a GUI element over a world position each frame. The main camera projects the point to
 * viewport space, the result is mapped onto a 300 by 160 GUI area centred on the origin, and it is
 * written to the local position. Child PackedSprites are hidden while the point lies outside the
 * viewport.
 */
using UnityEngine;

public class CoordinateConverter : MonoBehaviour {
	
	public enum eType {
		WORLD_TO_GUI,		// ワールド座標→GUI
	}
	
	protected Transform _TM;
	protected eType _type = eType.WORLD_TO_GUI;
	protected Vector3 	_worldPos;
	public Vector3 		worldPos { get { return _worldPos; } set { _worldPos = value; } }

	protected PackedSprite[] _sprites;
	protected Camera	_camera;
	protected bool		hide = false;

	// Use this for initialization
	void Awake() {
		_TM = gameObject.transform;
		_sprites = gameObject.GetComponentsInChildren<PackedSprite>();
		_camera = Camera.mainCamera;
	}

	// Update is called once per frame
	void Update () {
		Vector3 pos = new Vector3();

		bool visibility = WorldToGuiPoint(ref pos, _worldPos);
		if (!visibility) {
			HideSprites(true);
			return;
		}
		HideSprites(false);

		_TM.localPosition = pos;
	}
	
	protected void HideSprites(bool hf) {
		// Hide is called only when the state changes, not on every frame.
		if (hf == hide) 	return;
		foreach (PackedSprite sprite in _sprites) {
			sprite.Hide(hf);
		}
		hide = hf;
	}

	protected bool WorldToGuiPoint(ref Vector3 gui, Vector3 world)
	{
		Vector3 pos = _camera.WorldToViewportPoint(world);
		if (pos.x < 0 || pos.x > 1 || pos.y < 0 || pos.y > 1) {
			return false;
		}

		float width = 300;
		float height = 160;
		
		// Example: viewport x 0.75 gives (0.75 - 0.5) * 300 = 75, and the viewport centre maps to
		// 0.
		gui.x = Mathf.Clamp(pos.x - 0.5f, -0.5f, 0.5f) * width;
		gui.y = Mathf.Clamp(pos.y - 0.5f, -0.5f, 0.5f) * height;
		gui.z = 100;
		return true;
	}
}// class CoordinateConverter : MonoBehaviour
