/*
 * Cycles loading-screen tips on a fixed real-time interval. Awake collects the tip string ids,
 * Start shows the first choice, and Update calls Select again each time _durationPerOnce seconds
 * of real time have passed. Select either draws at random, without repeats, from a pool that
 * refills once emptied, or steps through the tips in order. Refresh then writes the chosen tip
 * into every child SpriteText, inactive ones included.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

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
		// Probes Loading_GameTip001, 002 and so on, stopping at the first number with no enum
		// member, so a gap at 005 leaves only four tips.
		bool missing = false;
		List<StringTable.StringId> tips = new List<StringTable.StringId>();
		int tipNumber = 1;
		while (!missing)
		{
			string tipName = $"Loading_GameTip{tipNumber:000}";
			missing = !Enum.IsDefined(typeof(StringTable.StringId), tipName);
			if (!missing)
			{
				StringTable.StringId tip = (StringTable.StringId)Enum.Parse(typeof(StringTable.StringId), tipName);
				tips.Add(tip);
			}
			tipNumber++;
		}
		_strings = tips.ToArray();
	}

	public void Refresh()
	{
		string tipText = StringTable.instance.GetItem(stringId);
		SpriteText[] texts = GetComponentsInChildren<SpriteText>(true);
		foreach (SpriteText spriteText in texts)
		{
			spriteText.Text = tipText;
		}
	}

	protected void ResetRandomIndex()
	{
		_randomIndices.Clear();
		foreach (StringTable.StringId item in _strings)
		{
			_randomIndices.Add(item);
		}
	}

	protected void Select()
	{
		if (_randomSelect)
		{
			// Refilling only when the pool is empty means each tip is shown once before any tip
			// repeats.
			if (_randomIndices.Count == 0)
			{
				ResetRandomIndex();
				Debug.Log("ResetRandomIndex");
			}
			int pick = UnityEngine.Random.Range(0, _randomIndices.Count);
			if (_randomIndices == null || _randomIndices.Count == 0)
			{
				Debug.Log("Wrong Random Indices");
			}
			if (pick < _randomIndices.Count)
			{
				stringId = _randomIndices[pick];
				Refresh();
				_randomIndices.RemoveAt(pick);
			}
			else
			{
				Debug.Log("OutOfRange : " + pick + "( " + _randomIndices.Count + ")");
			}
		}
		else
		{
			// Advances before reading, so the first tip shown is index 1; with three tips the
			// order is 1, 2, 0, 1.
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
		// Uses realtimeSinceStartup, so tips keep switching even when the time scale is zero.
		if (Time.realtimeSinceStartup - _lastSwitchTime >= _durationPerOnce)
		{
			Select();
		}
	}
}
