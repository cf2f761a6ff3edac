/*
 * Holds serializable training settings: miss-handling flags, accepted input actions, turn entries
 * and pattern strings with difficulties. Patterns are grouped into a two-level lookup keyed by
 * pattern string length, then difficulty, so GetPattern can pick a random pattern matching both.
 * Sort builds this grouping on the first lookup and does not rebuild it automatically if _Patterns
 * changes later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TrainingTurnInfo
{
	public float _Time = 0f;
	public int _Length = 0;
	public int _Difficulty = 0;

	public float time { get { return _Time; } }
	public int length { get { return _Length; } }
	public int difficulty { get { return _Difficulty; } }

}

[System.Serializable]
public class TrainingPatternInfo
{
	public string _Pattern;
	public int _Difficulty;

	public string pattern { get { return _Pattern; } }
	public int difficulty { get { return _Difficulty; } }

}

[System.Serializable]
public class TrainingInfo
{
	// params
	public bool _ResetWhenMiss = false;
	public bool _EndWhenMiss = false;

	public Athlete.ActionID[] _Inputs;

	public TrainingTurnInfo[] _Turns;

	public TrainingPatternInfo[] _Patterns;


	// setting
	[System.NonSerialized]
	protected Dictionary<int, Dictionary<int, ArrayList>> _Sorted = new Dictionary<int, Dictionary<int, ArrayList>>();

	public Athlete.ActionID[] inputs { get { return _Inputs; } }
	public TrainingTurnInfo[] turns { get { return _Turns; } }
	public TrainingPatternInfo[] patterns { get { return _Patterns; } }
	public bool resetWhenMiss { get { return _ResetWhenMiss; } }
	public bool endWhenMiss { get { return _EndWhenMiss; } }

	/// <summary>
	/// Returns null when there are no patterns or no pool for the length and difficulty pair.
	/// Otherwise it returns a random member of that pool, so patterns sharing both values are
	/// interchangeable.
	/// </summary>
	public TrainingPatternInfo GetPattern(int length, int difficulty)
	{
		if( _Patterns.Length == 0) {
			return null;
		}

		// An empty cache means Sort has not filled it yet. Because _Patterns is non-empty here,
		// Sort adds at least one key, so this lazy build runs once.
		if (_Sorted.Keys.Count == 0) {
			Sort();
		}

		if(!_Sorted.ContainsKey(length)) {
			return null;
		}

		var sortedByLength = _Sorted[length];
		if(!sortedByLength.ContainsKey(difficulty)) {
			return null;
		}

		var pool = sortedByLength[difficulty];
		if(pool.Count == 0) {
			return null;
		}


		int index = CommonAction.RandomValue(0, pool.Count - 1);
		return pool[index] as TrainingPatternInfo;
	}

	public void Sort()
	{
		// Clearing first lets Sort be called again after _Patterns changes without duplicating
		// entries.
		_Sorted.Clear();
		foreach(var pattern in _Patterns) {
			int length = pattern.pattern.Length;

			Dictionary<int, ArrayList> sortedByLength = null;
			if(!_Sorted.TryGetValue(length, out sortedByLength)) {
				sortedByLength = new Dictionary<int,ArrayList>();
				_Sorted[length] = sortedByLength;
			}

			// The difficulty keys the inner dictionary. For example, pattern "ABC" with difficulty 2
			// lands in _Sorted[3][2].
			int difficulty = pattern.difficulty;
			if(!sortedByLength.ContainsKey(difficulty)) {
				sortedByLength[difficulty] = new ArrayList();
			}

			sortedByLength[difficulty].Add(pattern);
		}
	}

}
