/*
 * Base behaviour for a game mode: it holds default fight and result-screen rules, and many of its
 * members are virtual hooks that derived modes override. After a match, ShowGameResult records the
 * level-up, item-unlock and review flags, queues the result prefabs and shows one per
 * OnResultScoreAnimEnd call. When the queue is empty, CheckPopupNotice runs after a one-second
 * delay. That method shows at most one popup per pass, and each popup is given CheckPopupNotice as
 * its continuation, so the pending notices are consumed one at a time until ShowResultNextPanel
 * brings in the next panel. The remaining members cover combat checks, round timing and cheering
 * sounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameMode : MonoBehaviour
{
    /// <summary>
    /// ShowHideUI deactivates these objects together with their children; null entries are skipped.
    /// </summary>
    public GameObject[] _Hides;
    /// <summary>
    /// PlayBgm passes this sound name to SoundManager; an empty value starts no music.
    /// </summary>
    public string _BgmOnStart;
    /// <summary>
    /// The Cheer overloads read their sound names from here; an empty name plays nothing.
    /// </summary>
    public CheerSound _Cheers;

    protected GameModeID _modeID;
    protected bool _showAD;
    /// <summary>
    /// Holds the result screens still to be shown, in the order ResetResultPrefabs queued them.
    /// OnResultScoreAnimEnd takes one per call.
    /// </summary>
    protected Queue<GameObject> _ResultPrefabs = new Queue<GameObject>();
    /// <summary>
    /// ShowGameResult sets this flag and CheckPopupNoticeLevelup clears it when its popup starts,
    /// so the popup appears once per result.
    /// </summary>
    protected bool _isLvUp;
    protected bool _itemUnlocked;
    /// <summary>
    /// True only when the level goes from 1 to above 1, which adds an explanation popup before the
    /// level-status popup.
    /// </summary>
    protected bool _firstLvUp;
    /// <summary>
    /// Starts true so that no review popup appears before ShowGameResult has asked SaveData; either
    /// review button sets it back to true.
    /// </summary>
    protected bool _reviewed = true;
    protected string _roundTextFormat;
    /// <summary>
    /// Boosters that CheckBoostRunOut found with a zero count; CheckPopupNoticeBoostEnd takes one
    /// per pass.
    /// </summary>
    protected Queue<eBoosterType> _runOutBoost = new Queue<eBoosterType>();

    protected Dictionary<NewAttackResult.eResult, CheerSound> _searchCheers;

    public string modeName { get { return _modeID.ToString(); } }
    public virtual bool pausable { get { return false; } }
    public virtual float roundTime { get { return float.MaxValue; } }
    public virtual bool reportGameResult { get { return false; } }

    [System.Serializable]
    public class CheerSound
    {
        public string hit;
        public string counter;
        public string down;
        public string miss;
    }

    public virtual void PlayBgm()
    {
        // play bgm on start
        if (null == SoundManager.instance || string.IsNullOrEmpty(_BgmOnStart))
        {
            return;
        }

        SoundManager.instance.PlayBgm(_BgmOnStart);
    }

    public virtual string GetDownAnimName(Athlete hitter)
    {
        // If the hitter has no current attack, the result is an empty string.
        AttackAttribute att = hitter.curAttack;
        if (att != null)
        {
            return att.downAnimName;
        }

        return string.Empty;
    }

    public virtual void DressUp(Athlete boxer, int[] items, string face, bool locked)
    {
        ShopData.instance.DressUp(boxer, items, face, false);
    }

    public virtual void ShowGameResult()
    {
        _isLvUp = GameManager.instance.isLevelUp;
        _firstLvUp = GameManager.instance.prevLV == 1
            && 1 < GameManager.instance.curLV ;

        if (_isLvUp)
        {
            // The unlock is only checked after a level-up and is forced false otherwise, so a
            // value left over from an earlier result is not reused.
            _itemUnlocked = ShopData.instance.IsItemUnlocked(GameManager.instance.curLV);
        }
        else
        {
            _itemUnlocked = false;
        }

        _reviewed = !SaveData.IsReviewTime();

        ResetResultPrefabs();

        UIPanelManager.instance.Dismiss();
        // Starts the result chain directly; with an empty queue this goes straight to the delayed
        // popup checks.
        OnResultScoreAnimEnd();
    }

    protected virtual void ResetResultPrefabs()
    {
        FightResultUI res = GUIEventHandler.instance._FightResult;

        bool win = GameManager.instance.DidWinTheGame(GameManager.instance.player);

        GameObject resultPrefab = win ? res.win : res.lose;

        // Cleared first so that prefabs left over from an earlier result are not shown again.
        _ResultPrefabs.Clear();

        EnqueueResultPrefab(resultPrefab);
        EnqueueResultPrefab(res.offenseScore);
        EnqueueResultPrefab(res.defenseScore);
        EnqueueResultPrefab(res.bonusScore);
        EnqueueResultPrefab(res.level);
    }

    protected void EnqueueResultPrefab(GameObject prefab)
    {
        // Null prefabs are skipped, so a result UI without one of these screens just makes the
        // chain shorter.
        if (null == prefab)
            return;

        _ResultPrefabs.Enqueue(prefab);
    }

    public virtual void OnResultScoreAnimEnd()
    {
        // Each call creates one queued prefab; the call that finds the queue empty moves on to
        // OnResultScoreFinish instead.
        if (_ResultPrefabs.Count == 0)
        {
            OnResultScoreFinish();
            return;
        }

        GameObject prefab = _ResultPrefabs.Dequeue();
        CommonAction.CreateGameObjectAutoAttach(prefab);
    }

    protected virtual void OnResultScoreFinish()
    {
        float interval = 1f;
        // Invoke finds the method by name on this component, so renaming CheckPopupNotice would
        // break this call and the string callbacks passed to GUIEventHandler below.
        Invoke("CheckPopupNotice", interval);
    }

    /// <summary>
    /// The checks run in a fixed order: review, level-up, achievements, unlocks, then boosters that
    /// have run out. The first check that shows a popup returns true and ends this pass, and its
    /// popup calls back into this method. Each check must therefore clear its own condition, or the
    /// same popup would repeat.
    /// </summary>
    public virtual void CheckPopupNotice()
    {
        if (CheckPopupNoticeReview())
            return;

        if (CheckPopupNoticeLevelup())
            return;

        if (CheckPopupNoticeAchievements())
            return;

        if (CheckPopupNoticeUnlock())
            return;

        if (CheckPopupNoticeBoostEnd())
            return;

        float interval = 0f;
        // Reached only when no check showed a popup.
        Invoke("ShowResultNextPanel", interval);
    }

    public virtual bool CheckPopupNoticeReview()
    {
        // Returns true without setting _reviewed; the OK and Cancel handlers set it, which stops
        // the chain from asking again.
        if (_reviewed)
            return false;

        string title  = StringTable.instance.GetItem(StringTable.StringId.ReviewPopupTitle);
        string message = StringTable.instance.GetItem(StringTable.StringId.ReviewPopupMessage);
        UIMessageBox.instance.Begin(OnPopupReviewOK, OnPopupReviewCancel, title, message, UIMessageBox.MessageType.OKCANCEL);

        // Recorded as soon as the popup is shown, whichever button is pressed later.
        SaveData.OnReviewShowed();

        return true;
    }

    protected void OnPopupReviewOK()
    {
        _reviewed = true;
        SaveData.OnReviewDone();

        // The review address comes from the settings path, not from code.
        string url = Setting.instance.GetStringValue("/setting/review/url");
        Application.OpenURL(url);

        GUIEventHandler.instance.EndPopup();
        CheckPopupNotice();
    }

    protected void OnPopupReviewCancel()
    {
        _reviewed = true;
        GUIEventHandler.instance.EndPopup();
        CheckPopupNotice();
    }

    public virtual bool CheckPopupNoticeLevelup()
    {
        // When both flags are set, the first pass shows the status-point message and the next pass
        // shows the level-status panel. Each flag is cleared before its popup so the following
        // pass moves on.
        if (_firstLvUp){
            _firstLvUp = false;
            string text = StringTable.instance.GetItem(
                    StringTable.StringId.Menu_LevelUp_StatusPointDesc);

            UIMessageBox.instance.Begin(
                    CheckPopupNotice,
                    null,
                    string.Empty,
                    text,
                    UIMessageBox.MessageType.OK);
            return true;
        }

        if (_isLvUp)
        {
            _isLvUp = false;
            GUIEventHandler.instance.PopupLevelStatus(this, "CheckPopupNotice");
            return true;
        }

        return false;
    }

    public virtual bool CheckPopupNoticeUnlock()
    {
        string league = SaveData.GetNewestLeague();
        // A null or empty name means no league was newly unlocked.
        if (null != league && 0 < league.Length)
        {
            PopupUnlockedLeague();
            return true;
        }

        // One skill is dequeued per pass, so several unlocked skills each get their own popup on
        // successive passes.
        SkillAttribute skill = GameManager.instance.skillManager.DequeueUnlocked();
        if (skill != null)
        {
            GUIEventHandler.instance.PopupUnlockedSkills(skill, this, "CheckPopupNotice");
            return true;
        }

        if (_itemUnlocked)
        {
            _itemUnlocked = false;
            Debug.Log("Check Unlocked Items");
            GUIEventHandler.instance.PopupUnlockedItems(this, "CheckPopupNotice");
            return true;
        }

        return false;
    }

    /// <summary>
    /// Takes one booster per pass. INVALID returns false without showing anything, which also ends the
    /// run-out popups for this pass even if others are still queued.
    /// </summary>
    public virtual bool CheckPopupNoticeBoostEnd()
    {
        if (_runOutBoost.Count == 0)
            return false;

        eBoosterType boostType = _runOutBoost.Dequeue();
        if (boostType == eBoosterType.INVALID)
            return false;

        string boostName = boostType.ToString();
        // For a booster X this builds the member name "Item_BoostTypeName_X". If StringId has no
        // such member, which Enum.IsDefined checks case-sensitively, the raw enum name is shown
        // instead.
        string boostKey = string.Format("Item_BoostTypeName_{0}", boostType.ToString());
        if (System.Enum.IsDefined(typeof(StringTable.StringId), boostKey))
        {
            StringTable.StringId sid = (StringTable.StringId)System.Enum.Parse(typeof(StringTable.StringId), boostKey);
            boostName = StringTable.instance.GetItem(sid);
        }

        string popupFormat = StringTable.instance.GetItem(StringTable.StringId.Item_Popup_RunOut);
        string popupText = string.Format(popupFormat, boostName);


        UIMessageBox.instance.Begin(
                    CheckPopupNotice,
                    null,
                    string.Empty,
                    popupText,
                    UIMessageBox.MessageType.OK);

        return true;
    }

    /// <summary>
    /// Scans every booster value from INVALID up to, but not including, BoostTypeCount. It queues
    /// those that this mode reports as boosted and whose saved count is zero. The base IsBoosted
    /// returns false, so nothing is queued unless a derived mode overrides it.
    /// </summary>
    protected void CheckBoostRunOut()
    {
        for (eBoosterType boostType = eBoosterType.INVALID; boostType < eBoosterType.BoostTypeCount; ++boostType)
        {
            if( !IsBoosted(boostType))
                continue;

            if( 0 < SaveData.GetBoostCount(boostType))
                continue;

            _runOutBoost.Enqueue(boostType);
        }
    }

    public virtual bool CheckPopupNoticeAchievements()
    {
        // This check does not clear hasCompleteAchievements itself.
        if (GameManager.instance.hasCompleteAchievements)
        {
            GUIEventHandler.instance.PopupAchievementComplete(this, "CheckPopupNotice");
            return true;
        }

        return false;
    }

    public virtual void ShowResultNextPanel()
    {
        if (null == GUIEventHandler.instance
             || GUIEventHandler.instance.fightResult == null)
        {
            return;
        }

        UIPanelManager.instance.BringIn(GUIEventHandler.instance.fightResult.nextPanel);

        FightResultUI res = GUIEventHandler.instance.fightResult;
        bool win = GameManager.instance.DidWinTheGame(GameManager.instance.player);
        // The win flag is passed as hide, so after a win the retry button is hidden and disabled,
        // and after a loss it is shown.
        ShowHideRetryButton(res.retryButton, win);
    }

    private void PopupUnlockedLeague()
    {
        string leagueName = SaveData.GetNewestLeague();
        string format = StringTable.instance.GetItem(StringTable.StringId.WorldSeries_LeagueUnlocked);
        LeagueInfo leagueInfo = Constants.instance.GetLeagueInfo(leagueName);
        // Uses the league's display name when Constants knows the league, otherwise the stored
        // name itself.
        string message = string.Format(format,
                leagueInfo == null ? leagueName : leagueInfo.displayName);

        UIMessageBox.instance.Begin(
                CheckPopupNotice,
                null,
                string.Empty,
                message,
                UIMessageBox.MessageType.OK);

        // Cleared right after the popup starts, so the next pass of CheckPopupNoticeUnlock does
        // not show it again.
        SaveData.SetNewestLeague(string.Empty);
    }

    public virtual void TryToHit(Athlete hitter)
    {
    }

    public virtual void OnAttackBegin(Athlete hitter)
    {
    }

    public virtual void OnAttackEnd(Athlete hitter)
    {
        if (GameManager.instance.CheckGameState(GameManager.GameStateID.MEGA_PUNCH)
            && hitter.reservedActionCount == 0)
        {
        }
    }

    protected void Cheer(Athlete hitter, Athlete target, NewAttackResult result)
    {
        string cheerName = string.Empty;
        // A downed target takes precedence over the hit result; any result other than HIT or
        // COUNTER leaves the name empty and plays nothing.
        if (target.down)
        {
            // target is downed
            cheerName = _Cheers.down;
        }
        else
        {
            switch (result.result)
            {
                case NewAttackResult.eResult.HIT:
                    cheerName = _Cheers.hit;
                    break;

                case NewAttackResult.eResult.COUNTER:
                    // counter!!
                    cheerName = _Cheers.counter;
                    break;

                default:
                    break;
            }
        }

        if (string.IsNullOrEmpty(cheerName))
            return;

        SoundManager.instance.PlaySound(cheerName);
    }

    protected void Cheer(Athlete hitter, Athlete target)
    {
        // This overload, without a result, always uses the miss sound.
        string cheerName = _Cheers.miss;
        if (string.IsNullOrEmpty(cheerName))
            return;

        SoundManager.instance.PlaySound(cheerName);
    }

    public virtual void OnHit(Athlete hitter, Athlete target, NewAttackResult result)
    {
    }

    public virtual void OnMiss(Athlete hitter, Athlete target)
    {
    }

    public GameModeID modeID
    {
        get { return _modeID; }
        set { _modeID = value; }
    }

    public virtual bool IsPlayable()
    {
        return true;
    }

    virtual protected void Awake()
    {
        // Disabled on Awake so Unity skips this component's per-frame callbacks until a mode
        // enables it, as MenuMode does in OnGameStart.
        enabled = false;
    }

    public virtual void DoCeremony()
    {
        GameManager.instance.player.Ceremony();
    }

    public virtual void DoProvoke()
    {
        GameManager.instance.player.Provoke();
    }

    public virtual void OnSelected()
    {
    }

    public virtual void OnLeaveMode()
    {
    }

    public virtual void OnSelectEnemy()
    {
    }

    public virtual void UpdateRoundTimeText(SpriteText mesh, float leftTime)
    {
        if (null == mesh)
        {
            return;
        }

        int leftMin = Mathf.FloorToInt(leftTime / 60f);
        // For example, leftTime 125.7 gives leftMin = floor(2.095) = 2 and leftSec = 125 - 120 =
        // 5, which is shown as "2:05".
        int leftSec = Mathf.FloorToInt(leftTime) - leftMin * 60;
        mesh.Text = leftMin.ToString() + ":" + leftSec.ToString("00");
    }


    public virtual void UpdateRoundText(SpriteText mesh)
    {
        if (null == mesh)
        {
            return;
        }

        // The format is fetched once from the string table and then reused.
        if (string.IsNullOrEmpty(_roundTextFormat))
        {
            _roundTextFormat = StringTable.instance.GetItem(StringTable.StringId.InGame_RoundText);
        }

        int round = GameManager.instance.curRound;
        int maxRound = Constants.instance.roundCount;
        // The current round and the round count are passed as format arguments 0 and 1.
        mesh.Text = string.Format(_roundTextFormat, round.ToString(), maxRound.ToString());
    }

    public virtual void OnMatchStart()
    {
        // For a non-paid app, the first call shows the ad panel and names this method as its
        // callback. The re-entry then finds _showAD set, skips the ad, resets the flag for the
        // next match and starts the game.
        if (!SaveData.IsPaidApp() && !_showAD)
        {
            _showAD = true;
            GUIEventHandler.instance._adPanel.Begin(this, "OnMatchStart");
            return;
        }

        _showAD = false;
        GameManager.instance.StartGame();
    }

    public virtual void OnGameStart()
    {
    }

    public virtual void OnGameWin()
    {
        OnGameOver();
    }

    public virtual void OnGameOver()
    {
    }

    public virtual void OnGameQuit() {}

    public virtual void OnRetryMatch() {}

    public virtual void Regen() {}

    public virtual void MatchReward() {}

    public virtual int GetRewardValue(eRewardType type, bool boost)
    {
        return 0;
    }

    public virtual int GetRewardGrade(eRewardType type) {
        return 0;
    }

    public virtual bool IsBoosted(eBoosterType type) {
        return false;
    }

    public virtual bool IsNeedAI()
    {
        return false;
    }

    public virtual void OnResultNext()
    {
        // Do garbage collect
        if (null != GarbageCollector.instance) {
            GarbageCollector.instance.Collect();
        }

        if (null != GameManager.instance) {
            GameManager.instance.EndGame();
        }

        // Cleared so that a level-up from this match cannot show up again in the next result.
        _isLvUp = false;
        _firstLvUp = false;
    }

    public virtual void OnTryToHit(Athlete hitter)
    {}

    public virtual void OnTurnEnd(float realtimeTurnEnd)
    {}

    public virtual void SkipGameResult()
    {}

    public virtual void OnRoundEnd()
    {}

    public virtual void ContinueTurn(float turnBeginTime)
    {}

    public virtual void OnSelectOrder()
    {}

    public virtual void OnDown(Athlete target)
    {
        GameManager.eventHandler.OnDown();
    }

    public virtual void OnRage(Athlete target)
    {}

    public virtual void SaveMatchResult(bool win)
    {
        // KO and perfect status are read from whichever boxer won, chosen by the win flag.
        Athlete winner = win ? GameManager.instance.player : GameManager.instance.enemy;

        bool win_ko = GameManager.instance.DidWinByKO(winner);
        int lastRound = GameManager.instance.curRound-1; // roundend 때 증가함
        SaveData.SaveMatchResult(modeName, win, win_ko, winner.perfect, lastRound);

        string enemyname = GameManager.instance.enemy.name;

        if (GameManager.theAssociation != null)
        {
            BoxerData enemy = GameManager.theAssociation.GetBoxer(enemyname);
            if (enemy != null && enemy.custom)
            {
                enemyname = string.Empty;
            }
        }
    }

    public virtual void ShowHideRetryButton(UIButton btn, bool hide)
    {
        if ( null == btn) {
            return;
        }

        // With hide true the button is both hidden and unable to take input.
        btn.Hide(hide);
        btn.controlIsEnabled = !hide;
    }

    public virtual void ShowHideUI()
    {
        foreach (GameObject obj in _Hides)
        {
            if (null == obj)
            {
                continue;
            }
            obj.SetActiveRecursively(false);
        }
    }

    public virtual void OnCornerEnd()
    {
        GameManager.instance.ContinueRound();
    }

    public virtual void OnBackButton() {}

    public virtual bool IsHideInGameButtons()
    {
        return false;
    }

    public virtual NewAttackResult CalcAttackResult(Athlete hitter, Athlete target)
    {
        return GameManager.instance.CalcAttackResult(hitter, target);
    }

    public virtual bool CheckGroggy(Athlete hitter, Athlete target)
    {
        // Super armor skips the groggy check too.
        if (target.megaPunch || target.superArmor)
        {
            // mega punch 때는 groggy가 없음!!
            return false;
        }

        return GameEventHandler.CheckGroggy(hitter, target);
    }

    public virtual bool IsSpecialEventTarget(Athlete boxer)
    {
        return GameManager.instance.IsPlayer(boxer);
    }

    public virtual void TryToCountdown(Athlete loser)
    {
        // A losing player leads to the KNOCK_OUT state; a losing opponent leads to WAITING.
        if (GameManager.instance.IsPlayer(loser))
        {
            GameManager.instance.StateInput(GameManager.GameStateID.KNOCK_OUT);
        }
        else
        {
            GameManager.instance.StateInput(GameManager.GameStateID.WAITING);
        }
    }

    public virtual float GetRecoveryCount(Athlete boxer)
    {
        AnimationCurve curve = null;
        // Boxers without AI stats use probability index 0.
        int probaId = (boxer.aiStats == null) ? 0 : boxer.aiStats.recoveryProbability;

        // An index past the end of the table leaves the curve null, and the null curve is still
        // passed on together with HP and the MENTAL upgrade value.
        if (probaId < Constants.instance._recoveryProbabilities.Length)
        {
            curve = Constants.instance._recoveryProbabilities[probaId]._curve;
        }

        int mental = boxer.upgrades.GetValue(StatUpgradeInfo.Type.MENTAL);
        return GameEventHandler.CalcRecoveryCount(
                curve,
                boxer.curHP,
                boxer.maxHP,
                mental);
    }

    public virtual void UpdateBoxers()
    {
        Athlete player = GameManager.instance.player;
        Athlete enemy = GameManager.instance.enemy;

        // The boxer with the earlier state event time updates first, and the player goes first on
        // a tie; AI updates always run after both state updates, player first.
        if (player.GetStateEventTime() <= enemy.GetStateEventTime())
        {
            player.UpdateState();
            enemy.UpdateState();
        }
        else
        {
            enemy.UpdateState();
            player.UpdateState();
        }

        player.UpdateAI();
        enemy.UpdateAI();
    }

    public virtual void UpdateRoundTime()
    {
        GameManager gm = GameManager.instance;
        // The round clock pauses while either boxer is down.
        if (gm.player.down || gm.enemy.down)
            return;

        gm.elapsedRoundTime += Time.deltaTime;
    }
}
