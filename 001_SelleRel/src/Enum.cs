/// <summary>
/// game mode
/// </summary>
public enum GameModeID
{
	/// <summary>
	/// NONE is -1, so MENU starts at 0 and the other modes count up from there.
	/// </summary>
	NONE = -1,
	MENU,
	CAREER,	
	QUICK_MATCH,
	SHOP,
	AWARD,
	REGISTER,
	ONLINE_MATCH,
	CAREER_MANAGE,
	PUB_MODE,
}

public enum RankingStatus
{
	UP,
	DOWN,
	STAY
}

public enum eLockState
{
	LOCKED,
	NEW,
	UNLOCKED
}

/// <summary>
/// Members count from 0, so CompleteGrade is 13.
/// </summary>
public enum eAchievementType : int
{
	HitCount,
	KoWinCount,
	KoWinRoundCount,
	PerfectWinCount,
	TkoWinCount,
	LoseCount,
	LeagueCount,
	LeagueWinCount,
	CureCount,
	RegisterBoxerCount,
	PurchaseItems,
	GraveyardScore,
	Defeat,
	CompleteGrade
};

public enum eActiveSkillType
{
	EXTRA_ATTACK,
	/// <summary>
	/// COUNT follows the last real member, so it equals the number of skills, here 1.
	/// </summary>
	COUNT
}

public enum eBasicSkillType
{
	FAST_BLOCKING,
	FEINTING,
	COUNT
}

public enum eBoosterType
{
	INVALID,
	COIN,
	XP,
	/// <summary>
	/// BoostTypeCount is 3 because it counts INVALID too.
	/// </summary>
	BoostTypeCount
}

public enum ePassiveSkillType
{
	EARLY_RAGE,
	REGENERATION,
	SPEED_JAB,
	SPEED_HOOK,
	SPEED_UPPERCUT,
	COUNT
}

public enum eRewardType
{
	INVALID,
	OFFENSE,
	DEFENSE,
	BONUS,
	RewardTypeCount
}

public enum eSkillType
{
	PASSIVE,
	ACTIVE,
	BASICS,
	MEGAPUNCH,
	COUNT
}

public enum eStoreType
{
	Invalid,
	AppStore,
	TStore,
	OllehMarket,
	OZStore,
};
