using UnityEngine;

/// <summary>
/// GameManager's money side: match rewards, experience and levels, the shops (items, boosters,
/// skills, training), level status points, the league condition, leagues, registration and the
/// free/paid check. Every change is saved through SaveData at once.
/// </summary>
public partial class GameManager : MonoBehaviour {

	// Money rate of each reward grade (S, A, B, C, D); each of the three reward types pays up to a
	// third of the fight money.
	protected static float[] _rewardRates = { 1.0f, 0.8f, 0.6f, 0.4f, 0.2f };

	protected AchievementManager	_achievementManager;
	protected SkillManager			_skillManager;

	protected int		_fightMoney;
	protected int		_prevLV = 1;
	protected int		_prevXP;
	protected float		_prevExpRatio;
	protected bool		_isLevelUp;

	public AchievementManager achievementManager { get { return _achievementManager; } }
	public SkillManager skillManager { get { return _skillManager; } }
	public bool hasCompleteAchievements { get { return 0 < _achievementManager.numCompletes; } }

	public int fightMoney {
		get { return _fightMoney; }
		set { _fightMoney = value; }
	}

	public int curLV { get { return SaveData.GetLevel(); } }
	public int prevLV { get { return _prevLV; } }
	public int prevXP { get { return _prevXP; } }
	public float prevExpRatio { get { return _prevExpRatio; } }
	public bool isLevelUp { get { return _isLevelUp; } }

	/// <summary>
	/// Progress inside the current level, 0 to 1; the last level always shows full.
	/// </summary>
	public float curExpRatio {
		get {
			Constants cts = Constants.instance;
			int level = SaveData.GetLevel();
			if(level >= cts.maxLevel) {
				return 1.0f;
			}

			int from, to;
			cts.GetExpRange(level, out from, out to);
			if(to <= from) {
				return 1.0f;
			}
			return Mathf.Clamp01((float)(SaveData.GetExp() - from) / (float)(to - from));
		}
	}

	/// <summary>
	/// Every stat is at its cap, so no status point can be placed any more.
	/// </summary>
	public bool isStatusLimit {
		get { return player.upgrades.GetTotalPoint() >= Constants.instance._statusTotalPointMax; }
	}

	/// <summary>
	/// Needs Constants awake (achievements, skill table, level table), so it runs from Start.
	/// </summary>
	void InitEconomy() {
		_achievementManager = new AchievementManager();
		_achievementManager.Start();

		_skillManager = Constants.instance._Skills.GetComponent<SkillManager>();

		_prevLV = SaveData.GetLevel();
		_prevXP = SaveData.GetExp();
		_prevExpRatio = curExpRatio;
	}

	/***************************************************************
	Match reward
***************************************************************/
	/// <summary>
	/// The level and exp before the reward are kept first: the modes read prevLV and prevXP while
	/// they work the reward out, and the result screen animates from them.
	/// </summary>
	public void MatchReward() {
		_prevLV = SaveData.GetLevel();
		_prevXP = SaveData.GetExp();
		_prevExpRatio = curExpRatio;
		_isLevelUp = false;

		curGameMode.MatchReward();
	}

	/// <summary>
	/// OFFENSE rates the damage done to the opponent, DEFENSE the health kept, BONUS the share of
	/// attacks that landed. The money is the grade's share of a third of the fight money, rounded
	/// down to 10; other types pay nothing.
	/// </summary>
	public void CalcMatchRewardMoney(Athlete athlete, eRewardType type, out int money, out int grade) {
		float point = 0.0f;
		float share = 1.0f / 3.0f;
		switch(type) {
		case eRewardType.OFFENSE:
			Athlete opponent = GetOpponent(athlete);
			point = 1.0f - opponent.curHP / opponent.orgHP;
			break;
		case eRewardType.DEFENSE:
			point = athlete.curHP / athlete.orgHP;
			break;
		case eRewardType.BONUS:
			int hits = 0;
			int attacks = 0;
			for(AttackAttribute.eCategory i = AttackAttribute.eCategory.JAB; i < AttackAttribute.eCategory.COUNT; ++i) {
				hits += athlete.record.GetHitCount(i);
				attacks += athlete.record.GetAttackCount((int)i);
			}
			point = (0 < attacks)? (float)hits / (float)attacks : 0.0f;
			break;
		default:
			share = 0.0f;
			break;
		}

		grade = GameEventHandler.CalcRewardGrade(type, point);
		money = Mathf.FloorToInt(_fightMoney * _rewardRates[grade] * share);
		money -= money % 10;
	}

	/// <summary>
	/// Coins and exp go to the save; the level follows the exp table and never goes down.
	/// </summary>
	public void OnMatchReward(int money, int xp) {
		SaveData.SetCoin(SaveData.GetCoin() + money);

		int exp = SaveData.GetExp() + xp;
		SaveData.SetExp(exp);
		SaveData.SetLevel(Mathf.Max(SaveData.GetLevel(), Constants.instance.GetLevel(exp)));

		_isLevelUp = (_prevLV < curLV);
		if(_isLevelUp) {
			FlurryHelper.OnLevelUp();
			CologHelper.OnLevelUp(false);
		}

		GUIEventHandler.instance.UpdateGameMoneyText();
	}

	/***************************************************************
	Level and status
***************************************************************/
	/// <summary>
	/// Buys one level for cash. The exp is raised to the new level's start, so the exp table and
	/// the level stay in step.
	/// </summary>
	public void PurchaseLevelUp() {
		GUIEventHandler gui = GUIEventHandler.instance;
		Constants cts = Constants.instance;

		int level = SaveData.GetLevel();
		if(level >= cts.maxLevel) {
			gui.OnPurchaseLevelUpMaxLimit();
			return;
		}

		if(!SpendMoney(true, cts.GetLevelUpCost(level))) {
			return;
		}

		SaveData.SetExp(Mathf.Max(SaveData.GetExp(), cts.GetMaxExp(level)));
		SaveData.SetLevel(level + 1);

		FlurryHelper.OnLevelUp();
		CologHelper.OnLevelUp(true);
		gui.OnPurchaseLevelUpSuccess();
	}

	/// <summary>
	/// Places free status points (one per level after the first) into a stat, up to the per-stat
	/// cap the status button also checks.
	/// </summary>
	public void UpgradeLevelStatus(StatUpgradeInfo.Type type, int amount) {
		if(amount > GameEventHandler.GetLeftStatusPoint() || isStatusLimit) {
			return;
		}
		if(player.upgrades.GetValue(type) + amount > Constants.instance._statusPointMax) {
			return;
		}

		StatUpgradeInfo status = SaveData.GetLevelStatus();
		status.SetValue(type, status.GetValue(type) + amount);
		SaveData.SetLevelStatus(status);

		ApplyPlayerStatus();
		_skillManager.OnStatusChanged();
		GUIEventHandler.instance.OnStatusUpgrade();
	}

	/// <summary>
	/// The player's stats: level status plus training plus the effects of the worn items.
	/// </summary>
	protected void ApplyPlayerStatus() {
		StatUpgradeInfo status = SaveData.GetLevelStatus() + SaveData.GetUpgrade();
		ShopData.ApplyItemEffect(status, SaveData.GetWearingItems());
		player.SetStats(status);
	}

	/// <summary>
	/// Takes the price from cash or coins. Short of it, the buy-coins or buy-cash offer is shown
	/// and false returned.
	/// </summary>
	protected bool SpendMoney(bool cash, int price) {
		int money = SaveData.GetMoney(cash);
		if(money < price) {
			if(cash) {
				GUIEventHandler.instance.OnNotEnoughCoco();
			}
			else {
				GUIEventHandler.instance.OnNotEnoughCoin();
			}
			return false;
		}

		SaveData.SetMoney(cash, money - price);
		GUIEventHandler.instance.UpdateGameMoneyText();
		return true;
	}

	/***************************************************************
	Shop
***************************************************************/
	public void BuyItem(ShopItemInfo item) {
		BuyItem(item, false);
	}

	/// <summary>
	/// confirmed is true once the player has answered the popup that asks: a set that repeats owned
	/// items, or a part bought alone although its set is on sale.
	/// </summary>
	public void BuyItem(ShopItemInfo item, bool confirmed) {
		if(null == item) {
			return;
		}

		GUIEventHandler gui = GUIEventHandler.instance;
		if(item.purchased) {
			gui.OnAlreadyPurchased();
			return;
		}
		if(SaveData.GetLevel() < item.level) {
			gui.OnShopItemLevelLimit(item.level);
			return;
		}
		if(!item.purchasable) {
			gui.OnNotAvailableItem();
			return;
		}

		SetItemInfo setItem = item as SetItemInfo;
		if(null == setItem) {
			if(item.setOnly) {
				gui.OnOnlyForSetItem();
				return;
			}
			if(!confirmed && null != ShopData.instance.GetSetItemInfo(item.itemID)) {
				gui.RecommendSetItem();
				return;
			}
		}
		else if(!confirmed && setItem.duplicated) {
			gui.OnDuplicatedSetItem();
			return;
		}

		if(!SpendMoney(item.cash, item.coin)) {
			return;
		}

		item.OnBuyItem();
		eventHandler.OnBoughtItem();
		_achievementManager.OnBuyItem();
		gui.OnBoughtItem();
	}

	/// <summary>
	/// A booster item adds one charge of its type.
	/// </summary>
	public void BuyItem(eBoosterType boosterType, ShopItemInfo item) {
		if(null == item || !SpendMoney(item.cash, item.coin)) {
			return;
		}

		SaveData.SetBoostCount(boosterType, SaveData.GetBoostCount(boosterType) + 1);
		GUIEventHandler.instance.OnBoughtBoost();
	}

	/// <summary>
	/// Buys the next level of a skill; the stats the skill asks for must be reached first. A mega
	/// punch is armed only if it is the chosen one; a new one waits to be picked.
	/// </summary>
	public void BuySkill(int skillID) {
		SkillAttribute skill = _skillManager.GetSkillAttribute(skillID);
		if(null == skill) {
			return;
		}

		GUIEventHandler gui = GUIEventHandler.instance;
		int level = SaveData.GetSkillLevel(skillID);
		if(level >= skill.maxLevel) {
			gui.OnShopSkillMaxLevel();
			return;
		}
		if(skill.IsLocked(player.upgrades)) {
			gui.OnShopSkillStatusLimit();
			return;
		}
		if(!SpendMoney(skill.coco, skill.GetCost(level))) {
			return;
		}

		++level;
		SaveData.SetSkillLevel(skillID, level);
		if(eSkillType.MEGAPUNCH != skill.type) {
			_skillManager.Apply(player, skillID, level);
		}
		else if(SaveData.GetMegaPunchSkill() == skillID) {
			_skillManager.Select(player, skillID);
		}

		FlurryHelper.OnBuySkill(skill, level);
		CologHelper.OnBuySkill(skill.name, level);
		gui.OnBuySkillSuccess();
	}

	/// <summary>
	/// Training adds the item's effects to the trained stats, each stat up to _trainLimit and all
	/// of them together up to _trainLimitTotal.
	/// </summary>
	public void Train(ShopItemInfo item) {
		GUIEventHandler gui = GUIEventHandler.instance;
		if(null == item || !item.purchasable) {
			gui.OnTrainingNotAvailable();
			return;
		}

		Constants cts = Constants.instance;
		StatUpgradeInfo before = SaveData.GetUpgrade();
		if(before.GetTotalPoint() >= cts._trainLimitTotal) {
			gui.OnTrainingLimit(true);
			return;
		}

		bool trainable = false;
		foreach(ItemEffect effect in item.effects) {
			if(before.GetValue(effect.type) < cts._trainLimit) {
				trainable = true;
			}
		}
		if(!trainable) {
			gui.OnTrainingLimit(false);
			return;
		}

		if(!SpendMoney(item.cash, item.coin)) {
			return;
		}

		StatUpgradeInfo after = before.Clone();
		foreach(ItemEffect effect in item.effects) {
			effect.Apply(after, cts._trainLimit, cts._trainLimitTotal);
		}
		SaveData.SetUpgrade(after);

		ApplyPlayerStatus();
		_skillManager.OnStatusChanged();
		ShopData.instance.UpdatePrice();

		FlurryHelper.OnTraining(item.referenceName);
		eventHandler.OnTrainingEnd(before, after);
		gui.OnTrainingSuccess(before, after);
	}

	/***************************************************************
	League and condition
***************************************************************/
	public void NewLeague(LeagueInfo league) {
		leagueManager.NewLeague(league);
		matchMission.OnNewLeague();
		player.SetCondition(SaveData.GetCondition());
	}

	public void AbandonLeague() {
		leagueManager.AbandonLeague();
		player.SetCondition(SaveData.GetCondition());
	}

	/// <summary>
	/// After each league bout the condition drops by the share of health the player lost.
	/// </summary>
	public void ConsumeCondition() {
		float damageRatio = 1.0f - player.curHP / player.orgHP;
		int condition = SaveData.GetCondition() - GameEventHandler.CalcLeagueConsumeCondition(damageRatio);
		SaveData.SetCondition(Mathf.Max(0, condition));
	}

	/// <summary>
	/// The hospital: the league's cure fee in coins buys _CureValue condition, up to 100.
	/// </summary>
	public void CureCondition() {
		GUIEventHandler gui = GUIEventHandler.instance;
		Constants cts = Constants.instance;

		int condition = SaveData.GetCondition();
		if(condition >= 100) {
			gui.OnWorldSeriesCureResult(StringTable.StringId.WorldSeries_CureFull);
			return;
		}

		int coin = SaveData.GetCoin();
		int fee = cts.cureFee;
		if(coin < fee) {
			gui.OnWorldSeriesCureResult(StringTable.StringId.WorldSeries_CureNoMoney);
			return;
		}

		SaveData.SetCoin(coin - fee);
		SaveData.SetCondition(Mathf.Min(100, condition + cts.cureValue));
		SaveData.SetCureCount(SaveData.GetCureCount() + 1);
		player.SetCondition(SaveData.GetCondition());
		_achievementManager.OnCureBoxer();

		gui.UpdateGameMoneyText();
		gui.OnWorldSeriesCureResult(StringTable.StringId.UIText_Recovery);
	}

	/***************************************************************
	Free/paid and registration
***************************************************************/
	/// <summary>
	/// Each mode decides: career and its league menu need the paid version.
	/// </summary>
	public bool IsPlayable(GameModeID mode) {
		GameMode gameMode = GetGameMode(mode);
		return null != gameMode && gameMode.IsPlayable();
	}

	/// <summary>
	/// Only letters A-Z, a-z and digits, as the invalid-ID message says.
	/// </summary>
	public static bool IsAvailableNameFormat(string name) {
		if(null == name || 0 == name.Length) {
			return false;
		}

		foreach(char c in name) {
			bool letter = ('a' <= c && c <= 'z') || ('A' <= c && c <= 'Z');
			bool digit = ('0' <= c && c <= '9');
			if(!letter && !digit) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The custom boxer fights with the AI of a built-in boxer picked at random, the stats rolled
	/// on the registration screen and the skin tried on there. The association takes the fee.
	/// </summary>
	public void RegisterBoxer(string name) {
		int[] wearings = ShopData.instance.currentWearings;
		int skin = (null != wearings && 0 < wearings.Length)? wearings[0] : -1;

		theAssociation.Register(name, Constants.instance.GetEnemyNameByRandom(), skin, enemy.upgrades);

		GUIEventHandler.instance.UpdateGameMoneyText();
		GUIEventHandler.instance.OnRegisterBoxerSuccess();
	}

	/// <summary>
	/// First-run registration, step one: the name, checked like a boxer's name.
	/// </summary>
	public void RegisterPlayerName(string name) {
		GUIEventHandler gui = GUIEventHandler.instance;
		if(!IsAvailableNameFormat(name)) {
			gui.OnRegisterInvalidFormatName();
			return;
		}
		if(name.Length < Constants.ID_MIN) {
			gui.OnRegisterNameTooShort();
			return;
		}
		if(name.Length > Constants.ID_MAX) {
			gui.OnRegisterNameTooLong();
			return;
		}

		SaveData.SetPlayerName(name);
		player.name = name;
		gui.BringInPlayerCountrySelectPanel();
	}

	/// <summary>
	/// Step two: the country; saving it marks the player registered. Then the Game Center question.
	/// </summary>
	public void RegisterPlayerCountry(string countryCode) {
		SaveData.SetPlayerCountry(countryCode);
		player.country = countryCode;
		GUIEventHandler.instance.PopupEnableGameCenter(true);
	}
}
