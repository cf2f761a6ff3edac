/*
 * Wraps one AnimationCurve so Unity serializes it as data.
 */
using UnityEngine;

[System.Serializable]
public class RecoveryProbabilityCurve
{
	public AnimationCurve _curve;
}
