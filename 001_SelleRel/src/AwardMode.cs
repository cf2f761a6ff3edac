/*
 * Stages the league award ceremony. OnSelected spawns extra copies of the enemy prefab and puts
 * the top three league entries on podium slots 0 to 2, or the player in spare slot 3 when off the
 * podium. It dresses each with its slot's award items, plays one award animation per slot and
 * spawns the scene and UI effects for the player's placing. The spawned objects and the player's
 * changed outfit are tracked in extraInstance, _effects and _changed, so that Reset, run from
 * OnLeaveMode, can undo them. CheckPopupNotice chains the reward-item popup, a one-time
 * encouragement message and the base notices, and each popup calls back into it.
 */
using UnityEngine;
using System.Collections.Generic;

public class AwardMode : GameMode
{
    [System.Serializable]
    public class AwardItems
    {
        /// <summary>
        /// Item IDs appended to the outfit of whoever stands in the matching slot; InitBoxers adds
        /// them to that boxer's own items rather than replacing them.
        /// </summary>
        public int[] _ID;
    }
    /// <summary>
    /// Number of podium places filled from league entries; a boxer's slot index equals its league
    /// rankingIndex.
    /// </summary>
    private const int AWARD_RANKING = 3;
    private const int AWARD_BOXER_NUM = 4;
    /// <summary>
    /// CheckPopupEncouragement compares this to the 1-based ranking, so only first place skips the
    /// message.
    /// </summary>
    private const int ENCOURAGE_RANKING = 2;

    public AnimationClip[] _awardAnim;

    /// <summary>
    /// Slots 0 to 2 hold the podium by rankingIndex and slot 3 holds the player when off the
    /// podium; GetTarget and the animation loop index into it.
    /// </summary>
    protected Athlete[] _boxers = new Athlete[AWARD_BOXER_NUM];
    public AwardItems[] _awardItems = new AwardItems[AWARD_BOXER_NUM];
    public GameObject[] _uiEffect = new GameObject[AWARD_BOXER_NUM];
    public GameObject[] _sceneEffect = new GameObject[AWARD_BOXER_NUM];

    /// <summary>
    /// Enemy prefab copies for podium places beyond the one the shared enemy fills; two are needed
    /// when the player is off the podium and all three places go to other boxers.
    /// </summary>
    protected Athlete[] extraInstance = new Athlete[2];
    protected List<GameObject> _effects = new List<GameObject>();
    /// <summary>
    /// Set when award items were added to the player's outfit, so Reset redresses the player from
    /// the saved wearing items.
    /// </summary>
    protected bool _changed;
    /// <summary>
    /// Keeps the encouragement message to at most once per OnSelected.
    /// </summary>
    protected bool _encourage;

    public AwardMode()
    {
        _modeID = GameModeID.AWARD;
    }

    public void Start()
    {
    }

    public GameObject GetTarget(int ranking)
    {
        if (null != _boxers
        && ranking < _boxers.Length
        && null != _boxers[ranking])
            return _boxers[ranking].gameObj;
        // Reached for an empty slot as well, e.g. slot 3 when the player finished on the podium.
        return null;
    }

    public override void OnGameStart()
    {
        enabled = true;
    }

    public override void OnResultNext()
    {
        // Ends the ceremony, which notifies the league through OnAwardingEnd, before switching to
        // the menu.
        OnGameOver();
        GameManager.instance.ChangeMode(GameModeID.MENU);
    }

    public override void OnLeaveMode()
    {
        GameManager.instance.EndGame();
        Reset();
        if (null != GarbageCollector.instance)
            GarbageCollector.instance.Collect();
    }

    protected void Reset()
    {
        // Destroys the spawned extras and clears their slots so the next InitExtraInstance starts
        // from empty slots.
        for (int i = 0; i < extraInstance.Length; ++i)
        {
            Athlete athlete = extraInstance[i];
            if (null != athlete)
            {
                CommonAction.SafeDestroy(athlete.gameObject);
                extraInstance[i] = null;
            }
        }
        foreach (GameObject effect in _effects)
            CommonAction.SafeDestroy(effect);
        _effects.Clear();
        if (_changed)
        {
            // Redresses the player in the saved outfit, dropping the award items InitBoxers
            // appended.
            int[] items = SaveData.GetWearingItems();
            ShopData.instance.DressUp(GameManager.instance.player, items);
            _changed = false;
        }
        AudienceManager.instance.StopFlashes();
        CommonAction.SafeDestroyWithTag("InGameEffect");
    }

    public override void OnGameOver()
    {
        base.OnGameOver();
        GameManager.leagueManager.OnAwardingEnd();
    }

    public override void DoCeremony()
    {
    }

    public override void DoProvoke()
    {
    }

    private void InitExtraInstance()
    {
        LeagueManager league = GameManager.leagueManager;
        // Example: rankingIndex 1 puts the player on the podium, so the other two places need the
        // shared enemy plus one copy; rankingIndex 4 needs the enemy plus two copies.
        int instanceNum = league.player.rankingIndex < AWARD_RANKING ? 1 : 2;
        GameObject prefab = GameManager.instance._enemyPrefab;
        for (int i = 0; i < instanceNum; ++i)
        {
            GameObject obj = (GameObject)Object.Instantiate(prefab);
            extraInstance[i] = (Athlete)obj.GetComponent(typeof(Athlete));
        }
    }

    int[] AddItems(int[] a, int[] b)
    {
        // When either side is empty the other array itself is returned, not a copy.
        if (a == null || a.Length == 0)
            return b;
        if (b == null || b.Length == 0)
            return a;
        // Otherwise a new array holds a's IDs followed by b's, e.g. {1,2} and {7} give {1,2,7}.
        int totalLen = a.Length + b.Length;
        int[] items = new int[totalLen];
        int index = 0;
        foreach (int itemID in a)
            items[index++] = itemID;
        foreach (int itemID in b)
            items[index++] = itemID;

        return items;
    }

    private void InitBoxers()
    {
        LeagueManager league = GameManager.leagueManager;
        int extraInstanceIndex = 0;
        int[] outFitItems = null;
        GameManager.instance.player.Relax(true);
        GameManager.instance.enemy.Relax(true);
        for (int i = 0; i < AWARD_RANKING; ++i)
        {
            AwardItems items = _awardItems[i];
            // The player's own place reuses the player object; only its outfit changes, and
            // _changed marks that for Reset.
            if (i == league.player.rankingIndex)
            {
                _boxers[i] = GameManager.instance.player;
                if (0 < items._ID.Length)
                {
                    outFitItems = AddItems(SaveData.GetWearingItems(), items._ID);
                    ShopData.instance.DressUp(GameManager.instance.player, outFitItems);
                    _changed = true;
                }
                continue;
            }
            LeagueEntry entry = league.GetEntryByRanking(i);
            // A missing entry skips the slot without assigning it or using up an athlete.
            if (entry == null)
                continue;
            BoxerData boxer = GameManager.theAssociation.GetBoxer(entry.name);
            // The first non-player place takes the shared enemy, and later ones take
            // extraInstance[0] and then [1], matching the count InitExtraInstance spawned.
            Athlete athlete = (extraInstanceIndex == 0) ? GameManager.instance.enemy : extraInstance[extraInstanceIndex - 1];
            athlete.name = entry.name;
            outFitItems = (boxer != null) ? boxer.items : null;
            if (items != null && items._ID != null && 0 < items._ID.Length)
                outFitItems = AddItems(outFitItems, items._ID);
            // A boxer without association data gets no base items and an empty face file name.
            string fileName = (boxer != null) ? boxer.faceFileName : string.Empty;
            ShopData.instance.DressUp(athlete, outFitItems, fileName);
            athlete.Show(true);
            _boxers[i] = athlete;
            ++extraInstanceIndex;
        }
        // Example: rankingIndex 5 gives 6 > 3, so the player stands in slot 3. A podium finish
        // leaves it empty, also after an earlier ceremony filled it.
        if (league.player.rankingIndex + 1 > AWARD_RANKING)
            _boxers[AWARD_RANKING] = GameManager.instance.player;
        else
            _boxers[AWARD_RANKING] = null;

        // Slot i plays _awardAnim[i]; empty slots and slots beyond the clip array are skipped but
        // still advance the index.
        int animIndex = 0;
        foreach (Athlete boxer in _boxers)
        {
            if (null != boxer && animIndex < _awardAnim.Length)
                boxer.PlayAnim(_awardAnim[animIndex].name);
            ++animIndex;
        }
    }

    private void CreateEffect()
    {
        LeagueManager league = GameManager.leagueManager;
        // Every placing from fourth down shares the slot-3 effects, e.g. rankingIndex 6 gives
        // index 3.
        int index = Mathf.Min(league.player.rankingIndex, AWARD_RANKING);
        if (null != _sceneEffect[index])
            _effects.Add(CommonAction.CreateGameObject(_sceneEffect[index]));
        if (null != _uiEffect[index])
            _effects.Add(CommonAction.CreateGameObjectAndAttach(_uiEffect[index], Constants.instance.guiCamera));
    }

    public override void OnSelected()
    {
        _encourage = false;
        InitExtraInstance();
        InitBoxers();
        CreateEffect();
        // Cached so CheckPopupNoticeReward can show the reward popup once and then clear the flag.
        _itemUnlocked = IsRewardItemUnlocked();
        UIPanelManager.instance.Dismiss();
    }

    bool IsRewardItemUnlocked()
    {
        // True only when the league awards items and at least one of them is not yet purchased.
        if (!GameManager.leagueManager.isWinningItems)
            return false;
        foreach (int itemId in GameManager.leagueManager.rewardItems)
        {
            if (!SaveData.IsItemPurchased(itemId))
                return true;
        }
        return false;
    }

    public override void ShowResultNextPanel()
    {
        base.ShowResultNextPanel();
        ShowHideUI();
    }

    public override void ShowHideRetryButton(UIButton btn, bool hide)
    {
        // Ignores hide and always hides the retry button.
        base.ShowHideRetryButton(btn, true);
    }

    public override void CheckPopupNotice()
    {
        // Order is reward popup, then encouragement, then base notices; each popup is started with
        // CheckPopupNotice as its callback, so closing it re-enters this chain and moves on to the
        // next step.
        if (CheckPopupNoticeReward())
            return;
        if (CheckPopupEncouragement())
            return;
        base.CheckPopupNotice();
    }

    public bool CheckPopupNoticeReward()
    {
        if (_itemUnlocked)
        {
            // Cleared before the popup opens, so the callback's re-entry does not show it again.
            _itemUnlocked = false;
            UIPopupLeagueAward.instance.Begin(this, "CheckPopupNotice", GameManager.leagueManager.rewardItems);
            return true;
        }
        return false;
    }

    public bool CheckPopupEncouragement()
    {
        if (_encourage)
            return false;
        // Set before the ranking check, so first place also uses it up and the callback's re-entry
        // falls through to the base notices.
        _encourage = true;

        LeagueManager league = GameManager.leagueManager;
        // Example: rankingIndex 0 gives ranking 1, below 2, so no message; rankingIndex 1 gives 2
        // and shows it.
        int ranking = league.player.rankingIndex + 1;
        if (ranking < ENCOURAGE_RANKING)
            return false;

        string title = StringTable.instance.GetItem(StringTable.StringId.UIText_Pop_Title_Encouragement);
        string message = StringTable.instance.GetItem(StringTable.StringId.UIText_Pop_Des_Encouragement);
        UIMessageBox.instance.Begin(
            CheckPopupNotice, null,
            title, message, 
            UIMessageBox.MessageType.OK);
        return true;
    }

}
