/*
 * Plays a start animation on this object's transform, then an end animation, then optionally
 * destroys the object. The object is its own AnimTarget. Awake records the local position,
 * rotation and scale that AnimParam offsets are applied to. All timing counts from Awake in game
 * time.
 */
using UnityEngine;

public class GameObjAnimator : MonoBehaviour, AnimTarget {
	public AnimParam _startAnim;
	public float _startAnimDelay;

	public AnimParam _endAnim;

	public float _endAnimStartTime;
	public float _gameObjDestroyTime;

	protected Vector3 _basePos;
	protected Vector3 _baseRot;
	protected Vector3 _baseScale;
	protected Transform _TM;
	protected GameObject _gameObj;
	protected float _startTime;
	protected Animator _animator;
	protected bool _endAnimStarted;

	void Awake() {
		_TM = transform;
		_gameObj = gameObject;
		// Captured before any animator runs, so later tweens measure from the pose at Awake rather
		// than from a mid-tween one.
		_basePos = _TM.localPosition;
		_baseRot = _TM.localRotation.eulerAngles;
		_baseScale = _TM.localScale;
		_startTime = Time.time;
	}

	void Start() {
		_animator = _startAnim.CreateAnimator( this );
		// Overrides the delay that CreateAnimator copied from the AnimParam's _startDelay.
		_animator.Delay = _startAnimDelay;
	}

	void Update() {
		if( _animator != null ) {
			_animator.Update();

			if( !_animator.IsActive ) {
				_animator.OnDestroy();
				_animator = null;
			}
		}


		float elapsedTime = Time.time - _startTime;

		// The end animation starts only once the start animation is finished and released, even
		// when _endAnimStartTime has already passed, and plays once.
		if( elapsedTime >= _endAnimStartTime && _animator == null && !_endAnimStarted ) {
			_animator = _endAnim.CreateAnimator( this );
			_endAnimStarted = true;
		}

		// A negative _gameObjDestroyTime keeps the object. Otherwise it is destroyed once that
		// many seconds have passed since Awake, whether or not the animations have finished.
		if( _gameObjDestroyTime >= 0 ) {
			if( elapsedTime >= _gameObjDestroyTime ) {
					CommonAction.SafeDestroy( _gameObj );
			} 
		}
	}

	#region AnimTarget members

	public void SetAnimPos( Vector3 pos ) {
		_TM.localPosition = pos;
	}
	public void SetAnimRot( Vector3 rot ) {
		_TM.localRotation = Quaternion.Euler( rot );
	}
	public void SetAnimScale( Vector3 scale ) {
		_TM.localScale = scale;
	}
	public void SetAnimColor( Color col ) {
	}
	public Vector3 GetBasePos() {
		return _basePos;
	}
	public Vector3 GetBaseRot() {
		return _baseRot;
	}
	public Vector3 GetBaseScale() {
		return _baseScale;
	}
	public Color GetBaseColor() {
		return Color.white;
	}

	#endregion
}
