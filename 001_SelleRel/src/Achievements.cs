/*
 * Tracks player achievements. AchievementManager.Start takes each AchievementData from
 * Constants.instance.achievements. In Start, each entry builds its text IDs from its id, restores
 * saved progress and picks a checker delegate by type. The manager sorts entries that are not yet
 * complete into per-event lists, and each On* method runs the checkers of one list; progress is
 * written to SaveData through the cur setter. An entry whose progress reaches count goes to
 * Complete, which saves the flag, grants the reward and queues it for DequeueComplete, after which
 * it is dropped from every event list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AchievementData : System.IComparable
{
    public enum eRewardType
    {
        Gold,
        Cash,
        Item,
    }

    public delegate bool AchievementCheckerFunc();

    public string _id;                          // use StringTable.StringId Achievement_Name_<_id> , Achievement_Desc_<_id> for StringTable id.
    public eAchievementType _type;              // function
    public int _priority;                       // priority
    protected StringTable.StringId _name;
    protected StringTable.StringId _desc;
    public int _count;                          // complete count ( win enermy or total hit count )
    public eRewardType _rewardType;
    public int _reward;
    public AttackAttribute.eCategory _paramHit;     // function parameter
    public string _paramName;                   // function parameter
    public int _paramCount;                     // function parameter
    protected int _cur;
    /// <summary>
    /// Checker chosen by GetCheckFunc in Start. It stays null for saved-complete entries and for
    /// types without a checker, and Update then does nothing.
    /// </summary>
    protected AchievementCheckerFunc _func;
    protected string _rewardText;
    /// <summary>
    /// Item indices parsed from _paramName for PurchaseItems entries; null for other types.
    /// </summary>
    protected int[] _items;

    public eAchievementType type { get { return _type; } }
    public string id { get { return _id; } }

    public int priority { get { return _priority; } }
    public string name { get { return StringTable.instance.GetItem(_name); } }
    public string desc { get { return StringTable.instance.GetItem(_desc); } }
    public StringTable.StringId nameID { get { return _name; } }
    public StringTable.StringId descID { get { return _desc; } }
    public int reward { get { return _reward; } }
    /// <summary>
    /// Built lazily and cached. Item rewards show the shop display name of the item whose index is
    /// reward, and other types show the number itself.
    /// </summary>
    public string rewardText
    {
        get
        {
            if (string.IsNullOrEmpty(_rewardText))
            {
                switch ( rewardType )
                {
                case eRewardType.Item:
                    _rewardText = ShopData.instance.GetItemInfo( reward ).displayName;
                    break;
                default:
                    _rewardText = reward.ToString();
                    break;
                }
            }
            return _rewardText;
        }
    }
    public eRewardType rewardType { get { return _rewardType; } }

    public bool complete { get { return cur >= count; } }
    /// <summary>
    /// Progress as a percentage clamped to 0..100; for example, cur 3 of count 4 gives 75.
    /// </summary>
    public float percentComplete { get { return Mathf.Clamp(100.0f * cur / count, 0.0f, 100.0f); } }
    public int cur 
    {
        get { return _cur; }
        // Caps the value at count and writes to SaveData only when the value changes, so cur 12
        // with count 10 stores 10. Values below zero are not clamped.
        set
        {
            if( value != _cur )
            {
                _cur = Mathf.Min( value, count );
                SaveData.SetAchievementCount(id, _cur);
            }
        } 
    }
    public int count { get { return _count; } }

    /// <summary>
    /// Orders by ascending priority, then by id string comparison for equal priorities. Anything
    /// that is not AchievementData, including null, throws ArgumentException.
    /// </summary>
    public int CompareTo( object obj )
    {
        if( obj is AchievementData)
        {
            AchievementData other = obj as AchievementData;

            if ( priority < other.priority ) return -1;
            else if ( priority > other.priority ) return 1;
            return id.CompareTo( other.id );
        }
        throw new System.ArgumentException("Object is not a AchievementData");
    }

    /// <summary>
    /// A saved-complete entry gets full progress and no checker. Otherwise saved progress is loaded
    /// first, so InitParam can replace it for purchase entries.
    /// </summary>
    public void Start( bool complete )
    {
        InitNameStringID();
        InitDescStringID();

        if ( complete ) _cur = _count;
        else
        {
            _cur = SaveData.GetAchievementCount(_id);
            _func = GetCheckFunc(_type);
            InitParam( _type );
        }
    }
    /// <summary>
    /// Uses Achievement_Name_&lt;id&gt; when the enum defines it, otherwise drops the text after
    /// the last underscore, so id Hit_3 falls back to Achievement_Name_Hit. Enum.Parse throws if
    /// neither name exists; InitDescStringID follows the same rule.
    /// </summary>
    protected void InitNameStringID()
    {
        string str = string.Format("Achievement_Name_{0}", id);
        if (!System.Enum.IsDefined(typeof(StringTable.StringId), str ) )
        {
            int index = str.LastIndexOf('_');
            if (index != -1)
            {
                str = str.Remove(index, str.Length - index);
            }
        }
        _name = (StringTable.StringId)System.Enum.Parse(typeof(StringTable.StringId), str);
    }
    protected void InitDescStringID()
    {
        string str = string.Format("Achievement_Desc_{0}", id);
        if (!System.Enum.IsDefined(typeof(StringTable.StringId), str))
        {
            int index = str.LastIndexOf('_');
            if (index != -1)
            {
                str = str.Remove(index, str.Length - index);            
            }
        }
        _desc = (StringTable.StringId)System.Enum.Parse(typeof(StringTable.StringId), str);
    }
    /// <summary>
    /// For PurchaseItems, count becomes the number of item indices in _paramName (split on comma,
    /// semicolon or space), and cur becomes how many are already purchased. For example, "3,7 9"
    /// with only 7 bought gives count 3 and cur 1. _count is set before cur so the clamp uses the
    /// new count. int.Parse throws on a non-numeric entry, and an empty list leaves count and cur
    /// unchanged.
    /// </summary>
    protected void InitParam(eAchievementType t)
    {
        if (t == eAchievementType.PurchaseItems)
        {
            char[] seps = new char[] { ',', ';', ' ' };
            string[] splits = _paramName.Split(seps, System.StringSplitOptions.RemoveEmptyEntries);

            if (null == splits || splits.Length == 0)
            {
                return;
            }
            int curCompleteItmes = 0;

            _count = splits.Length;
            _items = new int[ splits.Length ];
            int n = 0;
            foreach (string str in splits)
            {
                int itemIndex = int.Parse(str);
                if (SaveData.IsItemPurchased(itemIndex))
                {
                    curCompleteItmes++;
                }
                _items[n++] = itemIndex;
            }
            cur = curCompleteItmes;
        }
    }
    /// <summary>
    /// Types without a case return null. CureCount and RegisterBoxerCount share IncreaseOneTime,
    /// which adds one per event call.
    /// </summary>
    protected AchievementCheckerFunc GetCheckFunc(eAchievementType functype)
    {
        switch (functype)
        {
        case eAchievementType.HitCount: return CheckHitCount;
        case eAchievementType.KoWinCount: return CheckKoWin;
        case eAchievementType.KoWinRoundCount: return CheckWinRound;
        case eAchievementType.PerfectWinCount: return CheckPerfectWin;
        case eAchievementType.TkoWinCount: return CheckTkoWin;
        case eAchievementType.LoseCount: return CheckLose;
        case eAchievementType.LeagueWinCount: return CheckLeagueWin;
        case eAchievementType.LeagueCount: return CheckLeague;
        case eAchievementType.PurchaseItems: return CheckItems;
        case eAchievementType.GraveyardScore: return CheckGraveyardScore;
        case eAchievementType.Defeat: return CheckDefeat;
        case eAchievementType.CompleteGrade: return CheckCompleteGrade;
        case eAchievementType.CureCount:
        case eAchievementType.RegisterBoxerCount:
            return IncreaseOneTime;
        default:
            return null;
        }
    }

    /// <summary>
    /// Adds the player's hit count in category _paramHit from the record; returns false when it is
    /// zero.
    /// </summary>
    protected bool CheckHitCount()
    {
        int hitCount = GameManager.instance.player.record.GetHitCount( _paramHit );
        if (0 == hitCount) return false;
        cur += hitCount;
        return true;
    }
    protected bool CheckKoWin()
    {
        GameManager inst = GameManager.instance;
        if (!inst.wonMatch || !inst.wonKO) return false;
        cur += 1;
        return true;
    }
    /// <summary>
    /// Counts a KO win only if the current round is not past _paramCount.
    /// </summary>
    protected bool CheckWinRound()
    {
        GameManager inst = GameManager.instance;
        if (!inst.wonMatch || !inst.wonKO || inst.curRound > _paramCount) return false;
        cur += 1;
        return true;
    }
    /// <summary>
    /// Keeps the best Pub mode score seen rather than a running total. Unlike the other checkers,
    /// it returns whether the target is reached, not whether progress changed.
    /// </summary>
    protected bool CheckGraveyardScore()
    {
        GameManager inst = GameManager.instance;
        if (!inst.CheckGameMode(GameModeID.PUB_MODE) )
        {
            return false;
        }
        PubMode mode = inst.curGameMode as PubMode;
        if (null == mode)
        {
            return false;
        }
        cur = Mathf.Max( mode.curScore, cur );
        return cur >= count;
    }

    protected bool CheckPerfectWin()
    {
        GameManager inst = GameManager.instance;
        if (!inst.wonMatch || !inst.wonKO || !inst.wonPerfect) return false;
        cur += 1;
        return true;
    }
    protected bool CheckTkoWin()
    {
        GameManager inst = GameManager.instance;
        if (!inst.wonMatch || inst.wonKO) return false;
        cur += 1;
        return true;
    }
    protected bool CheckLose()
    {
        GameManager inst = GameManager.instance;
        if ( inst.wonMatch ) return false;
        cur += 1;
        return true;
    }

    protected bool CheckLeague()
    {
        if ( GameManager.leagueManager.leagueID != _paramName ) return false;
        cur += 1;
        return true;
    }

    /// <summary>
    /// Recounts purchased items from scratch rather than adding, so several purchases between calls
    /// are all counted. Returns true only when the count differs from cur.
    /// </summary>
    protected bool CheckItems()
    {
        if ( null == _items || _items.Length == 0 )
        {
            return false;
        }

        int complteCount = 0;

        foreach( int item in _items )
        {
            if ( SaveData.IsItemPurchased( item ) )
            {
                complteCount++;
            }
        }

        if ( complteCount == cur )
        {
            return false;
        }
        cur = complteCount;
        return true;
    }

    /// <summary>
    /// Counts only when the player's ranking index is not above zero in the league named by
    /// _paramName.
    /// </summary>
    protected bool CheckLeagueWin()
    {
        LeagueManager leagueManager = GameManager.leagueManager;
        if (leagueManager.player.rankingIndex > 0 || _paramName != leagueManager.leagueID) return false;
        cur += 1;
        return true;
    }
    /// <summary>
    /// Requires a quick-match win over the boxer named by _paramName, who must exist in the
    /// association and not be custom. Sets cur to 1 rather than adding.
    /// </summary>
    protected bool CheckDefeat() 
    {
        GameManager inst = GameManager.instance;
        if (!inst.wonMatch || _paramName != inst.enemy.name || !inst.CheckGameMode(GameModeID.QUICK_MATCH) ) 
        {
            return false;
        }
        BoxerData data = GameManager.theAssociation.GetBoxer(_paramName);
        if ( null == data || data.custom ) return false;
        cur = 1;
        return true;
    }

    /// <summary>
    /// Same match conditions as CheckDefeat, and the saved arcade grade for that boxer must be at
    /// least _paramCount.
    /// </summary>
    protected bool CheckCompleteGrade()
    {
        GameManager inst = GameManager.instance;
        if (!inst.wonMatch || _paramName != inst.enemy.name || !inst.CheckGameMode(GameModeID.QUICK_MATCH))
        {
            return false;
        }
        int grade = SaveData.GetArcadeCompleteGrade(inst.enemy.name);
        if ( grade < _paramCount ) return false;
        cur = 1;
        return true;
    }

    protected bool IncreaseOneTime() { cur += 1; return true; }
			
    /// <summary>
    /// Runs the checker, whose return value changes nothing here; callers read complete afterwards.
    /// </summary>
    public void Update()
    {
        if( _func == null )
        {
            return;
        }
        if (!_func())
        {
            return;
        }
    }
}

public class AchievementManager
{
    protected Dictionary<string,AchievementData> _achievements = new Dictionary<string,AchievementData>();
    /// <summary>
    /// Entries completed and not yet taken by DequeueComplete or ClearCompletes, in completion
    /// order. UpdateCompletes also reads it to prune the event lists.
    /// </summary>
    protected Queue<AchievementData> _completes = new Queue<AchievementData>();
    protected int _NumTotalCompletes = 0;


    /// <summary>
    /// Per-event lists of entries still in progress, filled in Start by achievement type.
    /// </summary>
    protected List<AchievementData> _onGameOver = new List<AchievementData>();
    protected List<AchievementData> _onLeagueOver = new List<AchievementData>();
    protected List<AchievementData> _onCureBoxer = new List<AchievementData>();
    protected List<AchievementData> _onRegisterBoxer = new List<AchievementData>();
    protected List<AchievementData> _onBuyItem = new List<AchievementData>();


    public int numCompletes { get { return _completes.Count; } }
    public int numTotalCompletes { get { return _NumTotalCompletes; } }
    /// <summary>
    /// Recounts from current progress, so it can differ from numTotalCompletes.
    /// </summary>
    public int GetNumCompleteTotal()
    {
        int total = 0;
        foreach (AchievementData ac in _achievements.Values)
        {
            if (ac.complete)
            {
                total++;
            }
        }
        return total;
    }

    public void ClearCompletes()
    {
        _completes.Clear();
    }

    public AchievementData DequeueComplete()
    {
        if (_completes.Count == 0) return null;
        return _completes.Dequeue();
    }

    /// <summary>
    /// Call once: the dictionary is never cleared, and Dictionary.Add throws on a repeated id.
    /// Entries already at their count, such as purchases counted in InitParam, complete here and
    /// are not placed in any event list.
    /// </summary>
    public void Start()
    {
        _NumTotalCompletes = 0;
        foreach (AchievementData achievement in Constants.instance.achievements)
        {
            bool complete = SaveData.GetAchievementComplete(achievement.id);
            achievement.Start(complete);
            _achievements.Add(achievement._id, achievement);
            if (complete)
            {
                _NumTotalCompletes++;
            }
            else if ( achievement.complete )
            {
                Complete( achievement );
            }
            else
            {
                switch( achievement.type )
                {
                case eAchievementType.HitCount:
                case eAchievementType.KoWinCount:
                case eAchievementType.KoWinRoundCount:
                case eAchievementType.PerfectWinCount:
                case eAchievementType.TkoWinCount:
                case eAchievementType.LoseCount:
                case eAchievementType.GraveyardScore:
                case eAchievementType.Defeat:
                case eAchievementType.CompleteGrade:
                    _onGameOver.Add( achievement);
                    break;
                case eAchievementType.LeagueCount:
                case eAchievementType.LeagueWinCount:
                    _onLeagueOver.Add( achievement );
                    break;
                case eAchievementType.CureCount:
                    _onCureBoxer.Add( achievement );
                    break;
                case eAchievementType.RegisterBoxerCount:
                    _onRegisterBoxer.Add( achievement );
                    break;
                case eAchievementType.PurchaseItems:
                    _onBuyItem.Add( achievement );
                    break;
                default:
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The Contains check covers only entries still in the queue. Gold adds to the non-cash
    /// balance, Cash adds to the cash balance, and Item marks item index reward as purchased.
    /// </summary>
    public void Complete( AchievementData complete )
    {
        if (_completes.Contains(complete)) return;
        Debug.Log("Achievement Complete : " + complete.id );
        SaveData.SetAchievementComplete(complete._id, true);
        switch (complete.rewardType)
        {
            case AchievementData.eRewardType.Gold:
                SaveData.SetMoney(false, SaveData.GetMoney(false) + complete.reward);
                break;
            case AchievementData.eRewardType.Cash:
                SaveData.SetMoney(true, SaveData.GetMoney(true) + complete.reward);
                break;
            case AchievementData.eRewardType.Item:
                SaveData.SetItemPurchased( complete.reward, true );
                break;
        }
        _completes.Enqueue(complete);
        _NumTotalCompletes++;
    }

    /// <summary>
    /// Takes every queued entry out of all event lists so that later events skip it.
    /// </summary>
    public void UpdateCompletes()
    {
        foreach( AchievementData ac in _completes )
        {
            _onGameOver.Remove( ac );
            _onLeagueOver.Remove( ac );
            _onCureBoxer.Remove( ac );
            _onRegisterBoxer.Remove( ac );
            _onBuyItem.Remove( ac );
        }
    }
    protected void UpdateAchievements( List<AchievementData> lists )
    {
        foreach ( AchievementData ac in lists )
        {
            ac.Update();
            if (ac.complete)
            {
                Complete(ac);
            }
        }
        // Runs after the loop because removing from a List during its foreach throws
        // InvalidOperationException.
        UpdateCompletes();
    }

    public void OnGameOver()
    {
        UpdateAchievements( _onGameOver );
    }
    public void OnLeagueOver()
    {
        UpdateAchievements( _onLeagueOver );
    }
    public void OnCureBoxer()
    {
        UpdateAchievements( _onCureBoxer );
    }
    public void OnRegisterBoxer()
    {
        UpdateAchievements( _onRegisterBoxer );
    }
    public void OnBuyItem()
    {
         UpdateAchievements( _onBuyItem );
    }
}
