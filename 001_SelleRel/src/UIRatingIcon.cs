/*
 * Destroys itself at play start unless the vendor is one of the three listed; it stays in place
 * when not playing.
 */
using UnityEngine;

public class UIRatingIcon : PackedSprite
{
	protected override void Start()
	{
		base.Start();
		if (!Application.isPlaying || "SKT" == Constants.vendor || "KT" == Constants.vendor || "LGU" == Constants.vendor)
		{
			return;
		}
		CommonAction.SafeDestroy(gameObject);
	}
}
