/*
 * Serializable pair of integers, _exp and _cash, set as inspector data.
 */
using UnityEngine;

[System.Serializable]
public class LevelInfo
{
	public int _exp;
	public int _cash;
}
