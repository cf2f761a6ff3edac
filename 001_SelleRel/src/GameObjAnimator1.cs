/*
 * Runs a chain of animations on this object, where each AnimParam1 entry may name, through
 * _relayAnimIndex, the entry to play after it finishes. Entries can be started by index, or by
 * name through a table built in Awake with StringComparerIgnoreCase. When an animation ends with
 * no valid next entry, the method named in _methodToInvoke is sent to GUIEventHandler. Animators
 * and the optional self-destroy both use game time, or real time when _isRealTime is set.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AnimParam1 : AnimParam {
	/// <summary>
	/// Index of the entry played after this one; the default of -1 ends the chain.
	/// </summary>
	public int _relayAnimIndex = -1;
}

public class GameObjAnimator1 : MonoBehaviour, AnimTarget {
	public bool _isRealTime;
	public int _startAnimIndex;
	public float _gameObjDestroyTime;
	public AnimParam1[] _anims;

	public Material _animMaterial;
	public string _colorName = "_Color";

	public string _methodToInvoke;

 	protected Vector3 _basePos;
	protected Vector3 _baseRot;
	protected Vector3 _baseScale;
	protected Transform _TM;
	protected GameObject _gameObj;
	protected float _startTime;
	protected Animator _animator;
	protected AnimParam1 _curAnim;
	protected bool _started;

	protected Dictionary<string,int> _nameTable;


	public float curTime {
		get {
			return isRealTime ? Time.realtimeSinceStartup : Time.time;
		}
	}
	public bool isRealTime {
		get {
			return _isRealTime;
		}
	}

	void Awake() {
		_TM = transform;
		_gameObj = gameObject;
		_basePos = _TM.localPosition;
		_baseRot = _TM.localRotation.eulerAngles;
		_baseScale = _TM.localScale;
		_startTime = curTime;

		UpdateNameTable();
	}
	protected void UpdateNameTable() {
		if( _nameTable != null ) {
			_nameTable.Clear();
		}
		// Entries with empty names are skipped, and on a duplicate name the first index is kept
		// and an error is logged. The table is created only when a named entry exists, so with
		// none it stays null and name lookups do nothing.
		for( int i=0; i < _anims.Length; ++i ) {
			AnimParam1 param = _anims[ i ];
			if( param.name.Length == 0 ) {
				continue;
			}
			if( _nameTable == null ) {
				_nameTable = new Dictionary<string,int>( new StringComparerIgnoreCase() );
			}
			if( _nameTable.ContainsKey( param.name ) ) {
				Debug.LogError( "Conflict Key : " + param.name );
			} else {
				_nameTable[ param.name ] = i;
			}
		}
	}
	void OnAnimEnd() {
		if( _methodToInvoke.Length == 0 ) {
			return;
		}

		GUIEventHandler.instance.Invoke( _methodToInvoke, 0 );
	}

	// Use this for initialization
	void Start () {
		if( 0 <= _startAnimIndex ) {
			SetCurAnimator( _startAnimIndex );
			if( _animator != null ) {
				_animator.Update();
			}
		}
	}

	public void SetCurAnimator( string name ) {
		if( _nameTable == null ) {
			return;
		}
		if(!_nameTable.ContainsKey( name ) ) {
			return;
		}
		int index = _nameTable[ name ];
		SetCurAnimator( index );
	}
	public void SetCurAnimator( int index ) {
		Animator oldAnimator = _animator;
		// An out-of-range index, such as a relay of -1, clears the current animation.
		if( index >= 0 && index < _anims.Length ) {
			_curAnim = _anims[ index ];
			_animator = _curAnim.CreateAnimator( this, isRealTime );
		} else {
			_animator = null;
			_curAnim = null;
		}
		// Restarts the destroy clock only when _startTime still reads exactly 0 and an animation
		// begins where none was running.
		if( oldAnimator == null && _animator != null && _startTime == 0f ) {
			_startTime = curTime;
		}
	}

	// Update is called once per frame
	void Update () {
		if( _animator != null ) {
			_animator.Update();

			if( !_animator.IsActive ) {
				// Read before the animator is dropped, because SetCurAnimator replaces _curAnim.
				int relayIndex = _curAnim._relayAnimIndex;

				_animator.OnDestroy();
				_animator = null;
				
				SetCurAnimator( relayIndex );
				if( _animator == null ) {
					OnAnimEnd();
				}
			}
		}

		UpdateAutoDestory();
	}

	protected void UpdateAutoDestory() {
		// A negative _gameObjDestroyTime disables self-destroy.
		if( _gameObjDestroyTime < 0f ) {
			return;
		}
		
		float elapsedTime = curTime - _startTime;
		if( elapsedTime < _gameObjDestroyTime ) {
			return;
		}
		
		CommonAction.SafeDestroy( _gameObj );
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
		if( _animMaterial != null ) {
			_animMaterial.SetColor( _colorName, col );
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
		if( _animMaterial != null ) {
			return _animMaterial.GetColor( _colorName );
		}

		return Color.white; 
	}

	#endregion

}
