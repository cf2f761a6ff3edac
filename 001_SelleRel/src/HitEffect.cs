/*
 * Moves to the static hitter's hit target, if one is set, before the billboard setup runs.
 */
using UnityEngine;

public class HitEffect : Billboard {
	public static Athlete hitter = null;
	protected override void Awake() {
		if(null != hitter) {
			transform.position = hitter.GetHitTargetTransform().position;
		}
		base.Awake();
	}
}
