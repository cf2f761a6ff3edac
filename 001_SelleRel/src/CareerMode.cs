/*
 * Runs one league match of the career. OnSelected sets up the next-match panel against the
 * league's current enemy with the league's fight money. OnGameStart resets the round, fills the VS
 * panel and mission label and starts the fight. The win, loss and quit handlers report to the
 * league manager, update the losing streak and draw a new random mission. MatchReward computes
 * per-type money and grades, applies a held coin booster and derives XP into the arrays that
 * GetRewardValue, GetRewardGrade and IsBoosted read. OnResultNext goes to the award ceremony when
 * the league is awarding, otherwise back to the career hub.
 */
using UnityEngine;

public class CareerMode : GameMode
{
    /// <summary>
    /// Raw money and grade per eRewardType, written by MatchReward; until it runs they hold zeros
    /// or the previous match's values.
    /// </summary>
    protected int[] _rewardMoney = new int[(int)eRewardType.RewardTypeCount];
    protected int[] _rewardGrade = new int[(int)eRewardType.RewardTypeCount];
    
    /// <summary>
    /// Money after the coin booster, equal to _rewardMoney when none was held; _boosted records,
    /// per booster type, whether one was held at reward time.
    /// </summary>
    protected int[] _boostedMoney = new int[(int)eRewardType.RewardTypeCount];
    protected bool[] _boosted = new bool[(int)eBoosterType.BoostTypeCount];

    public CareerMode()
    {
        _modeID = GameModeID.CAREER;
    }

    public override bool pausable
    {
        get { return true; }
    }

    public override bool reportGameResult
    {
        get { return true; }
    }

    public override float roundTime
    {
        get { return Constants.instance.gameStateTimeTable.fightTime; }
    }
    
    public override bool IsNeedAI()
    {
        return true;
    }

    public override bool IsPlayable()
    {
        return SaveData.IsPaidApp();
    }

    public override void ShowHideUI()
    {
        GUIEventHandler.instance.BringInVsPanel();
        base.ShowHideUI();
    }

    public override void OnGameStart()
    {
        enabled = true;
        ShowHideUI();
        GameManager.instance.player.Reset();
        GameManager.instance.player.SetCondition(SaveData.GetCondition());
        GUIEventHandler.instance.BringInVsPanel();
        GUIEventHandler.instance.SetInGameVsName(GameManager.instance.player.name, GameManager.instance.enemy.name);
        GUIEventHandler.instance.SetFlagCountry(
            GUIEventHandler.instance._InGameVS.flag1P,
            GameManager.instance.player.country);
        GUIEventHandler.instance.SetFlagCountry(
            GUIEventHandler.instance._InGameVS.flag2P,
            GameManager.instance.enemy.country);
        GUIEventHandler.instance._InGameVS.Reset();
        MatchMissionInfo currentMission = GameManager.instance.matchMission.currentMission;
        if (currentMission != null)
        {
            string name = string.Empty;
            // Uses the localized name when the mission has a string ID, and falls back to the raw
            // name when it has none or the lookup yields an empty string.
            if (currentMission.nameID != StringTable.StringId.Null)
                name = StringTable.instance.GetItem(currentMission.nameID);
            if (name.Length == 0)
                name = currentMission.name;
            string format = StringTable.instance.GetItem(StringTable.StringId.InGame_MissionName);
            GUIEventHandler.instance._InGameVS.SetMission(string.Format(format, name));
        }
        GUIEventHandler.instance.UpdateHealthGauge(GameManager.instance.player);
        GameManager.instance.ResetRound();
        // Forces the ROUND state after ResetRound, then sends the FSM its match event and starts
        // mission tracking.
        GameManager.instance.StateInputForce(GameManager.GameStateID.ROUND);
        GameManager.instance.FsmEvent("match");
        GameManager.instance.matchMission.OnGameStart();
        PlayBgm();
    }
    
    public override void OnGameWin()
    {
        enabled = false;

        Athlete player = GameManager.instance.player;
        bool byKO = GameManager.instance.DidWinByKO(player);
        GameManager.instance.player.record.SaveMatchRecord();
        GameManager.instance.matchMission.OnGameOver();
        GameManager.instance.ConsumeCondition();

        GameManager.leagueManager.OnGameOver(true, byKO); // one match completed!
        // A win clears the league losing streak, while OnGameOver and OnGameQuit add one.
        SaveData.SetLeagueLosingStreaks(0);
        SaveMatchResult(true);

        ShowGameResult();
        GameManager.instance.matchMission.RandomSelect();
        GUIEventHandler.instance._InGameVS.Reset();
		
        GameManager.instance.achievementManager.OnGameOver();
    }

    public override void OnGameOver()
    {
        enabled = false;

        Athlete player = GameManager.instance.player;
        bool byKO = GameManager.instance.DidWinByKO(player);
        GameManager.instance.player.record.SaveMatchRecord();
        GameManager.instance.matchMission.OnGameOver();
        GameManager.instance.ConsumeCondition();
        
        // Reported to the league as a loss, with byKO computed for the player as in OnGameWin.
        GameManager.leagueManager.OnGameOver(false, byKO); // one match completed!
        SaveData.SetLeagueLosingStreaks(SaveData.GetLeagueLosingStreaks() + 1);
        SaveMatchResult(false);

        ShowGameResult();
        GameManager.instance.matchMission.RandomSelect();
        GUIEventHandler.instance._InGameVS.Reset();

        GameManager.instance.achievementManager.OnGameOver();
    }

    public override void OnGameQuit()
    {
        // Quitting counts a leave and a loss without KO, but saves no match record or result and
        // shows no result screen.
        SaveData.SetMatchLeaveCount(SaveData.GetMatchLeaveCount() + 1);
        
        GameManager.instance.matchMission.OnGameOver();
        GameManager.instance.ConsumeCondition();
        
        GameManager.leagueManager.OnGameOver(false, false); // one match completed!
        SaveData.SetLeagueLosingStreaks(SaveData.GetLeagueLosingStreaks() + 1);

        GameManager.instance.matchMission.RandomSelect();
    }
    
    protected override void ResetResultPrefabs()
    {
        base.ResetResultPrefabs();
        MatchMission missions = GameManager.instance.matchMission;
        if (missions.currentMission == null)
            return;
        FightResultUI fightResult = GUIEventHandler.instance.fightResult;
        // Appended after the base result prefabs only when a mission was active, choosing the
        // complete or fail banner by missions.complete.
        GameObject prefab = missions.complete ? fightResult.missionComplete : fightResult.missionFail;
        EnqueueResultPrefab(prefab);
    }
    
    public override void ShowHideRetryButton(UIButton btn, bool hide)
    {
        // Ignores hide, so the retry button is always hidden in career matches.
        base.ShowHideRetryButton(btn, true);
    }

    public override void OnResultNext()
    {
        base.OnResultNext();
        GUIEventHandler.instance.EndPopup();
        // When the league is awarding, the ceremony mode follows; otherwise the hub opens with a
        // refreshed ranking panel.
        if (GameManager.leagueManager.isAwarding)
            GameManager.instance.SelectMode(GameModeID.AWARD);
        else
        {
            GameManager.instance.SelectMode(GameModeID.CAREER_MANAGE);
            UIPanel leagueContent = GUIEventHandler.instance.fightResultNext.worldSeries;
            UIPanelManager.instance.BringIn(leagueContent);
            ((UIRankingPanel)leagueContent).UpdateRanking();
        }
    }

    public override void MatchReward()
    {
        GameManager gameManager = GameManager.instance;
        Athlete player = gameManager.player;
        int numGrade = (int)eRewardType.RewardTypeCount;

        int moneyTotal = 0;
        int boostedMoneyTotal = 0;
        eBoosterType type = eBoosterType.COIN;
        int numBoost = SaveData.GetBoostCount(type);
        // Records whether a coin booster is held, for IsBoosted on the result screen.
        _boosted[(int)type] = (0 < numBoost);
        
        for (int i = 0; i < numGrade; ++i)
        {
            // Fills raw money and grade for each reward type, e.g. amounts 100 and 50 give
            // moneyTotal 150.
            GameManager.instance.CalcMatchRewardMoney(player, (eRewardType)i, out _rewardMoney[i], out _rewardGrade[i]);
            moneyTotal += _rewardMoney[i];
        }
        if (0 < numBoost)
        {
            for (int i = 0; i < numGrade; ++i)
            {
                // Each type is boosted separately and summed, and one coin booster is used up per
                // rewarded match.
                _boostedMoney[i] = GameEventHandler.CalcBoostValue(type, _rewardMoney[i]);
                boostedMoneyTotal += _boostedMoney[i];
            }
            SaveData.SetBoostCount(type, numBoost - 1);
        }
        else
        {
            for (int i = 0; i < numGrade; ++i)
            {
                _boostedMoney[i] = _rewardMoney[i];
            }
            // Without a booster the boosted values mirror the raw ones, so 100 and 50 still total
            // 150 either way.
            boostedMoneyTotal = moneyTotal;
        }

        type = eBoosterType.XP;
        int numBoostXp = SaveData.GetBoostCount(type);
        _boosted[(int)type] = (0 < numBoostXp);
        // XP starts from the raw money total, not the coin-boosted one; the XP booster count is
        // not decremented here.
        int xpTotal = GameEventHandler.ApplyBooster(eBoosterType.XP, moneyTotal);
        // That amount is then passed to CalcRewardXp together with the level and XP recorded
        // before the match.
        xpTotal = GameEventHandler.CalcRewardXp(gameManager.prevLV, gameManager.prevXP, xpTotal);

        CheckBoostRunOut();
        // Grants the coin-boosted money total and the computed XP.
        GameManager.instance.OnMatchReward(boostedMoneyTotal, xpTotal);
    }

    public override int GetRewardValue(eRewardType type, bool boost)
    {
        return boost ? _boostedMoney[(int)type] : _rewardMoney[(int)type];
    }

    public override bool IsBoosted(eBoosterType type)
    {
        return _boosted[(int)type];
    }
    
    public override int GetRewardGrade(eRewardType type)
    {
        return _rewardGrade[(int)type];
    }

    public override void OnSelected()
    {
        UIPanelManager.instance.BringIn("Panel_Main_Play_Career_NextMatch");
        GameManager.instance.player.SetCondition(SaveData.GetCondition());
        // The opponent is the league's current enemy, selected by name.
        GameManager.instance.SelectEnemy(GameManager.leagueManager.enemy.name);
        GameManager.instance.enemy.Show(true);
        GameManager.instance.LookAtEachOther(true);
        MatchInfoUI matchInfo = GUIEventHandler.instance.matchCareer;
        Athlete player = GameManager.instance.player;
        Athlete enemy = GameManager.instance.enemy;
        matchInfo.boxer1P.UpdateInfo(player);
        matchInfo.boxer2P.UpdateInfo(enemy);
        GameManager.eventHandler.OnGameSelect();
        GameManager.instance.fightMoney = GameManager.leagueManager.fightMoney;
        GameManager.instance.player.Exhaust(); // exhaust fatigue
    }
    
    public override void OnSelectEnemy()
    {
        MatchInfoUI matchInfo = GUIEventHandler.instance.matchCareer;

        string missionName = string.Empty;
        MatchMission missions = GameManager.instance.matchMission;
        if (matchInfo.missionDesc != null)
        {
            missionName = missions.GetCurrentMissionDesc();
            foreach (SpriteText spriteText in matchInfo.missionDesc)
                spriteText.Text = missionName;
        }
        if (null != matchInfo.missionSign)
        {
            bool hasMission = (missions.currentMission != null) ? true : false;
            // Turns the whole sign off first, then back on only when a mission exists, and plays
            // the matching Show or Hide animation.
            matchInfo.missionSign.gameObject.SetActiveRecursively(false);
            matchInfo.missionSign.gameObject.SetActiveRecursively(hasMission);
            matchInfo.missionSign.SetCurAnimator((hasMission) ? "Show" : "Hide");
        }
        
    }

    public override void TryToHit(Athlete hitter)
    {
        GameManager.instance.TryToHit(hitter);
    }

    public override void OnAttackBegin(Athlete hitter)
    {
        hitter.OnAttack();
        Athlete target = GameManager.instance.GetOpponent(hitter);
        // Without an opponent the hitter still attacks and the try-hit event still fires, but
        // nobody turns or is warned.
        if (target)
        {
            target.OnTargetAttack();
            if (hitter.activeLookAt)
            {
                hitter.LookAt( target.TM.position );
            }
        }
        GameManager.eventHandler.OnTryHit(hitter);
    }

	public override void OnHit(Athlete hitter, Athlete target, NewAttackResult result)
	{
		GameManager.eventHandler.OnHit(hitter, target, result);
		// The hit is reported to the event handler before the crowd reacts; misses go through the
		// base handler, then Cheer without a result.
		Cheer(hitter, target, result);
	}

	public override void OnMiss(Athlete hitter, Athlete target)
	{
		base.OnMiss(hitter, target);
		Cheer(hitter, target);
	}
}
