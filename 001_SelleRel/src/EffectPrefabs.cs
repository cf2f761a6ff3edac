/*
 * Groups of prefab, curve and number settings, each marked Serializable so Unity stores and edits
 * them as data on whatever component holds them. Most groups only hold public fields and read-only
 * properties that return those fields. ShopItemIconPrefab is the exception: its integer indexer
 * serves icon prefabs from a table that it fills from its fields on the first read.
 */
using UnityEngine;

[System.Serializable]
public class EffectPrefabs2
{
	public GameMode			_Mode;
	public GameObject		_GameSelect;
	public GameObject		_GameStart;
	public GameObject		_GameWin;
	public GameObject		_GameOver;
	
	public GameMode		mode		{ get { return _Mode; } }
	public GameObject	gameSelect	{ get { return _GameSelect; } }
	public GameObject	gameStart	{ get { return _GameStart; } }
	public GameObject	gameWin		{ get { return _GameWin; } }
	public GameObject	gameOver	{ get { return _GameOver; } }
}

[System.Serializable]
public class EffectPrefabs1
{
	public EventSeqPrefsAttackType		_Hit;
	public EventSeqPrefsAttackType		_HitCounter;
	public EventSeqPrefsAttackType		_GuardHit;
	public EventSeqPrefsAttackType		_Down;
	public EventSeqPrefsAttackType		_DownGuard;
	public EventSeqPrefsAttackType		_DownCounter;
	
	public GameObject		_CountDown;
	public GameObject		_RecoveryPercent;
	public GameObject		_PlayerCounterHit;
	public GameObject		_OutOfStamina;
	public GameObject		_RecoveryStamina;
	
	public GameObject		_RoundStart;
	public GameObject		_RoundEnd;
	public GameObject		_ResumeFight;
	public GameObject		_KnockDown;
	public GameObject		_KnockOut;
	
	public GameObject		_CommandNotice;
	
	public GameObject		outofstamina	{ get { return _OutOfStamina; } }
	public GameObject		recoveryStamina	{ get { return _RecoveryStamina; } }
	public GameObject		recoveryPercent	{ get { return _RecoveryPercent; } }
	public GameObject		roundStart		{ get { return _RoundStart; } }
	public GameObject		roundEnd		{ get { return _RoundEnd; } }
	public GameObject		resumeFight		{ get { return _ResumeFight; } }
	public GameObject		knockDown		{ get { return _KnockDown; } }
	public GameObject		knockOut		{ get { return _KnockOut; } }
	public GameObject		commandNotice	{ get { return _CommandNotice; } }
}

[System.Serializable]
public class EffectByState
{
	public GameManager.GameStateID	_State;
	public GameObject		_Enter;
	public GameObject		_Leave;
	
	public GameManager.GameStateID	state	{ get { return _State; } }
	public GameObject		enter	{ get { return _Enter; } }
	public GameObject		leave	{ get { return _Leave; } }	
}

[System.Serializable]
public class ShopItemIconPrefab
{
	public Vector3		_offset;
	public GameObject	_locked;
	public GameObject	_checked;
	public GameObject	_new;
	public GameObject	_grayed;
	public GameObject	_level;
	public GameObject	_discount;
	
	/// <summary>
	/// Fills the icon table by casting each ShopItemIcon.Type value to an int slot. The array is
	/// created only when none exists, so calling this again rewrites the same slots.
	/// </summary>
	protected void Init()
	{
		if( null == _prefabs ) {
			_prefabs = new GameObject[5];
		}
		
		_prefabs[(int)ShopItemIcon.Type.Locked]	= _locked;
		_prefabs[(int)ShopItemIcon.Type.Grayed]	= _grayed;
		_prefabs[(int)ShopItemIcon.Type.Checked]= _checked;
		// New and None slots are set to null, so indexing with either yields no prefab, even when
		// _new is assigned.
		_prefabs[(int)ShopItemIcon.Type.New]	= null;
		_prefabs[(int)ShopItemIcon.Type.None]	= null;
	}
	
	protected GameObject[] _prefabs;
	/// <summary>
	/// The table is built on the first read, not at deserialization. An index that falls outside
	/// the five slots throws IndexOutOfRangeException.
	/// </summary>
	public GameObject this[int i]	{
		get {
			if( null == _prefabs )
				Init();
			
			return _prefabs[i];
		}
	}
	
	/// <summary>
	/// The discount prefab is read through this property and is not stored in the indexed table.
	/// </summary>
	public GameObject discount { get { return _discount; } }
}

[System.Serializable]
public class DownSystem
{
	public AnimationCurve	_DecreaseCurve;
	public AnimationCurve	_IncreaseCurve;
	public AnimationCurve	_RenderCurve;
	public AnimationCurve	_HealthCurve;
}

[System.Serializable]
public class EventTimeScale1
{
	public int _PerfectDodge;
	public int _GuardBreak;
}
