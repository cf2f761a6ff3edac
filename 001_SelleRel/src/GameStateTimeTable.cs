/*
 * Holds the timing settings for game states and training phases, each with a field initializer as
 * its default. Read-only properties expose every field to other code.
 */
using UnityEngine;

[System.Serializable]
public class GameStateTimeTable
{
	/// <summary>
	/// These initializers only apply when the serialized data does not override them, for example
	/// on a newly added component.
	/// </summary>
	public float _RecoveryTime = 3.0f;
	public float _FightReadyTime = 1.0f;
	public float _CornerTime = 5.0f;
	public float _RoundTime = 2.0f;
	public float _DecisionTime = 3.0f;
	public float _FightTime = 180.0f;
	public float _TrainReadyTime = 3.0f;
	public float _TrainRunTime = 1.0f;
	public float _TrainResultTime = 1.0f;
	public float _SandbagPatternTime = 1.0f;
	
	public float recoveryTime	{ get { return _RecoveryTime; } }
	public float fightReadyTime	{ get { return _FightReadyTime; } }
	public float cornerTime		{ get { return _CornerTime; } }
	public float roundTime		{ get { return _RoundTime; } }
	public float decisionTime		{ get { return _DecisionTime; } }
	public float fightTime		{ get { return _FightTime; } }
	
	public float trainReadyTime	{ get { return _TrainReadyTime; } }
	public float trainRunTime	{ get { return _TrainRunTime; } }
	public float trainResultTime	{ get { return _TrainResultTime; } }
	public float sandbagPatternTime	{ get { return _SandbagPatternTime; } }
}
