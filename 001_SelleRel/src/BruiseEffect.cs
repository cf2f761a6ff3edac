/*
 * Shows bruise effects on a character one hit at a time. Each BruiseSet instantiates its prefabs
 * under a target transform and keeps a pool of effects not yet revealed. Ready refills that pool,
 * and Pop reveals a random effect from it. In Awake, BruiseEffect builds every set under the child
 * named by _target, indexes the sets by lowercased name, selects the first set and hides
 * everything. Each Bruise call then reveals one more effect from the selected set, until _MaxCount
 * are shown or the pool runs out.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BruiseSet {
	public string _name;
	public GameObject [] _prefabs;
	protected GameObject [] _effects;
	
	public void Create(Transform parent) {
		int count = _prefabs.Length;
		// Create must run before Hide or Ready, because both walk _effects.
		_effects = new GameObject[count];
		for(int i=0;i<count;++i) {
			_effects[i] = CommonAction.CreateGameObject(_prefabs[i]);
			Transform tm = _effects[i].transform;
			tm.parent = parent;
			// Zeroed local values place each effect exactly at the target's origin with its
			// rotation and scale.
			tm.localPosition = Vector3.zero;
			tm.localEulerAngles = Vector3.zero;
			tm.localScale = Vector3.one;
		}
	}
	
	public void Hide() {
		foreach(var go in _effects) {
			CommonAction.Show(go, false);	
		}
	}
	
	/// <summary>
	/// Holds the effects not yet popped since the last Ready. Ready refills it from _effects and
	/// Pop drains it.
	/// </summary>
	protected List<GameObject>	_lefts = new List<GameObject>();
	public void Ready() {
		_lefts.Clear();
		_lefts.AddRange(_effects);
	}
	
	/// <summary>
	/// Random.Range with ints excludes the max, so Count lets every remaining object be picked.
	/// </summary>
	public GameObject Pop() {
		GameObject go = null;
		if(_lefts.Count == 0) {
			return null;	
		}
		int index = Random.Range(0, _lefts.Count);
		go = _lefts[index];
		CommonAction.Show(go, true);
		_lefts.RemoveAt(index);
		return go;
	}
}

public class BruiseEffect : MonoBehaviour {

	public string		_target;
    public BruiseSet[]  _bruises;
	
	protected Athlete	_athlete;
	protected Transform	_targetTM;
	protected BruiseSet	_selected = null;
	
	public int			_MaxCount = 4;
	
	protected List<GameObject>	_currents = new List<GameObject>();
	
	protected Dictionary<string, BruiseSet>	_search = new Dictionary<string, BruiseSet>();
	// Use this for initialization
	void Start () {	
	}
	
	void Awake() {
		_athlete = GetComponent<Athlete>();
		_targetTM = FindTarget(_target);
		foreach(var bruise in _bruises) {
			bruise.Create(_targetTM);
			// Dictionary.Add throws on a duplicate key, so two sets whose names differ only in
			// case stop Awake here.
			_search.Add(bruise._name.ToLower(), bruise);
		}	
		// Select(0) runs after the loop, so the chosen pool is filled from already created
		// effects. Reset then hides every effect and clears the hit count.
		Select(0);
		Reset();
	}

	// Target을 검색한다.
	Transform FindTarget(string name) {
		Transform [] transforms = transform.GetComponentsInChildren<Transform>();
		foreach(var _transform in transforms) {
			if(_transform.name == name) {
				return _transform;		
			}
		}
		return null;
	}
	
	// 히트 횟수를 리셋
	public void Reset() {
		foreach(var bruise in _bruises) {
			bruise.Hide();
		}
		if(null != _selected) {
			_selected.Ready();
		}
		_currents.Clear();
	}
	
	// 하나 히트를 한다.
	public void Bruise() {
		// _currents counts reveals since the last Reset. With _MaxCount 4, the fifth call shows
		// nothing.
		if(_MaxCount <= _currents.Count) {
			return;	
		}
		GameObject go = _selected.Pop();
		if(null == go) {
			return;
		}
		_currents.Add(go);
	}
	
	// 부상 종류를 선택한다.
	public void Select(int index) {
		if(index < 0 || _bruises.Length <= index) {
			return;
		}
		// Switching sets leaves effects already shown visible and counted in _currents until
		// Reset.
		_selected = _bruises[index];
		_selected.Ready();
	}
	
	// 부상 종류를 선택한다.
	public void Select(string name) {
		string key = name.ToLower();
		if(!_search.ContainsKey(key)) {
			return;
		}
		_selected = _search[key];
		_selected.Ready();
	}
}
