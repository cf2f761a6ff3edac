/*
 * Serialized profile of one opponent: name, ranking point, country, hidden flag, item ids, common
 * and AI stats, skills and unlock condition. The lowercase properties return the fields unchanged,
 * and BoxerData reads most of them from here.
 */
using UnityEngine;

[System.Serializable]
public class EnemyAttribute
{
    public string name
    {
        get
        {
            return _Name;
        }
    }

    public int rankingPoint
    {
        get
        {
            return _RankingPoint;
        }
    }

    public bool hide
    {
        get
        {
            return _Hide;
        }
    }

    public string country
    {
        get
        {
            return _Country;
        }
    }

    public int[] items
    {
        get
        {
            return _Items;
        }
    }

    public CommonStats commonStats
    {
        get
        {
            return _Common;
        }
    }

    public AttackAIStats aiStats
    {
        get
        {
            return _AI;
        }
    }

    public SkillData[] skills
    {
        get
        {
            return _Skills;
        }
    }

    public BoxerUnlockCondition unlockCondition
    {
        get
        {
            return _UnlockCondition;
        }
    }

    public string _Name = null;
    public int _RankingPoint = 0;
    public string _Country = null;
    public bool _Hide = false;
    /// <summary>
    /// BoxerData.skin takes the first id here when no items are set on the boxer, or -1 if there
    /// are none.
    /// </summary>
    public int[] _Items = null;
    public CommonStats _Common;
    public AttackAIStats _AI;
    public BoxerUnlockCondition _UnlockCondition = null;
    public SkillData[] _Skills = null;
}
