/*
 * Drives the bundle target's transform, and optionally a material color, through an Animator built
 * from _animParam for as long as the step runs. AnimTarget1 is the adapter the animator writes
 * through: Init records the target's local position, Euler rotation and scale as base values, and
 * the Set methods apply new local values. Update steps the animator each frame and drops it once
 * it is inactive; EndSeq disposes of it if it is still running.
 */
using UnityEngine;

//-------------------------
[AddComponentMenu("Sequence/Units/Motion Tweening")]
public class SeqUnitMotionTween : SeqUnit
{
	public AnimParam	_animParam;
	
    public Material _animMaterial;
    public string _colorName = "_Color";

    /// <summary>
    /// Color goes through the named shader property; with no material, Set is ignored and the base
    /// color reads as white.
    /// </summary>
    public class AnimTarget1 : AnimTarget
    { 
		public Transform _targetTM;
        public Material _targetMaterial;
        public string _colorName;

		protected Vector3	_basePos;
		protected Vector3	_baseRot;
		protected Vector3	_baseScale;

		//---- Member Functions -----------
		public void Init( Transform TM, Material targetMat, string colorName ) {
            _targetTM = TM;
			_targetMaterial = targetMat;
            _colorName = colorName;
			_basePos = _targetTM.localPosition;
			_baseRot = _targetTM.localRotation.eulerAngles;
			_baseScale = _targetTM.localScale;
        }

        public void SetAnimPos( Vector3 pos ) {
            _targetTM.localPosition = pos;
        }

        public void SetAnimRot( Vector3 rot ) {
            _targetTM.localRotation = Quaternion.Euler( rot );
        }

        public void SetAnimScale( Vector3 scale ) {
			_targetTM.localScale = scale;
		}

        public void SetAnimColor( Color col ) {
            if ( _targetMaterial != null ) {
                _targetMaterial.SetColor( _colorName, col );
            }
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
            if ( _targetMaterial != null ) {
                return _targetMaterial.GetColor( _colorName );
            }
			return Color.white;
		}
    }

    /// <summary>
    /// One adapter is reused across BeginSeq calls, and Init overwrites its base values from the
    /// current target each time.
    /// </summary>
    protected AnimTarget1 _animTarget = new AnimTarget1();

	//---- Member Functions -----------
	public override	void BeginSeq ()
	{
		if ( _seqBundle.target == null ) {
			Debug.Log( "Target is null (" + _comment + ")" );
			return;
		}
        _animTarget.Init( _seqBundle.target.transform, _animMaterial, _colorName );

		_animator = _animParam.CreateAnimator( _animTarget );
		// Stays null when the target has no Rigidbody, which skips the velocity reset in Update.
		_targetRigidbody = _seqBundle.target.rigidbody;
		enabled = true;
	}
	
	public override	void EndSeq ()
	{
		if ( _animator != null ) {
			_animator.OnDestroy();
			_animator = null;
		}
		_targetRigidbody = null;

		enabled = false;
	}

	void Update ()
	{
		if ( _animator != null ) {
			// rigidbodyは重力などで勝手に動いてしまうので、モーション再生中は常に速度をゼロにしておく
			if ( _targetRigidbody != null ) {
				_targetRigidbody.velocity = Vector3.zero;
				_targetRigidbody.angularVelocity = Vector3.zero;
			}

			_animator.Update();
			
			// Once the animator is destroyed here, the step stays enabled but idles until EndSeq.
			if ( !_animator.IsActive ) {
				_animator.OnDestroy();
				_animator = null;
			}
		}
	}

	//---- Member Variables -----------
	protected Animator	_animator;

	protected Rigidbody		_targetRigidbody; // 比較用に保存

}
