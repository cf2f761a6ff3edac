/*
 * Pairs a boxer's stored attribute data with per-player state and orders boxer lists. A BoxerData
 * is either built from an EnemyAttribute or is custom, marked by a non-empty real name. Custom
 * boxers take their name from it, are never hidden and keep win and loss counts only in memory,
 * while others persist them through SaveData under their name. Items and upgrades prefer values
 * set on the object and fall back to the attribute's. BoxerDataComparer sorts non-custom boxers
 * first by ranking point, then custom ones by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoxerDataComparer : IComparer<BoxerData>
{
    public int Compare(BoxerData a, BoxerData b)
    {
        // Check custom first

        if (a.custom == true && b.custom == false)
        {
            return 1;
        }
        else if (a.custom == false && b.custom == true)
        {
            return -1;
        }
        else if (a.custom == true && b.custom == true)
        {
            CaseInsensitiveComparer comparer = new CaseInsensitiveComparer();
            return comparer.Compare(a.name, b.name);
        }

        // Ascending: a boxer with 10 points sorts ahead of one with 20; equal points compare as 0.
        if (a.rankingPoint > b.rankingPoint)
        {
            return 1;
        }
        else if (a.rankingPoint < b.rankingPoint)
        {
            return -1;
        }
        return 0;
    }
}

public class BoxerData
{
    public BoxerData(EnemyAttribute attr)
    {
        _attribute = attr;
    }

    public BoxerData(string realname)
    {
        _realName = realname;
    }

    public string realName
    {
        get
        {
            return _realName;
        }
    }
    
    public string name
    {
        get
        {
            // An attribute-built boxer keeps the empty default real name, so it falls back to the
            // attribute's name.
            return (realName.Length > 0) ? realName : attribute.name;
        }
    }

    public string faceFileName
    {
        get
        {
            return _faceFileName;
        }
    }

    public EnemyAttribute attribute
    {
        get
        {
            return _attribute;
        }
    }

    public BoxerUnlockCondition unlockCondition
    {
        get
        {
            if (_attribute == null)
            {
                return null;
            }
            return _attribute.unlockCondition;
        }
    }

    public int rankingPoint
    {
        get
        {
            if (attribute == null)
            {
                return 0;
            }
            return attribute.rankingPoint;
        }
    }

    public bool custom
    {
        get
        {
            return (realName.Length > 0) ? true : false;
        }
    }

    public bool hide
    {
        get
        {
            // For non-custom boxers this reads the attribute, which must be present.
            return custom == true ? false : attribute.hide;
        }
    }

    public bool deleted
    {
        get
        {
            return _deleted;
        }
        set
        {
            _deleted = value;
        }
    }

    public bool unlocked
    {
        get
        {
            return _Unlocked;
        }
        set
        {
            _Unlocked = value;
        }
    }

    public int win
    {
        get
        {
            return _win;
        }
        set
        {
            _win = value;
            // Each setter writes both counts, so setting win then lose saves twice; custom boxers
            // skip saving.
            if (false == custom)
            {
                SaveData.SetMatchRecord(name, _win, _lose);
            }
        }
    }

    public int lose
    {
        get
        {
            return _lose;
        }
        set
        {
            _lose = value;
            if (false == custom)
            {
                SaveData.SetMatchRecord(name, _win, _lose);
            }        
        }
    }

    public int skin
    {
        get
        {
            int index = 0;
            // The skin is the first item id, or -1 when there are no items.
            if (items != null && index < items.Length)
            {
                return items[index];
            }
            return -1;
        }
    }

    public int[] items
    {
        get
        {
            // first, must check _items
            if (_items != null)
            {
                return _items;
            }

            if (attribute != null)
            {
                return attribute.items;
            }
            return null;
        }
    }

    public StatUpgradeInfo upgrades
    {
        get
        {
            // Upgrades set through SetUpgrades take priority; otherwise the attribute's
            // common-stat upgrades are returned, and null when neither exists.
            if (_upgrades == null && attribute != null)
            {
                return attribute.commonStats.upgrades;
            }
            return _upgrades;
        }
    }

    public AttackAIStats aiStats
    {
        get
        {
            return (attribute != null) ? attribute._AI : null;
        }
    }

    public CommonStats commonStats
    {
        get
        {
            return (attribute != null) ? attribute._Common : null;
        }
    }

    public void SetAttribute(EnemyAttribute attr)
    {
        _attribute = attr;
    }

    public void SetUpgrades(StatUpgradeInfo up)
    {
        _upgrades = up;
    }

    public void SetFaceFileName(string filename)
    {
        _faceFileName = filename;
    }

    public void SetItems(int[] itms)
    {
        _items = itms;
    }

    public void Load()
    {
        if (custom)
        {
            return;
        }
        // Fills _win and _lose directly, bypassing the setters so loading doesn't write the record
        // back.
        SaveData.GetMatchRecord(name, out _win, out _lose);
    }

    protected EnemyAttribute    _attribute;
    protected StatUpgradeInfo   _upgrades;
    protected int[]             _items;
    protected bool              _deleted = false;
    protected int               _win = 0;
    protected int               _lose = 0;
    protected string            _realName = string.Empty;
    protected string            _faceFileName = string.Empty;
    protected bool              _Unlocked = true;
}
