/*
 * Picks an optional mission for each match from Constants, stores the choice through SaveData,
 * checks it at game over and pays a coin reward. Init must run first; it fills the static table of
 * checkers indexed by eMissionType. A mission is chosen by RandomSelect, restored by Load or
 * cleared by Reset. OnGameStart fixes the reward, and OnGameOver checks the result, saves it and
 * pays out.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MatchMissionInfo
{
	public string _name;
	public StringTable.StringId _nameID;
	public MatchMission.eMissionType _type;
	public int _gold;
	public Athlete.NewActionID _action;
	public AttackAttribute.eCategory _attack;
	public int _count;
	public RelationalTester.eRelationType _comparer;

	public string	name
	{
		get
		{
			return _name;
		}
	}
	public StringTable.StringId nameID
	{
		get
		{
			return _nameID;
		}
	}
}

public class MatchMission
{
	public enum eMissionType
	{
		Perfect = 0, // 퍼펙트로 이기기.
		CounterFinish, // [카운터 훅]으로 KO 이기기.
		Action, // [잽] {n}회 이상 사용하기. 게임끝나기 전에 {n}회 이상 사용한 액션으로 이기고 끝나면 미션성공.
		Round, // [3라운드] 안에 KP로 이기기.
		AttackCount, // [잽] {n}회 이상 사용하기. 게임끝나기 전에 {n}회 이상 사용한 공격으로 이기고 끝나면 미션성공.
		MissionTypeCount,
	}

	protected delegate bool Checker(MatchMissionInfo mission);
	protected static readonly int _numMissionType = (int)eMissionType.MissionTypeCount;
	/// <summary>
	/// The table is static and shared by every instance. Each Init binds the entries to the
	/// instance that called it.
	/// </summary>
	protected static Checker[] _funcs = new Checker[_numMissionType];

	protected MatchMissionInfo _current = null;
	protected string _missionDescFmt = null;

	protected bool _completed = false;
	protected int _reward = 0;

	public bool complete
	{
		get
		{
			return _completed;
		}
	}
	public int reward
	{
		get
		{
			// Reads 0 until OnGameOver has marked the mission complete.
			return complete ? _reward : 0;
		}
	}
	public MatchMissionInfo currentMission 
	{
		get
		{
			return _current;
		}
	}
	
	public string GetCurrentMissionDesc()
	{
		if (_current == null)
		{
			return string.Empty;
		}

		// The format string is loaded once. Placeholder 0 receives the mission name and
		// placeholder 1 the reward.
		if(_missionDescFmt == null)
		{
			_missionDescFmt = StringTable.instance.GetItem(StringTable.StringId.WorldSeries_MissionDesc);
		}

		string missionName = string.Empty;
		if(_current.nameID != StringTable.StringId.Null)
		{
			missionName = StringTable.instance.GetItem(_current.nameID);
		}
		// Falls back to the raw _name when there is no string ID or the lookup gives an empty
		// string.
		if(missionName.Length == 0)
		{
			missionName = _current.name;
		}

		int reward = GetMissionReward();
		return String.Format(_missionDescFmt, missionName, reward);
	}

	public int GetMissionReward()
	{
		if (_current == null)
		{
			return 0;
		}

		//적의 능력치
		float power = 1f + GameManager.instance.enemy.upgrades.GetTotalPoint() / 500f;

		int result = (int)(Mathf.Ceil(_current._gold * power * 0.1f) * 10f);

		return result;
	}

	public void Init()
	{
		// The Action, Round and AttackCount checks compare through RelationalTester.
		RelationalTester.Init();
		_funcs[(int)eMissionType.Perfect] = CheckPerfect;
		_funcs[(int)eMissionType.CounterFinish] = CheckCounterFinish;
		_funcs[(int)eMissionType.Action] = CheckAction;
		_funcs[(int)eMissionType.Round] = CheckRound;
		_funcs[(int)eMissionType.AttackCount] = CheckAttackCount;
	}

	public void RandomSelect()
	{
		bool completeLast = SaveData.GetLastMissionComplete();
		RandomSelect(completeLast);
	}

	public void RandomSelect(bool completeLast)
	{
		int count = SaveData.GetMatchCountNoMission();
		int chance = completeLast ? Constants.instance._MissionChanceSuccess : Constants.instance._MissionChanceFail;
		int loseStreak = SaveData.GetLeagueLosingStreaks();		// 이전 대결의 연패 카운트
		// chance is a percentage passed in together with this instance's completion flag from the
		// last game.
		chance = GameEventHandler.CalcMissionChance(count, chance, complete, loseStreak);

		// rand is 0 to 99. With chance 30, rolls 0 to 29 pick a mission, which is 30 percent. A
		// chance of 0 or less never picks one; 100 or more always does.
		int rand = UnityEngine.Random.Range(0, 100);
		if(rand >= chance)
		{
			// When no mission is picked, the no-mission counter grows by one and the saved mission
			// is cleared.
			SaveData.SetMatchCountNoMission(count + 1);
			SaveData.SetCurrentMission(string.Empty);
			_current = null;
			return;
		}

		MatchMissionInfo[] missions = Constants.instance.missions;
		if(missions == null || missions.Length == 0)
		{
			// An empty mission list leaves both _current and the saved state as they were.
			return;
		}

		rand = UnityEngine.Random.Range(0, missions.Length);
		_current = missions[rand];
		SaveData.SetCurrentMission(_current.name);
		SaveData.SetMatchCountNoMission(0);
	}

	public void Load()
	{
		string missionID = SaveData.GetCurrentMission();
		_current = Constants.instance.GetMissionInfo(missionID);
	}

	public void Reset()
	{
		SaveData.SetCurrentMission(string.Empty);
		SaveData.SetMatchCountNoMission(0);
		
		_current = null;
	}

	public bool CheckComplete()
	{
		if (_current == null)
		{
			return false;
		}
		return CheckComplete(_current);
	}

	public bool CheckComplete(MatchMissionInfo mission)
	{
		// Needs Init to have run and a _type below MissionTypeCount.
		return _funcs[(int)mission._type](mission);
	}

	protected bool CheckPerfect(MatchMissionInfo mission)
	{
		Athlete player = GameManager.instance.player;
		// Every checker first requires that the player won the game.
		if (!GameManager.instance.DidWinTheGame(player)) return false;
		return player.perfect;
	}

	protected bool CheckCounterFinish(MatchMissionInfo mission)
	{
		Athlete player = GameManager.instance.player;
		if (!GameManager.instance.DidWinTheGame(player)) return false;
		NewAttackResult finish = player.record.finish;
		if (finish == null) return false;

		if (!finish.counter) return false;

		return finish.attack.category == mission._attack;
	}

	protected bool CheckAction(MatchMissionInfo mission)
	{
		Athlete player = GameManager.instance.player;
		if (!GameManager.instance.DidWinTheGame(player)) return false;
		int count = player.record.GetActionCount(mission._action);
		return RelationalTester.Test(mission._comparer, count, mission._count);
	}

	protected bool CheckRound(MatchMissionInfo mission)
	{
		int round = GameManager.instance.curRound;
		if (!GameManager.instance.DidWinTheGame(GameManager.instance.player)) return false;
		// Compares the current round number with _count, using the row's comparer.
		return RelationalTester.Test(mission._comparer, round, mission._count);
	}

	protected bool CheckAttackCount(MatchMissionInfo mission)
	{
		Athlete player = GameManager.instance.player;
		if (!GameManager.instance.DidWinTheGame(player)) return false;
		// The category enum value is used as the index into the attack counts.
		int count = player.record.GetAttackCount((int)(mission._attack));
		return RelationalTester.Test(mission._comparer, count, mission._count);
	}

	public void OnNewLeague()
	{
		// Passing false always uses the failure chance, whatever the saved flag says.
		RandomSelect(false);
	}

	public void OnGameStart()
	{
		_completed = false;
		// The reward is fixed at game start, so enemy stat changes during the match do not alter
		// it.
		_reward = GetMissionReward();
	}

	public void OnGameOver()
	{
		if (_current == null)
		{
			return;
		}
		_completed = CheckComplete();
		SaveData.SetMissionComplete(_current.name, _completed);
		SaveData.SetLastMissionComplete(_completed);

		if (_completed)
		{
			// Coins are added only on completion, using the reward fixed at game start.
			SaveData.SetCoin(SaveData.GetCoin() + reward);
		}
	}
}
