/*
 * Serialized base stats: 100 HP and 100 stamina by default, with optional stat upgrades.
 */
using UnityEngine;

[System.Serializable]
public class CommonStats
{
    public StatUpgradeInfo upgrades
    {
        get
        {
            return _Upgrades;
        }
    }

    public StatUpgradeInfo _Upgrades = null;
    public float _HP = 100.0f;
    public float _Stamina = 100.0f;
}
