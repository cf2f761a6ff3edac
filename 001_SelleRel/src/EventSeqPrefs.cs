/*
 * Maps punch and upgrade kinds to inspector-set values: a float per punch, and effect prefabs per
 * punch or per upgrade stat. The remaining classes are serializable bundles of prefabs for fight
 * events, mode selection, game start/end and training phases. Callers pick a value by passing an
 * enum to a GetValue switch; any kind without a case gets a neutral result instead of an
 * exception.
 */
using UnityEngine;

[System.Serializable]
public class AttackTypeStat
{
	public float	_Jab = 1.0f;
	public float	_Hook = 1.0f;
	public float	_Uppercut = 1.0f;
	public float	_Straight = 1.0f;
	
	/// <summary>
	/// Any action type other than the four punches returns 0, so a caller that multiplies by the
	/// result zeroes the effect for such actions.
	/// </summary>
	public float GetValue( Athlete.ActionType type )
	{
		switch( type ) {
		case Athlete.ActionType.JAB: return _Jab;
		case Athlete.ActionType.HOOK: return _Hook;
		case Athlete.ActionType.UPPERCUT: return _Uppercut;
		case Athlete.ActionType.STRAIGHT: return _Straight;
		default: return 0.0f;
		}
	}
}
[System.Serializable]
public class EventSeqPrefsAttackType
{
	public GameObject	_Jab;
	public GameObject	_Hook;
	public GameObject	_Uppercut;
	public GameObject	_Straight;
	
	/// <summary>
	/// The category overload has no straight case. A STRAIGHT category, or any other one, falls to
	/// default and returns null, so callers must handle a missing prefab.
	/// </summary>
	public GameObject GetValue( AttackAttribute.eCategory type )
	{
		switch( type ) {
		case AttackAttribute.eCategory.JAB: return _Jab;
		case AttackAttribute.eCategory.HOOK: return _Hook;
		case AttackAttribute.eCategory.UPPERCUT: return _Uppercut;
		default: return null;
		}
	}
	
	public GameObject GetValue( Athlete.ActionType type )
	{
		switch( type ) {
		case Athlete.ActionType.JAB: return _Jab;
		case Athlete.ActionType.HOOK: return _Hook;
		case Athlete.ActionType.UPPERCUT: return _Uppercut;
		case Athlete.ActionType.STRAIGHT: return _Straight;
		default: return null;
		}
	}
}


[System.Serializable]
public class EventPrefabUpgrade
{
	public GameObject	_Health;
	public GameObject	_Stamina;
	public GameObject	_Jab;
	public GameObject	_Hook;
	public GameObject	_Uppercut;

	/// <summary>
	/// MENTAL is served by the _Stamina prefab. Unlisted stat types return null.
	/// </summary>
	public GameObject GetValue( StatUpgradeInfo.Type type ){
		switch( type ) {
		case StatUpgradeInfo.Type.HEALTH:	return _Health;
		case StatUpgradeInfo.Type.MENTAL:	return _Stamina;
		case StatUpgradeInfo.Type.JAB:		return _Jab;
		case StatUpgradeInfo.Type.HOOK:		return _Hook;
		case StatUpgradeInfo.Type.UPPERCUT:	return _Uppercut;
		default: return null;
		}
	}
}

[System.Serializable]
public class EventSeqPrefs1
{
	public EventSeqPrefsAttackType		_HitTry;
	
	public EventSeqPrefsAttackType		_Hit;
	public EventSeqPrefsAttackType		_HitCounter;
	public EventSeqPrefsAttackType		_PerfectDodge;
	public EventSeqPrefsAttackType		_GuardHit;
	public EventSeqPrefsAttackType		_Down;
	public EventSeqPrefsAttackType		_DownGuard;
	public EventSeqPrefsAttackType		_DownCounter;
	
	public GameObject		_Recover;
	
	public GameObject		_RoundStart;
	public GameObject		_RoundEnd;
	public GameObject		_ResumeFight;
	
	public GameObject		_GameOver;
}

[System.Serializable]
public class EventSeqPrefs2
{
	public GameObject		_SelectQuickPlay;
	public GameObject		_SelectWorldSeries;
}

[System.Serializable]
public class EventSeqPrefs3
{
	public GameObject		_GameStart;
	public GameObject		_GameOver;
	public GameObject		_GameWin;
}

[System.Serializable]
public class TrainingPrefabs
{
	public GameObject		_Ready;
	public GameObject		_Run;
	public GameObject		_Result;
	public GameObject		_Good;
	public GameObject		_Miss;

	public GameObject		_InputTimeLeft;

	public GameObject ready	{ get { return _Ready; } }
	public GameObject run	{ get { return _Run; } }
	public GameObject result{ get { return _Result; } }
	public GameObject good	{ get { return _Good; } }
	public GameObject miss	{ get { return _Miss; } }
	public GameObject inputTimeLeft	{ get { return _InputTimeLeft; } }
}
