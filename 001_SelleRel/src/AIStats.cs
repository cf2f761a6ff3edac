using System;

[Serializable]
public class RangeBeginEnd // 범위형  지정자
{
	public int Begin;
	
	public int End;
	
	/// <summary>
	/// A range of 0 to 0 is treated as disabled and never matches, even for p = 0; otherwise both
	/// ends are inclusive, so 1 to 30 matches 1 and 30.
	/// </summary>
	public bool Contains(int p) // p가 범위 내에 있는지 체크
	{
		if(Begin == 0 && End == 0)
			return false;

		return (Begin <= p && p <= End);
	}
}

[Serializable]
public class TimeRange // 범위형  지정자
{
	public float Begin;
	
	public float End;
}

/// <summary>
/// The three ranges are checked against one roll, so they should not overlap; e.g. attack 1 to 40,
/// defend 41 to 80, idle 81 to 100.
/// </summary>
[Serializable]
public class AIStatsDefault // 일반 동작 확률
{
	public RangeBeginEnd _Attack;

	public RangeBeginEnd _Defend;

	public RangeBeginEnd _Idle;
}

[Serializable]
public class AIStatsAttackSuccess // 일반 공격 성공일 때 후속 동작 확률
{
	public RangeBeginEnd _Attack;

	public RangeBeginEnd _Combo;
}

[Serializable]
public class AIStatsWeevingSuccess // 피하기 성공일 때 후속 동작 확률
{
	public RangeBeginEnd _Attack;

	public RangeBeginEnd _Special;
}

/// <summary>
/// Plain weights rather than ranges.
/// </summary>
[Serializable]
public class AttackPreference // 주먹 별 선호율
{
	public int _Jab;

	public int _Hook;

	public int _Uppercut;
}

[Serializable]
public class DefendPreference // 방어 선호율
{
	public RangeBeginEnd _Guard;

	public RangeBeginEnd _Weeving;

	public RangeBeginEnd guard
	{
		get
		{
			return _Guard;
		}
	}

	public RangeBeginEnd weeving
	{
		get
		{
			return _Weeving;
		}
	}
}

[Serializable]
public class AttackAIStats // AI 속성을 위한 클래스
{
	public AIStatsDefault _Default;

	public AIStatsDefault _HitFail;

	public AIStatsDefault _GetHit;

	public AIStatsDefault _Guard;

	public AIStatsAttackSuccess _AttackSuccess;

	public AIStatsWeevingSuccess _WeevingSuccess;

	public AttackPreference _AttackPreference;

	public DefendPreference _DefendPreference;


	// 체력 회복 확률
	public int _RecoveryProbability;


	// Weaving, Guard한 시간을 랜덤하게 설정하기 위한 클래스
	public TimeRange _WeavingTime;

	public TimeRange _GuardTime;

	public TimeRange _IdleTime;

	/// <summary>
	/// Defaults to 1 when not set in the serialized data.
	/// </summary>
	public float _aiUpdateTime = 1;

	// get methods
	public AttackPreference attackPreference
	{
		get
		{
			return _AttackPreference;
		}
	}
	
	public DefendPreference defendPreference
	{
		get
		{
			return _DefendPreference;
		}
	}
	
	public int recoveryProbability
	{
		get
		{
			return _RecoveryProbability;
		}
	}
	
	public TimeRange weavingTimeRange
	{
		get
		{
			return _WeavingTime;
		}
	}
	
	public TimeRange guardTimeRange
	{
		get
		{
			return _GuardTime;
		}
	}

	public TimeRange idleTimeRange
	{
		get
		{
			return _IdleTime;
		}
	}

	public float aiUpdateTime
	{
		get
		{
			return _aiUpdateTime;
		}
	}
}
