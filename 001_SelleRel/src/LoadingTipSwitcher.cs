using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rotates loading tips every _durationPerOnce seconds of real time, so it keeps running while
/// timeScale is 0.
/// </summary>
public class LoadingTipSwitcher : MonoBehaviour
{
	protected StringTable.StringId[] _strings;

	public float _durationPerOnce;

	public bool _randomSelect;

	protected uint _curIndex;

	protected float _lastSwitchTime;

	protected List<StringTable.StringId> _randomIndices = new List<StringTable.StringId>();

	protected StringTable.StringId stringId;

	private void Start()
	{
		Select();
	}

	private void Awake()
	{
		bool flag = false;
		List<StringTable.StringId> list = new List<StringTable.StringId>();
		int num = 1;
		// Collects Loading_GameTip001, 002 and so on, stopping at the first number missing from
		// StringId, so tips must be numbered without gaps.
		while (!flag)
		{
			string value = $"Loading_GameTip{num:000}";
			flag = !Enum.IsDefined(typeof(StringTable.StringId), value);
			if (!flag)
			{
				StringTable.StringId item = (StringTable.StringId)(int)Enum.Parse(typeof(StringTable.StringId), value);
				list.Add(item);
			}
			num++;
		}
		_strings = list.ToArray();
	}

	public void Refresh()
	{
		string item = StringTable.instance.GetItem(stringId);
		SpriteText[] componentsInChildren = GetComponentsInChildren<SpriteText>(true);
		foreach (SpriteText spriteText in componentsInChildren)
		{
			spriteText.Text = item;
		}
	}

	protected void ResetRandomIndex()
	{
		_randomIndices.Clear();
		StringTable.StringId[] strings = _strings;
		foreach (StringTable.StringId item in strings)
		{
			_randomIndices.Add(item);
		}
	}

	protected void Select()
	{
		if (_randomSelect)
		{
			// Random mode removes each shown tip from the pool and refills the pool once it is
			// empty, so tips are not repeated within a cycle.
			if (_randomIndices.Count == 0)
			{
				ResetRandomIndex();
				Debug.Log((object)"ResetRandomIndex");
			}
			int num = UnityEngine.Random.Range(0, _randomIndices.Count);
			if (_randomIndices == null || _randomIndices.Count == 0)
			{
				Debug.Log((object)"Wrong Random Indices");
			}
			if (num < _randomIndices.Count)
			{
				stringId = _randomIndices[num];
				Refresh();
				_randomIndices.RemoveAt(num);
			}
			else
			{
				Debug.Log((object)("OutOfRange : " + num + "( " + _randomIndices.Count + ")"));
			}
		}
		else
		{
			// The index is advanced before use, so the first sequential tip shown is index 1, or
			// index 0 when there is only one tip.
			_curIndex = (_curIndex + 1) % (uint)_strings.Length;
			if (0 <= _curIndex && _curIndex < _strings.Length)
			{
				stringId = _strings[_curIndex];
				Refresh();
			}
		}
		_lastSwitchTime = Time.realtimeSinceStartup;
	}

	private void Update()
	{
		if (Time.realtimeSinceStartup - _lastSwitchTime >= _durationPerOnce)
		{
			Select();
		}
	}
}
