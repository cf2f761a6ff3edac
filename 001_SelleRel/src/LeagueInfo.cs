/*
 * Serializable settings for one league: its id, display text, entry count and opponent range,
 * number of turns, fight money, prize money and items, cure fee, unlock boxer and follow-up
 * league. LeagueManager reads these when it starts a league and when it pays rewards.
 */
using System;
using UnityEngine;

[Serializable]
public class LeagueInfo
{
    public string               _Name;
    public string               _DisplayNameHelper;
    public StringTable.StringId _DisplayNameID;
    protected string            _DisplayName;
    public LeagueEntryPool      _EntryPool;
    public int                  _PrizeMoney;
    public int[]                _PrizeItems;
    public string               _BoxerForUnlock;
    public string               _NextLeague;
    public int                  _NumTurn    = 1;
    public int                  _NumEntries = 8;
    public int                  _FightMoney = 1000;
    public int                  _CureFee    = 50;

    public string name
    {
        get
        {
            return _Name;
        }
    }

    /// <summary>
    /// The id and the name are the same _Name string.
    /// </summary>
    public string id
    {
        get
        {
            return _Name;
        }
    }

    /// <summary>
    /// Looks the text up from StringTable by _DisplayNameID and keeps it once found, so later
    /// changes to the ID are not picked up.
    /// </summary>
    public string displayName
    {
        get
        {
            if( _DisplayName == null )
            {
                _DisplayName = StringTable.instance.GetItem(_DisplayNameID);
            }
            return _DisplayName;
        }
    }

    public string boxerForUnlock
    {
        get
        {
            return _BoxerForUnlock;
        }
    }

    public int cureFee
    {
        get
        {
            return _CureFee;
        }
    }

    public LeagueEntryPool pool
    {
        get
        {
            return _EntryPool;
        }
    }

    public int numTurn
    {
        get
        {
            return _NumTurn;
        }
    }

    public int numEntries
    {
        get
        {
            return _NumEntries;
        }
    }

    public int fightMoney
    {
        get
        {
            return _FightMoney;
        }
    }

    public int prizeMoney
    {
        get
        {
            return _PrizeMoney;
        }
    }

    public int[] prizeItems
    {
        get
        {
            return _PrizeItems;
        }
    }

    public string nextLeague
    {
        get
        {
            return _NextLeague;
        }
    }

    /// <summary>
    /// Converts the helper text into _DisplayNameID and empties the helper when StringTable.Parse
    /// reports success.
    /// </summary>
    public void UpdateStringID()
    {
        if( StringTable.Parse(ref _DisplayNameID, _DisplayNameHelper) )
        {
            _DisplayNameHelper = string.Empty;
        }
    }
}
