/*
 * Inspector data: effect prefabs chosen for player or enemy, and tuning values for regen and blow
 * motion, with defaults.
 */
using UnityEngine;

[System.Serializable]
public class MegaPunchStartEffect
{
	public GameObject _ForPlayer;
	public GameObject _ForEnemy;

	public GameObject forPlayer	{ get { return _ForPlayer; } }
	public GameObject forEnemy	{ get { return _ForEnemy; } }
}

[System.Serializable]
public class RegenParameter
{
	public float RotMin				= 90.0f;
	public float RotMax				= 140.0f;
	public float RegenTime			= 0.5f;
	public float GaugeUpdateDelayTime = 0.5f;

	public float BlowSpeed			= 1.0f;
	public int BlowTweenType		= 4;
}
