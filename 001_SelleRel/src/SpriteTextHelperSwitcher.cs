/*
 * Cycles the text of all child SpriteTexts through a list of string ids, switching once every
 * _durationPerOnce seconds of real time. In random mode it draws ids without repeating until the
 * pool is empty and then refills it. Otherwise it steps through the array in order.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("EZ GUI/Controls/SpriteTextHelper Switcher")]
public class SpriteTextHelperSwitcher : MonoBehaviour 
{
	public StringTable.StringId[] _strings;
	public float _durationPerOnce;
	public bool _randomSelect;
	
	protected List<StringTable.StringId> _randomIndices = new List<StringTable.StringId>();
	protected uint _curIndex;
	protected float _lastSwitchTime;
	
	protected StringTable.StringId stringId;
	
	private void Start() 
	{
		Select();
	}
	
	public void Refresh()
	{
		var str = StringTable.instance.GetItem(stringId);
		foreach(var textClass in GetComponentsInChildren<SpriteText>(true))
			textClass.Text = str;
	}
	
	protected void ResetRandomIndex()
	{
		_randomIndices.Clear();
		
		foreach(var id in _strings)
			_randomIndices.Add(id);
	}
	
	protected void Select()
	{
		if(_randomSelect)
		{
			if(_randomIndices.Count == 0)
				ResetRandomIndex();
			
			var idx = UnityEngine.Random.Range(0, _randomIndices.Count);
			if (idx < _randomIndices.Count)
			{
				stringId = _randomIndices[idx];
				Refresh();
				_randomIndices.RemoveAt(idx);
			}
		}
		else
		{
			// Increments before the modulo, so the first Select shows index 1 rather than 0. With
			// 3 ids the order is 1, 2, 0.
			_curIndex = ++_curIndex % (uint)_strings.Length;
			if(_curIndex >= 0 && _curIndex < _strings.Length)
			{
				stringId = _strings[_curIndex];
				Refresh();
			}
		}
		
		_lastSwitchTime = Time.realtimeSinceStartup;
	}

	// Update is called once per frame
	void Update () 
	{
		if(Time.realtimeSinceStartup - _lastSwitchTime >= _durationPerOnce)
		{
			Select();
		}
	}
}
