/*
 * Serializable data for a stat effect and a skill entry. ItemEffect picks a value from its min/max
 * range and adds it to the matching stat of a StatUpgradeInfo, either freely or capped by a
 * per-stat limit and a total-points ceiling.
 */
using UnityEngine;

[System.Serializable]
public class ItemEffect
{
    public StatUpgradeInfo.Type _type;
    public int _min;
    public int _max;

    public ItemEffect()
    {

    }

    public StatUpgradeInfo.Type type { get { return this._type; } }

    public int GetValue()
    {
        // Equal bounds give a fixed value without calling the random helper.
        if (this._min == this._max)
            return this._min;
        return CommonAction.RandomValue(this._min, this._max);
    }

    public string GetString()
    {
        return GameEventHandler.GetItemEffectString(this);
    }

    public void Apply(StatUpgradeInfo upgrades)
    {
        if (upgrades == null)
            return;
        int val = upgrades.GetValue(this.type);
        upgrades.SetValue(this.type, val + this.GetValue());
    }

    /// <summary>
    /// Positive gains are trimmed first to fit the total ceiling, then to the per-stat limit;
    /// negative gains skip both caps, and the stored stat never drops below zero. Example: total
    /// 50, points 48, limit 10, val 7, gain 5 gives gain 2 and stat 9.
    /// </summary>
    public void Apply(StatUpgradeInfo upgrades, int limit, int total)
    {
        if (upgrades == null)
            return;
        int gain = this.GetValue();
        if (gain == 0)
            return;
        int totalPoint = upgrades.GetTotalPoint();
        int val = upgrades.GetValue(this.type);
        if (gain > 0)
        {
            if (totalPoint + gain > total)
            {
                gain = total - totalPoint;
                if (gain == 0)
                    return;
            }
            if (val >= limit)
                return;
            if (val + gain > limit)
                gain = limit - val;
        }
        upgrades.SetValue(this.type, Mathf.Max(0, gain + val));
    }
}

[System.Serializable]
public class SkillData
{
    public int id;
    public int level;

    public SkillData()
    {
    }
}
