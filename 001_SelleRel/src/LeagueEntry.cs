/*
 * Holds one boxer's league record: name, country, KO and TKO wins, losses, points, ranking points,
 * place, and whether the entry is the player. Save and Load store the record under a key prefix
 * built from the entry's slot index. Load also rebuilds the points and takes ranking points and
 * country from the boxer association. OnGameOver adds a match result and recomputes points;
 * UpdateRanking records the new place and the move since the last one.
 */
using UnityEngine;

public class LeagueEntry
{
    protected string        _Name;
    protected bool          _IsPlayer;
    protected int           _PrizeMoney;
    protected int           _KO;
    protected int           _TKO;
    protected int           _Lose;
    protected int           _RankingIndex;
    protected int           _Points;
    protected int           _RankingPoints;
    protected string        _Country;
    protected RankingStatus _RankingStatus = RankingStatus.STAY;

	/// <summary>
	/// Only the name is given. Place, both point totals, country and the player flag keep their
	/// type defaults (0, false, null), and the status starts at STAY.
	/// </summary>
	public LeagueEntry( string name )
	{
		_Name             = name;
        _PrizeMoney       = 0;
        _TKO              = 0;
        _Lose             = 0;
        _KO               = 0;
        _RankingStatus    = RankingStatus.STAY;
	}
	
	#region persistant helper
	/// <summary>
	/// Slot 2's name, for example, is stored under WorldSeries/Entry2/Name.
	/// </summary>
	protected static string keyEntry                = "WorldSeries/Entry";
	protected static string keyEntryName            = "Name";
    protected static string keyEntryMoney           = "Money";
    protected static string keyEntryLose            = "Lose";
    protected static string keyEntryKO              = "KO";
    protected static string keyEntryTKO             = "TKO";
    protected static string keyEntryRanking         = "Ranking";
    protected static string keyEntryRankingStatus   = "RankingStatus";
    protected static string keyEntryRankingPoints   = "RankingPoints";
	#endregion

	#region public properties
    public string name
    {
        get
        {
            return _Name;
        }
        set
        {
            _Name = value;
        }
    }

    public string country
    {
        get
        {
            return _Country;
        }
        set
        {
            _Country = value;
        }
    }

    public int prizemoney
    {
        get
        {
            return _PrizeMoney;
        }
        set
        {
            _PrizeMoney = value;
        }
    }

    public int ko
    {
        get
        {
            return _KO;
        }
        set
        {
            _KO = value;
        }
    }

    public int tko
    {
        get
        {
            return _TKO;
        }
        set
        {
            _TKO = value;
        }
    }

    public int lose
    {
        get
        {
            return _Lose;
        }
        set
        {
            _Lose = value;
        }
    }

    public int points
    {
        get
        {
            return _Points;
        }
        set
        {
            _Points = value;
        }
    }
    
    public int rankingPoints
    {
        get
        {
            return _RankingPoints;
        }
        set
        {
            _RankingPoints = value;
        }
        
    }
    
    public int rankingIndex
    {
        get
        {
            return _RankingIndex;
        }
        set
        {
            _RankingIndex = value;
        }
    }

    /// <summary>
    /// Read-only; only UpdateRanking and Load change it.
    /// </summary>
    public RankingStatus rankingStatus
    {
        get
        {
            return _RankingStatus;
        }
    }

    public bool isPlayer
    {
        get
        {
            return _IsPlayer;
        }
        set
        {
            _IsPlayer = value;
        }

    }

    #endregion

    #region Save/Load

    /// <summary>
    /// Points, ranking points, country and the player flag are not written. Load derives the first
    /// three, and LeagueManager sets the player flag.
    /// </summary>
    public void Save( int index )
    {
        string key = keyEntry + index.ToString() + "/";

        PlayerPrefsX.SetString(key + keyEntryName, name);
        PlayerPrefsX.SetInt(key + keyEntryMoney, prizemoney);
        PlayerPrefsX.SetInt(key + keyEntryRanking, rankingIndex );
        PlayerPrefsX.SetInt(key + keyEntryRankingStatus, (int)rankingStatus );
        PlayerPrefsX.SetInt(key + keyEntryKO, ko);
        PlayerPrefsX.SetInt(key + keyEntryTKO, tko);
        PlayerPrefsX.SetInt(key + keyEntryLose, lose);
    }

    public void Load( int index )
    {
        string key = keyEntry + index.ToString() + "/";

        _Name = PlayerPrefsX.GetString(key + keyEntryName);
        _PrizeMoney = PlayerPrefsX.GetInt(key + keyEntryMoney);
        _RankingIndex = PlayerPrefsX.GetInt(key + keyEntryRanking);
        // The default of STAY applies when no status was saved. It is cast straight to RankingStatus.
        _RankingStatus = (RankingStatus) PlayerPrefsX.GetInt(key + keyEntryRankingStatus, (int)RankingStatus.STAY );
        _KO = PlayerPrefsX.GetInt(key + keyEntryKO);
        _TKO = PlayerPrefsX.GetInt(key + keyEntryTKO);
        _Lose = PlayerPrefsX.GetInt(key + keyEntryLose);
        // Points are rebuilt from the loaded KO, TKO and loss counts rather than stored.
        _Points = GameEventHandler.CalcRankingPoints(_KO, _TKO, _Lose);
        // Without the association or a matching attribute, ranking points and country keep their
        // current values.
        if( GameManager.theAssociation != null )
        {
          EnemyAttribute attr = GameManager.theAssociation.GetAttribute(name);
          if( attr != null ) // country data
          {
                _RankingPoints = attr.rankingPoint; // pre-defined points
                _Country = attr.country;
          }
        }
    }

    #endregion

    #region public methods
    
    /// <summary>
    /// Same recomputation as OnGameOver, for use after the counts are set directly.
    /// </summary>
    public void UpdatePoints()
    {
        points = GameEventHandler.CalcRankingPoints( ko, tko, lose );
    }

    /// <summary>
    /// A lower index is a better place. Moving from index 3 to 1 gives UP, from 1 to 3 gives DOWN,
    /// and an unchanged index gives STAY.
    /// </summary>
    public void UpdateRanking( int r )
    {
        if( _RankingIndex > r )
        {
            _RankingStatus = RankingStatus.UP;
        }
        else if( _RankingIndex < r )
        {
            _RankingStatus = RankingStatus.DOWN;
        }
        else
        {
            _RankingStatus = RankingStatus.STAY;
        }

        _RankingIndex = r;
    }

    /// <summary>
    /// A win adds a KO or a TKO depending on isKO; a loss adds one to losses whatever isKO is.
    /// Points are recomputed after either.
    /// </summary>
    public void OnGameOver( bool isWin, bool isKO )
    {
        if (isWin)
        {
            if (isKO)
            {
                ko++;
            }
            else
            {
                tko++;
            }
        }
        else
        {
            lose++;
        }
        points = GameEventHandler.CalcRankingPoints(ko, tko, lose);
    }
    #endregion    
}
