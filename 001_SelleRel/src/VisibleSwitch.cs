/*
 * Shows one of _targetObjects at a time and switches every _durationPerOnce real-time seconds,
 * either in order or at random.
 */
using UnityEngine;

public class VisibleSwitch : MonoBehaviour {
	public GameObject[] _targetObjects;
	public float _durationPerOnce;
	public bool _randomSelect;

	protected uint _curIndex;
	protected float _lastSwitchTime;

	// Use this for initialization
	void Start () {
		HideAll();
		// _curIndex starts at 0 and Select advances it first, so sequential mode begins at index
		// 1; with 3 objects the order is 1, 2, 0, 1.
		Select();
		ShowCurObj();
	}

	protected void HideAll() {
		foreach( GameObject go in _targetObjects ) {
			go.SetActiveRecursively( false );
		}
	}

	protected void ShowCurObj() {
		if( _curIndex < _targetObjects.Length ) {
			GameObject obj = _targetObjects[ _curIndex ];
			obj.SetActiveRecursively( true );
		}
	}

	protected void Select() {
		if( _randomSelect ) {
			uint oldIndex = _curIndex;
			_curIndex = ( uint )Random.Range( 0, _targetObjects.Length );
			// One re-roll lowers the chance of repeating the same object but does not rule it out.
			if( oldIndex == _curIndex ) {
				_curIndex = ( uint )Random.Range( 0, _targetObjects.Length );
			}
		} else {
			_curIndex = ( _curIndex + 1 ) % ( uint )_targetObjects.Length; 
		}
		_lastSwitchTime = Time.realtimeSinceStartup;
		
	}

	// Update is called once per frame
	void Update () {
		if( Time.realtimeSinceStartup - _lastSwitchTime >= _durationPerOnce ) {
			HideAll();
			Select();
			ShowCurObj();
		}
	}
}
