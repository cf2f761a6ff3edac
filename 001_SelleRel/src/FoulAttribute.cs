/*
 * AttackStats plus the animations played on hit, damage, critical chance and power, and whether a
 * hit causes groggy.
 */
using UnityEngine;

[System.Serializable]
public class FoulAttribute : AttackStats
{
    public string _AnimOnHit = null;
    public string _AnimGetHit = null;
    public float _Damage = 0.0f;
    public float _CriticalChance = 0.0f;
    public float _CriticalPower = 0.0f;
    public bool _GroggyOnHit = false;
}
