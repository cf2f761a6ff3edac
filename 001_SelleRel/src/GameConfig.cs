/*
 * Serializable groups of scene references for the boxing game's screens: the in-fight heads-up
 * display, fight results, world series menus, rankings, registration, stat gauges and boxer and
 * match info cards. Unity fills the public fields from the inspector, and most classes only expose
 * them through read-only properties. The in-fight display can reset its gauges and show or clear
 * mission text. The stat panel scales raw upgrade points against a shared maximum. The boxer card
 * fills in name, stats, ranking, record and flag, picking the league entry differently for the
 * player and for opponents.
 */
using UnityEngine;

[System.Serializable]
public class InGameVsUI {

    public UIPanel _mainPanel;
    /// <summary>
    /// The default of 8 applies only until the inspector stores another value; this class reads it
    /// nowhere except the nameMaxLength getter.
    /// </summary>
    public int _NameMaxLength = 8;
    public UIMegaPunchButton _megaPunch;

    public SpriteText _Name1P;
    public SpriteText _Name2P;

    public SpriteText _TimeLeft;
    public SpriteText _Round;

    public UIRageGauge _Rage1P;
    public UIRageGauge _Rage2P;

    public UIProgressBar _hp1P;
    public UIProgressBar _hp2P;

    public UIProgressBar _dp1P;
    public UIProgressBar _dp2P;

    public UIProgressBar _armor1P;
    public UIProgressBar _armor2P;

    public UIProgressBar _RageGauge1P;
    public UIProgressBar _RageGauge2P;
    
    public Transform _groupOffline;

    //-- flags
    public PackedSprite _flag1P;
    public PackedSprite _flag2P;

    public SpriteText[] _mission;

    public UIButton     _pauseButton;


    
    public UIPanel      mainPanel  {  get { return _mainPanel;  } }
    public int          nameMaxLength { get { return _NameMaxLength; } }

    public UIMegaPunchButton megaPunch {
        get { return _megaPunch; }
    }

    public UIButton pauseButton {
        get { return _pauseButton; }
     }

    public Transform groupOffline {
        get { return _groupOffline; }
    }

    public SpriteText name1P {
        get { return _Name1P; }
    }

    public SpriteText name2P {
        get { return _Name2P; }
    }

    public UIRageGauge  rage1P  {
        get { return _Rage1P; }
    }
    public UIRageGauge  rage2P  {
        get { return _Rage2P; }
    }

    public UIProgressBar hp1P {
        get { return _hp1P; }
    }

    public UIProgressBar hp2P {
        get { return _hp2P; }
    }

    public UIProgressBar dp1P {
        get { return _dp1P; }
    }

    public UIProgressBar dp2P {
        get { return _dp2P; }
    }

    public UIProgressBar rageGauge1P {
        get { return _RageGauge1P; }
    }

    public UIProgressBar rageGauge2P {
        get { return _RageGauge2P; }
    }

    public SpriteText timeLeft {
        get { return _TimeLeft; }
    }

    public SpriteText round {
        get { return _Round; }
    }

    //-- get
    public PackedSprite flag1P  {   get { return _flag1P;   }   }
    public PackedSprite flag2P  {   get { return _flag2P;   }   }


    //-- public methods

    public void Reset() {

        // Returns the display to its start-of-fight look: mega punch hidden, both rage meters
        // calmed and emptied, dp and hp bars full at 1, armor bars empty at 0, and mission text
        // cleared. Each reference is null-checked, so a prefab that leaves some slots unassigned
        // still resets the rest.
        if ( null != megaPunch) {
            megaPunch.Show( false );
        }

        if ( null != rage1P ) {
            rage1P.Rage( false );
            rage1P.Value = 0f;
        }

        if ( null != rage2P ) {
            rage2P.Rage( false );
            rage2P.Value = 0f;
        }

        if ( null != dp1P ) {
            dp1P.Value = 1f;
        }

        if ( null != dp2P ) {
            dp2P.Value = 1f;
        }

        if ( null != hp1P ) {
            hp1P.Value = 1f;
        }

        if ( null != hp2P ) {
            hp2P.Value = 1f;
        }

        // Armor has no property wrapper, so the backing fields are used directly; unlike hp and
        // dp, armor starts empty.
        if ( null != _armor1P ) {
            _armor1P.Value = 0f;        
        }

        if ( null != _armor2P ) {
            _armor2P.Value = 0f;
        }

        // Passing an empty string hides every mission label as well as blanking it, because
        // SetMission ties visibility to the text length.
        SetMission("");
    }

    ///<summary>
    ///set mission text.
    ///</summary>
    public void SetMission(string str)
    {
        // An unassigned array skips the call entirely, but each element inside a present array
        // must be non-null.
        if(_mission == null)
            return;

        // str must not be null, since its Length is read. For example, "KO in 60s" shows the
        // labels and "" hides them.
        bool show = str.Length > 0;
        foreach(SpriteText s in _mission) {
            s.Text = str;
            // The text is written before visibility is set, so hidden labels still keep the latest
            // string. SetActiveRecursively switches the label's object and all its children
            // together.
            s.gameObject.SetActiveRecursively( show );
        }
    }
}

[System.Serializable]
public class FightResultUI {

    public GameObject _Win;
    public GameObject _Lose;

    public GameObject _OffenseScore;
    public GameObject _DefenseScore;

    public GameObject _BonusScore;
    public GameObject _RankingPoint;

    public GameObject _MissionComplete;
    public GameObject _MissionFail;

    public GameObject _Level;


    public UIPanel   _NextPanel;

    public UIButton  _RetryButton;


    public GameObject win{        get { return _Win;      }    }
    public GameObject lose{       get { return _Lose;     }    }

    public GameObject offenseScore{get { return _OffenseScore;  }}
    public GameObject defenseScore{get { return _DefenseScore;  }}

    public GameObject missionComplete{get { return _MissionComplete;    }}
    public GameObject missionFail{get { return _MissionFail;    }}

    public GameObject bonusScore{get { return _BonusScore; }}
    public GameObject level{      get { return _Level; }}
    public GameObject rankingPoint{get { return _RankingPoint;  }}

    public UIPanel  nextPanel{    get { return _NextPanel; }}

    public UIButton retryButton{get { return _RetryButton; }}
}

[System.Serializable]
public class FightResultNextUI {
    
    public UIPanel _QuickMatch;

    public UIPanel _WorldSeries;

    public UIPanel  quickMatch{get { return _QuickMatch; }}
    public UIPanel  worldSeries { get { return _WorldSeries; } }
}

/// <summary>
/// Unlike the other groups, these fields are public with no getters, so callers reach them
/// directly.
/// </summary>
[System.Serializable]
public class InGameDownUI {
    public UIPanel  mainPanel;
    public Transform stunOverlay1;
    public Transform stunOverlay2;
}

[System.Serializable]
public class WorldSeriesUI {
    public UIPanel  _LeagueSelectPanel;

    public UIPopupCareer    _StartPanel;
    public UIPopupCareer    _ContinuePanel;

    public UIPanel _NextMatchPanel;
    

    public UIPanel  nextMatchPanel { get { return _NextMatchPanel;  } }

    public UIPopupCareer startPanel { get { return _StartPanel;   } }
    public UIPopupCareer continuePanel { get { return _ContinuePanel; } }

    public UIPanel  leagueSelectPanel{     get { return _LeagueSelectPanel;  }  }

}


[System.Serializable]
public class RankingUI {
    public UIRankingPanel _Panel;
    public Material _DefaultMaterial;
    public Material _SelectedMaterial;

    public int _MaxLengthName;

    public Transform _MyStatsBar;
    
    public UIRankingPanel   panel   {   get { return _Panel;    }   }
    public Material defaultMaterial {  get { return _DefaultMaterial;  }  }
    public Material selectedMaterial {   get { return _SelectedMaterial;  }  }
    public int      maxLengthName   {   get { return _MaxLengthName;    }   }
    public Transform    myStatsBar      {   get { return _MyStatsBar;   }   }
}

[System.Serializable]
public class RegisterUI {

    public UIPanel  _Panel;
    public UITextField _Name;
    public UICustomFace _CustomFace;

    public UIPanel      panel   {   get { return _Panel;    }   }
    /// <summary>
    /// This property hides nothing else here; it returns the text field that holds the typed name.
    /// </summary>
    public UITextField  name     {   get { return _Name;      }   }
    
    public UICustomFace customFace  {   get { return _CustomFace;   }   }
}

[System.Serializable]
public class StatInfoUI {

    public TextMesh    _TextJab;
    public TextMesh    _TextHook;
    public TextMesh    _TextUppercut;
    public TextMesh    _TextStamina;
    public TextMesh    _TextHealth;

    public UIProgressBar    _GaugeJab;
    public UIProgressBar    _GaugeHook;
    public UIProgressBar    _GaugeUppercut;
    public UIProgressBar    _GaugeStamina;
    public UIProgressBar    _GaugeHealth;

    public TextMesh    textJab   {   get { return _TextJab; }   }
    public TextMesh    textHook    {   get { return _TextHook; } }
    public TextMesh    textUppercut  {   get { return _TextUppercut; } }
    public TextMesh    textStamina     {   get { return _TextStamina; } }
    public TextMesh    textHealth      {   get { return _TextHealth; }  }
    
    public UIProgressBar    gaugeJab    {   get { return _GaugeJab; }   }
    public UIProgressBar    gaugeHook   {   get { return _GaugeHook; }}
    public UIProgressBar    gaugeUppercut  {   get { return _GaugeUppercut; }}
    public UIProgressBar    gaugeStamina   {   get { return _GaugeStamina; }}
    public UIProgressBar    gaugeHealth {   get { return _GaugeHealth; }}

    /// <summary>
    /// Sends each of the five upgrade counts to its own label and gauge pair through
    /// SetUpgradeValues.
    /// </summary>
    public void SetUpgrades(StatUpgradeInfo upgrades) {
        SetHealth(upgrades.health);
        SetStamina(upgrades.stamina);
        SetJab(upgrades.jab);
        SetHook(upgrades.hook);
        SetUppercut(upgrades.uppercut);
    }

    public void SetHealth( int health) {
        SetUpgradeValues(textHealth, gaugeHealth, health);
    }

    public void SetStamina( int stamina ) {
        SetUpgradeValues(textStamina, gaugeStamina, stamina);
    }

    public void SetJab( int upgrade) {
        SetUpgradeValues(textJab, gaugeJab, upgrade);
    }

    public void SetHook( int upgrade) {
        SetUpgradeValues(textHook, gaugeHook, upgrade);        
    }

    public void SetUppercut( int upgrade) {
        SetUpgradeValues(textUppercut, gaugeUppercut, upgrade);
    }

    /// <summary>
    /// The label shows the raw count and the gauge shows the count as a fraction of
    /// Constants.instance._statusPointMax. Because max is a float, the division is not truncated.
    /// With a max of 20, an upgrade of 5 gives 0.25, and 30 gives 1.5, which Clamp01 caps at 1.
    /// </summary>
    protected void SetUpgradeValues( TextMesh text, UIProgressBar gauge, int upgrade ) {
        float max = Constants.instance._statusPointMax;
        // Unity's object-to-bool conversion makes this false for both unassigned and destroyed
        // components, so either slot may be left empty.
        if (text) {
            text.text = upgrade.ToString();
        }

        if (gauge) {
            gauge.Value = Mathf.Clamp01( upgrade/max );
        }
    }
} 

[System.Serializable]
public class MainStatsUI {
    public SpriteText   _name;
    public PackedSprite _flag;
    
    public SpriteText   name    {   get { return _name; }   }
    public PackedSprite flag    {   get { return _flag; }   }
}

[System.Serializable]
public class BoxerInfoUI {

    public SpriteText   _name;
    public SpriteText   _ranking;
    public SpriteText   _records;
    public PackedSprite _flag;
    public StatInfoUI   _stats;

    /// <summary>
    /// Uses the entry at index 0 of the league manager; UpdateInfo takes this path only for the
    /// player's boxer.
    /// </summary>
    protected void UpdateRankingInfo() {
        LeagueEntry entry = GameManager.leagueManager.GetEntryByIndex(0);
        UpdateRankingInfo( entry );
    }

    /// <summary>
    /// Finds the opponent's entry by the boxer's name, so a name that matches no entry makes the
    /// final overload do nothing.
    /// </summary>
    protected void UpdateRankingInfo( string enemyName ) {

        LeagueEntry enemy = GameManager.leagueManager.GetEntryByName( enemyName );
        UpdateRankingInfo( enemy );           

    }

    protected void UpdateRankingInfo(LeagueEntry entry) {
        // Without an entry, the ranking and record labels keep whatever they showed before.
        if (entry==null) return;

        if ( null != _ranking ) {
            // The ranking label shows the entry's rankingIndex formatted by
            // GameEventHandler.GetRankingString.
            _ranking.Text = GameEventHandler.GetRankingString(entry.rankingIndex);
        }

        if (null != _records) {
            // The record string is built from the entry's ko, tko and lose counts.
            _records.Text = GameEventHandler.GetRecordString(entry.ko, entry.tko, entry.lose);
        }        
    }

    /// <summary>
    /// boxer and _stats must be set, because neither is null-checked, while the name, ranking and
    /// record labels may be left empty. The name and stats are written first, then the ranking
    /// source is chosen by whether GameManager counts this boxer as the player.
    /// </summary>
    public void UpdateInfo( Athlete boxer ) {

        if (null!=_name) {
            _name.Text = boxer.name;
        }

        _stats.SetUpgrades( boxer.upgrades );

        if ( GameManager.instance.IsPlayer( boxer ) ) {
            UpdateRankingInfo();
        }
        else {
            UpdateRankingInfo(boxer.name);
        }

        // The flag sprite is chosen from the boxer's country through the shared GUIEventHandler
        // instance.
        GUIEventHandler.instance.SetFlagCountry(_flag, boxer.country );
    }
}


[System.Serializable]
public class MatchInfoUI {

    public BoxerInfoUI   boxer1P;
    public BoxerInfoUI   boxer2P;

    public PackedSprite         locked;
    
    public UIButton             delete;
    public PackedSprite         challenger;

    public GameObjAnimator1     missionSign;

    public SpriteText[]         missionName;

    public SpriteText[]         missionDesc;

    public GameObject           completeGrade;


    /// <summary>
    /// Returns the same array object as missionDesc, so writes through either name change the same
    /// labels.
    /// </summary>
    public SpriteText[]         unlockDesc { get { return missionDesc; } }
}
