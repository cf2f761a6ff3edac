/*
 * Keeps a prefab effect on a named part of an athlete while the athlete is groggy. Awake finds the
 * named transform among this object's children and instantiates the prefab as a child. Each Update
 * then moves the effect to the target's position plus a world-space offset.
 */
using UnityEngine;

public class GroggyEffect : MonoBehaviour {
	public GameObject _prefab;
	
	public string _targetName;
	
	public Vector3 _offset;
	protected Athlete _athlete;
	
	protected GameObject _effect;
	protected Transform _TM;
	protected Transform _targetTM;
	
	public Transform targetTM { get { return _targetTM; } }
	public Vector3 	 offset { get { return _offset; } }
	
	Transform FindTarget(string name) {
		var transForms = transform.GetComponentsInChildren<Transform>();
		foreach(var _tr in transForms) {
			if(_tr.name == name) {
				return _tr;		
			}
		}
		return null;
	}
	
	void Awake() {
		_targetTM = FindTarget(_targetName);
		_athlete = GetComponent<Athlete>();
		if(null == _effect) {
			if(null != _prefab) {
				_effect = CommonAction.CreateGameObject(_prefab);
			}
		}
		if(null != _effect) {
			_effect.transform.localPosition = Vector3.zero;
			_effect.transform.parent = transform;
			_TM = _effect.transform;
		}
	}

	void Update () {
		// When the athlete is not groggy, Show(false) also disables this component, so Update
		// stops until something calls Show(true). Without an Athlete, the effect always follows
		// the target.
		if(null != _athlete && !_athlete.groggy) { 
			Show(false);
			return;
		}

		if(null == _TM || null == targetTM) {
			return;	
		}
		_TM.position = targetTM.position + offset;
	}
	
	public void Show(bool show) {
		enabled = show;
		if(null == _effect) {
			return;	
		}
		_effect.SetActiveRecursively(show);
	}
}
