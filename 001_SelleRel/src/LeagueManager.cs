/*
 * Runs one league season for the player and keeps it in PlayerPrefsX so it survives restarts. A
 * new league fills an entry array with the player at slot 0 and chosen opponents, has a scheduler
 * lay out the rounds, and loads round 0. Each player match ends in OnGameOver, which records the
 * result, simulates the round's other matches, re-sorts the rankings and loads the next round.
 * After the last round the top two meet in a title match; a player in third place or lower goes
 * straight to awarding. OnAwardingEnd pays prizes and closes the league.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class LeagueManager
{
    #region Types
    #endregion

    protected bool _Finished = true;
    protected bool _Championship = false;

    /// <summary>
    /// Entries in place order. After a load or selection the list is sorted by saved place, and
    /// after each round by points, so after a round position n holds the entry whose rankingIndex
    /// is n.
    /// </summary>
    protected List<LeagueEntry> _Rankings = new List<LeagueEntry>();
    protected LeagueInfo        _leagueInfo;

    /// <summary>
    /// Slot 0 is the player, and period schedules name entries by slot index.
    /// </summary>
    protected LeagueEntry[]     _Entries;
    
    protected StatUpgradeInfo   _UpgradeBackup;
    protected int               _CurRound;
    protected int               _NumRound;
    protected LeaguePeriod      _CurPeriodInfo;
    protected LeagueEntry       _Enemy;
    protected int               _EarnedMoney;
    
    /// <summary>
    /// Static, so the setting is read once per run and shared by every manager.
    /// </summary>
    protected static int?       _MaxLeaveCount = null;

    #region properties
    
    public string                 leagueName
    {
        get
        {
            return leagueInfo != null ? leagueInfo.displayName : string.Empty;
        }
    }
    
    public string                 leagueID { get { return leagueInfo != null ? leagueInfo.id : string.Empty; } }
    
    public LeagueInfo leagueInfo {get { return _leagueInfo; }}
    
    public LeagueEntry            player
    {
        get
        {
            return _Entries != null && _Entries.Length > 0 ? _Entries[0] : null;
        }
    }
    public LeagueEntry            enemy
    {
        get
        {
            return _Enemy;
        }
    }
    public bool                   finished
    {
        get
        {
            return _Finished;
        }
    }

    public bool championship
    {
        get
        {
            return _Championship;
        }
    }

    public static int maxLeaveCount
    {
        get
        {
            if (!_MaxLeaveCount.HasValue)
            {
                _MaxLeaveCount = Setting.instance.GetIntValue("/setting/game/max_leave_count");
            }
            return _MaxLeaveCount.Value;
        }
    }

    /// <summary>
    /// True once the player has left matches as many times as the max leave count; prize money is
    /// then zero.
    /// </summary>
    public bool abusing
    {
        get
        {
            return SaveData.GetMatchLeaveCount() >= maxLeaveCount;
        }
    }
    
    public int playerRanking
    {
        get
        {
            return player.rankingIndex + 1;
        }
    }
    
    public int curRound
    {
        get
        {
            return _CurRound;
        }
    }

    public int numRound
    {
        get
        {
            return _NumRound;
        }
    }

    public LeaguePeriod curPeriodInfo
    {
        get
        {
            return _CurPeriodInfo;
        }
    }
    public int numEntries
    {
        get
        {
            return _Entries != null ? _Entries.Length : 0;
        }
    }

    public int fightMoney
    {
        get
        {
            return _leagueInfo != null ? _leagueInfo.fightMoney : 0;
        }
    }

    public int prizeMoney
    {
        get
        {
            return _leagueInfo != null ? _leagueInfo.prizeMoney : 0;
        }
    }

    public int earnedMoney
    {
        get
        {
            return _EarnedMoney;
        }
    }
    
    public int GetTotalEarnedMoney()
    {
        int prz = CalcPrizeMoney();
        return prz + earnedMoney; 
    }
    
    public LeagueEntry GetEntryByName( string name )
    {
        if( _Entries == null || _Entries.Length == 0 )
            return null;

        foreach( LeagueEntry le in _Entries )
        {
            if( le.name == name )
                return le;
        }

        return null;       
    }
    
    /// <summary>
    /// Returns null for any index at or past the entry count.
    /// </summary>
    public LeagueEntry GetEntryByIndex( int index )
    {
        if( index < numEntries )
            return _Entries[index];
        return null;
    }
    
    /// <summary>
    /// Uses the list position first, which matches the place after a round. It falls back to
    /// scanning the entries' rankingIndex only when the place is past the end of the list.
    /// </summary>
    public LeagueEntry GetEntryByRanking( int ranking )
    {
        if( _Rankings != null && ranking < _Rankings.Count )
        {
            return _Rankings[ranking];
        }
        
        foreach( LeagueEntry le in _Entries )
        {
            if( ranking == le.rankingIndex )
                return le;
        }

        return null;

    }
    
    /// <summary>
    /// True after the last regular round while the title match is still to be fought. Setting
    /// _Championship, through the title result or a low final place, ends it.
    /// </summary>
    public bool isChampionship
    {
        get
        {
            return (curRound >= numRound && !_Championship ) ? true : false;
        }
    }

    public bool isAwarding
    {
        get
        {
            return !_Finished && _Championship;
        }
    }

    public bool isNeedCure
    {
        get
        {
            return SaveData.GetCondition() < Constants.instance.cureWarning;
        }

    }
    #endregion

    #region persistant helper
    protected static string keyLeagueName                      = "WorldSeries/LeagueName";
    protected static string keyFinished                        = "WorldSeries/Finished";
    protected static string keyChampionship                    = "WorldSeries/Championship";
    protected static string keyRoundCount                      = "WorldSeries/RoundCount";
	protected static string keyCurRound                        = "WorldSeries/CurRound";
    protected static string keyEntryNum                        = "WorldSeries/NumEntry";
    protected static string keyFightMoney                      = "WorldSeries/FightMoney";
    protected static string keyPrizeMoeny                      = "WorldSeries/PrizeMoney";
    protected static string keyEarnedMoeny                      = "WorldSeries/EarnedMoney";
    #endregion
    
    #region public methods
    
    /// <summary>
    /// Clears the newest-league marker if it names this league, and turns off this league's new
    /// notice.
    /// </summary>
    public void NewLeague(LeagueInfo info)
    {
        _leagueInfo = info;
        NewLeague( info.numEntries, info.numTurn, info.pool.min, info.pool.max );
        if (info.id == SaveData.GetNewestLeague())
        {
            SaveData.SetNewestLeague(string.Empty);
        }
        SaveData.SetNoticeNew(leagueID, false);
    }
    
    
    /// <summary>
    /// Entries are selected first because ArrangeMatches sizes the schedule by numEntries. The
    /// player's condition is restored to full and the leave count reset for the new season.
    /// </summary>
    public void NewLeague( int maxEntry, int numTurn, int rpMin, int rpMax )
    {
        _Finished = false;
        _Championship = false;
        _EarnedMoney = 0;
        SelectEntries( maxEntry, rpMin, rpMax );
        ArrangeMatches( numTurn );
        Save();
        SaveData.SetCondition(Athlete.MAX_CONDITION_VALUE);
        SaveData.SetMatchLeaveCount(0);
        CologHelper.OnStartLeague(leagueID);
    }
    
    /// <summary>
    /// Logs the league as abandoned and marks it finished. Save then writes only the finished flag,
    /// so Load never reads the stored rounds and entries.
    /// </summary>
    public void AbandonLeague()
    {
        CologHelper.OnEndLeague(leagueID, playerRanking, curRound, SaveData.GetMatchLeaveCount(), true );
        _Finished = true;
        SaveData.SetCondition(Athlete.MAX_CONDITION_VALUE);
        SaveData.SetMatchLeaveCount(0);
        Save();
    }

    /// <summary>
    /// Same as AbandonLeague but logged as completed, and it also zeroes the earned money and the
    /// title flag.
    /// </summary>
    public void EndLeague()
    {
        CologHelper.OnEndLeague(leagueID, playerRanking, curRound, SaveData.GetMatchLeaveCount(), false );
        _Finished = true;
        _EarnedMoney = 0;
        _Championship = false;
        SaveData.SetCondition(Athlete.MAX_CONDITION_VALUE);
        SaveData.SetMatchLeaveCount(0);
        Save();
    }
    
    #endregion

    #region Save/Load
    /// <summary>
    /// The finished flag is always written; everything else only while a league is running.
    /// </summary>
    public void Save()
    {
        PlayerPrefsX.SetBool(keyFinished, finished);

        if (finished)
        {
            return;
        }

        PlayerPrefsX.SetString(keyLeagueName, leagueID );
        PlayerPrefsX.SetBool(keyChampionship, championship);
        PlayerPrefsX.SetInt(keyRoundCount, numRound );
        PlayerPrefsX.SetInt(keyCurRound, curRound );
        PlayerPrefsX.SetInt(keyFightMoney, fightMoney);
        PlayerPrefsX.SetInt(keyPrizeMoeny, prizeMoney);
        PlayerPrefsX.SetInt(keyEarnedMoeny, earnedMoney);

        SaveEntries();
    }
    
    protected void SaveEntries()
    {
        if( numEntries == 0 ) 
            return;

        int index = 0;
        PlayerPrefsX.SetInt(keyEntryNum, _Entries.Length );
        foreach( LeagueEntry entry in _Entries )
        {
            entry.Save( index++ );
        }
    }
    
    public void Load()
    {
       // With no saved flag the default is finished, so a fresh save has no league in progress.
       _Finished = PlayerPrefsX.GetBool(keyFinished, true );

        if (_Finished)
        {
            return;
        }

        string name = PlayerPrefsX.GetString(keyLeagueName, string.Empty );
        _Championship = PlayerPrefsX.GetBool(keyChampionship, false);
        _NumRound = PlayerPrefsX.GetInt(keyRoundCount, 0);
        if ( _NumRound == 0 )
            return;
            
        _leagueInfo = Constants.instance.GetLeagueInfo(name);
        _EarnedMoney = PlayerPrefsX.GetInt(keyEarnedMoeny, 0);
        // Entries must be loaded before SetCurrentRound, which looks up the opponent and the
        // player's place among them.
        LoadEntries();
        SetCurrentRound(PlayerPrefsX.GetInt(keyCurRound, 0));
    }
    
    /// <summary>
    /// Before the last round, this loads that period's schedule and takes the opponent from match
    /// 0's away slot, treated as the player's match. After it, a player at index 2 or lower sets
    /// _Championship and skips the title match. Otherwise first and second place meet; a player at
    /// index 1 faces the entry at index 0.
    /// </summary>
    public void SetCurrentRound( int r )
    {
        _CurRound = r;

        if ( r < numRound )
        {
			_CurPeriodInfo = new LeaguePeriod();
			_CurPeriodInfo.Load( _CurRound );
            _Enemy = GetEntryByIndex( _CurPeriodInfo.matches[0].away );
        }
        else
        {
            if( player.rankingIndex > 1 )
            {
                _Championship = true;
            }
            else
            {
                int challengeTarget = player.rankingIndex == 1 ? 0 : 1;
                foreach( LeagueEntry le in _Entries )
                {
                    if( le.rankingIndex == challengeTarget )
                    {
                        _Enemy = le;
                        break;
                    }
                }
            }
        }
       
    }
            
    /// <summary>
    /// Entries are recreated from their slots. Slot 0's name, country and player flag then come
    /// from the player's save data.
    /// </summary>
    protected void LoadEntries()
    {
        int numEntries = PlayerPrefsX.GetInt(keyEntryNum, 0);

        _Entries = new LeagueEntry[numEntries];

        for( int i = 0; i < numEntries; ++i ) 
        {
            _Entries[i] = new LeagueEntry(string.Empty);
            _Entries[i].Load( i );
        }

        // player info overwrite
        _Entries[0].name = SaveData.GetPlayerName();
        _Entries[0].country = SaveData.GetPlayerCountry();
        _Entries[0].isPlayer = true;

        InitRankingEntries();
    }
    
    protected void InitRankingEntries()
    {
        _Rankings.Clear();
        
        foreach( LeagueEntry le in _Entries )
            _Rankings.Add(le);
        // Sorted by saved place, not points, so the order is the one last stored.
        _Rankings.Sort( new RankingComparer2() );
    }
    
    /// <summary>
    /// The player takes slot 0 with rankingIndex left at 0 and no ranking points. Each opponent
    /// gets its slot number as its starting place, and its country and ranking points from the
    /// association. One fewer name than maxEntry is requested to leave room for the player.
    /// </summary>
    protected void SelectEntries( int maxEntry, int rpMin, int rpMax )
    {
        int index = 0;
        _Entries = new LeagueEntry[maxEntry];

        _Rankings.Clear();
        string name = SaveData.GetPlayerName();
        _Entries[index++] = new LeagueEntry(name);
        _Entries[0].isPlayer = true;
        _Entries[0].country = SaveData.GetPlayerCountry();

        BoxerAssociation assoc = GameManager.theAssociation;
        string[] selects = GameEventHandler.SelectLeagueEntries(maxEntry - 1, rpMin, rpMax);

        foreach (string entry in selects)
        {
            EnemyAttribute attr = assoc.GetAttribute(entry);
            LeagueEntry e = new LeagueEntry(entry);
            e.rankingIndex = index;
            e.country = attr.country;
            e.rankingPoints = attr.rankingPoint;
            _Entries[index++] = e;
        }

        InitRankingEntries();
    }

    /// <summary>
    /// The scheduler's Save runs before SetCurrentRound(0), which reads period 0 back through
    /// LeaguePeriod.Load from PlayerPrefsX. The round count is the scheduler's period count.
    /// </summary>
    protected void ArrangeMatches( int numTurn )
	{
		LeagueScheduler scheduler = new LeagueScheduler();
		
		scheduler.NewLeague( numEntries, numTurn );
		scheduler.Save();
        _NumRound = scheduler.periods.Count;
        SetCurrentRound( 0 );

	}
    
    /// <summary>
    /// Matches from index 1 on are the other boxers' fights, settled by
    /// GameEventHandler.CalcMatchResult from both sides' ranking points and points. The home side
    /// gets the result and the away side its opposite, with the same KO flag.
    /// </summary>
    protected void Proceed()
    {
        if( curPeriodInfo != null)
        {
            for (int i = 1; i < curPeriodInfo.matches.Length; ++i)
            {
                int home = curPeriodInfo.matches[i].home;
                int away = curPeriodInfo.matches[i].away;

                LeagueEntry h = GetEntryByIndex(home);
                LeagueEntry a = GetEntryByIndex(away);
                bool isWin = true;
                bool isKO = true;
                GameEventHandler.CalcMatchResult( ref isWin, ref isKO, h.rankingPoints, a.rankingPoints, h.points, a.points );

                h.OnGameOver(isWin, isKO);
                a.OnGameOver(!isWin, isKO);
            }
        }

        UpdateRangking();

        SetCurrentRound(curRound + 1);
        
        return;
    }
    
    /// <summary>
    /// Scales the prize by place. With 10000 prize money and 8 entries, index 0 gets 10000, and
    /// index 3 gets 10000 times 5 / 8 = 6250, truncated to int.
    /// </summary>
    public int CalcPrizeMoney()
    {
        if (abusing)
        {
            return 0;
        }
        return (int)((float)(prizeMoney * (numEntries - player.rankingIndex)) / numEntries);
    }

    /// <summary>
    /// Sorts by points (ties: player first, then name) and gives each entry its new position, which
    /// also sets its UP, DOWN or STAY status.
    /// </summary>
    protected void UpdateRangking()
    {
        if (numEntries == 0)
            return;

        _Rankings.Sort(new RankingComparer());

        int index = 0;
        foreach (LeagueEntry entry in _Rankings)
        {
            entry.UpdateRanking(index++);
        }
    }
    
    /// <summary>
    /// The winner takes index 0 and the loser index 1, both in the entries and in the ranking list.
    /// No other entry moves, and _Championship marks the title match as played.
    /// </summary>
    public void OnChampionshipOver( bool win )
    {
        player.rankingIndex = win ? 0 : 1;
        enemy.rankingIndex = win ? 1 : 0;
        _Rankings[player.rankingIndex] = player;
        _Rankings[enemy.rankingIndex] = enemy;
        _Championship = true;
    }
    
    /// <summary>
    /// In a regular round, both fighters' records are updated before Proceed simulates the rest and
    /// advances the round; in the title round only places change. Match rewards and the mission
    /// reward are added to earned money either way, then everything is saved.
    /// </summary>
    public void OnGameOver( bool win, bool ko )
    {
        if (curRound < numRound)
        {
            LeagueEntry enemy = GetEntryByIndex(curPeriodInfo.matches[0].away);
            player.OnGameOver(win, ko);
            enemy.OnGameOver(!win, ko);
            Proceed();
        }
        else
        {
            OnChampionshipOver(win);
        }

        _EarnedMoney += GameManager.instance.curGameMode.GetRewardValue(eRewardType.OFFENSE, false);
        _EarnedMoney += GameManager.instance.curGameMode.GetRewardValue(eRewardType.DEFENSE, false);
        _EarnedMoney += GameManager.instance.curGameMode.GetRewardValue(eRewardType.BONUS, false);
        _EarnedMoney += GameManager.instance.matchMission.reward;
        Save();
    }
    
    public int[] rewardItems
    {
        get
        {
            if (leagueInfo != null)
            {
                return leagueInfo.prizeItems;
            }
            return new int[0];
        }
    }

    public bool isWinningItems
    {
        get
        {
            return player.rankingIndex == 0;
        }
    }
    
    /// <summary>
    /// First place receives every prize item and unlocks the next league. Every place gets its
    /// share of prize money as coins, and the best-money record and leaderboard score use earned
    /// money plus that share.
    /// </summary>
    protected void WinningReward()
    {
        if (isWinningItems && _leagueInfo != null && _leagueInfo.prizeItems.Length > 0)
        {
            foreach (int idx in _leagueInfo.prizeItems)
            {
                SaveData.SetItemPurchased(idx, true);   //무료로
            }
        }
        // The winner also opens the league named as the next one, as beating a league's boxer in
        // the arcade does.
        if (isWinningItems && _leagueInfo != null && !string.IsNullOrEmpty(_leagueInfo.nextLeague)
            && !SaveData.GetLeagueUnlocked(_leagueInfo.nextLeague))
        {
            SaveData.SetLeagueUnlocked(_leagueInfo.nextLeague, true);
            SaveData.SetNoticeNew(_leagueInfo.nextLeague, true);
            FlurryHelper.OnLeagueUnlocked(_leagueInfo.nextLeague);
        }
        int awarding = CalcPrizeMoney();
        int coin = SaveData.GetCoin();
        coin += awarding;
        SaveData.SetCoin(coin);
        SaveData.SaveLeagueResult(leagueID, player.rankingIndex);
        
        int totalMoney = _EarnedMoney + awarding;
        SaveData.SetLeagueBestMoney(leagueID, totalMoney);
        
        FlurryHelper.OnLeagueEnd(leagueID, player.rankingIndex + 1);
        GameCenterHelper.reportLeagueScore(leagueID, totalMoney);
        GameManager.instance.achievementManager.OnLeagueOver();
    }
    
    /// <summary>
    /// WinningReward must run before EndLeague, which zeroes the earned money that the reward
    /// totals use.
    /// </summary>
    public void OnAwardingEnd()
    {
        WinningReward();
        EndLeague();
    }
    #endregion
}
#region LeagueData
/// <summary>
/// Home and away entry slots of one match; -1 means not assigned.
/// </summary>
public class LeagueMatch
{
	public LeagueMatch()
	{}

	public LeagueMatch(int h, int a)
    {
        home = h;
        away = a;
    }

	public int home = -1;
    public int away = -1;
};

public class LeaguePeriod
{
	public LeaguePeriod()
	{
	}
	public LeaguePeriod( int numMatch )
	{
		_matches = new LeagueMatch[numMatch];
		for( int i = 0; i < numMatch; ++i )
		{
			_matches[i] = new LeagueMatch();
		}
	}

	protected LeagueMatch[] _matches;
	public LeagueMatch[] matches
	{
		get
		{
			return _matches;
		}
	}

    public override string ToString()
    {
        string result = string.Empty;
		if( matches != null )
		{
			foreach( LeagueMatch match in matches )
			{
				result += match.home +" VS "+match.away+"\n";
			}
		}
		return result;
	}

	// for load/save
	public void Save( int period )
	{
		// Matches are stored flat as home, away pairs under Period plus the round number, so
		// (0,3),(1,2) becomes [0,3,1,2] under Period0. An empty period writes nothing.
		if( matches == null || matches.Length == 0 )
			return;
		int[] values = new int[_matches.Length*2];
		int index = 0;
		foreach (LeagueMatch match in matches)
		{
			values[index++] = match.home;
			values[index++] = match.away;
		}
		PlayerPrefsX.SetIntArray( "Period"+period,values );
	}
	public void Load( int period )
	{
		// An empty array leaves the matches as they were, and an odd trailing value is dropped by
		// the integer halving.
		int[] values = PlayerPrefsX.GetIntArray("Period"+period);
		if( values.Length == 0 )
			return;
		int numMatches = values.Length/2;
		_matches = new LeagueMatch[numMatches];
		int index = 0;
		for( int i = 0; i < numMatches; ++i )
		{
			// C# evaluates arguments left to right, so the first value of each pair becomes home.
			_matches[i] = new LeagueMatch( values[index++], values[index++] );
		}
	}
}
#endregion
