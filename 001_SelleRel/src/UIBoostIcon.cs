/*
 * Plays frame 0 when at least one booster of its type is saved and frame 1 when none is, checked
 * on every enable.
 */
using UnityEngine;

public class UIBoostIcon : PackedSprite
{
	public eBoosterType _BoostType;

	public eBoosterType boostType
	{
		get
		{
			return _BoostType;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		Refresh();
	}

	public void Refresh()
	{
		int boostCount = SaveData.GetBoostCount(boostType);
		int anim = ((boostCount <= 0) ? 1 : 0);
		PlayAnim(anim);
	}
}
