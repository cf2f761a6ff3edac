/*
 * Shop bundle built from other shop items by ID. Init resolves the members once through ShopData,
 * takes the highest member level and precomputes the combined effect text. wearing and purchased
 * are true only when every member is; duplicated is true when any member is already bought.
 * OnBuyItem marks all members as bought and worn, then recomputes the player's stats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SetItemInfo : ShopItemInfo
{
	public int[]	_SetItems;
	public float	_DiscoutRate;

	protected bool m_started = false;
	protected ShopItemInfo[] _SetItemInfo;
	protected string _ItemEffectString;

	// override
	public override ShopItemInfo.ItemType itemType
	{
		get
		{
			return ItemType.SET;
		}
	}
	public override float discountRate
	{
		get
		{
			return _DiscoutRate;
		}
	}
	public override bool locked
	{
		get
		{
			return base.locked;
		}
	}
	public override bool wearing
	{
		get
		{
			// Init must run first, or _SetItemInfo is null. An empty set reads as worn and
			// purchased but not duplicated.
			foreach (ShopItemInfo info in _SetItemInfo)
			{
				if(info.wearing == false)
				{
					return false;
				}
			}
			return true;
		}
	}
	public override bool purchased
	{
		get
		{
			foreach (ShopItemInfo info in _SetItemInfo)
			{
				if(info.purchased == false)
				{
					return false;
				}
			}
			return true;
		}
	}
	public bool duplicated
	{
		get
		{
			foreach (ShopItemInfo info in _SetItemInfo)
			{
				if(info.purchased == true)
				{
					return true;
				}
			}
			return false;
		}
	}
	public ShopItemInfo[] setItems
	{
		get
		{
			return _SetItemInfo;
		}
	}

	public void Init()
	{
		// Repeated calls do nothing, so the member list and effect text are built only once.
		if(m_started)
		{
			return;
		}
		_itemType = ItemType.SET;
		int count = _SetItems.Length;
		_SetItemInfo = new ShopItemInfo[count];
		for(int i = 0; i < count; i++ )
		{
			ShopItemInfo info = ShopData.instance.GetItemInfo(_SetItems[i]);
			// Unknown IDs leave a null slot, dropped after the loop.
			if(info == null)
			{
				continue;
			}
			_SetItemInfo[i] = info;
			// Example: members at levels 2, 5 and 3 give level 5, unless _level already starts
			// higher.
			_level = Mathf.Max(_level, _SetItemInfo[i].level);
		}
		// Compacts the array, so setItems holds only the items that were found.
		_SetItemInfo = Array.FindAll(_SetItemInfo, part => null != part);
		InitItemEffectString();
		m_started = true;
	}
	private void InitItemEffectString()
	{
		int typeCount = (int)StatUpgradeInfo.Type.TOTAL_COUNT;
		// One slot for each stat type, summing min and max across members. For example, two JAB
		// effects of +1..3 and +2..4 combine to +3..7.
		ItemEffect[] total = new ItemEffect[typeCount];

		List<ItemEffect> list = new List<ItemEffect>();
		foreach (ShopItemInfo info in setItems)
		{
			foreach (ItemEffect effect in info.effects)
			{
				int index = (int)effect.type;
				if(total[index] == null)
				{
					total[index] = new ItemEffect();
					total[index]._type = effect.type;
				}

				total[index]._min += effect._min;
				total[index]._max += effect._max;
			}
		}

		// Only these five types are shown, in this order. Any other summed type is left out of the
		// text.
		StatUpgradeInfo.Type[] listingOrder = {
			StatUpgradeInfo.Type.JAB, StatUpgradeInfo.Type.HOOK, StatUpgradeInfo.Type.UPPERCUT, StatUpgradeInfo.Type.MENTAL, StatUpgradeInfo.Type.HEALTH
		};

		for (int i = 0; i < listingOrder.Length; i++)
		{
			int index = (int)listingOrder[i];
			if(total[index] != null)
			{
				list.Add(total[index]);
			}
		}

		_ItemEffectString = GameEventHandler.GetItemEffectString(list.ToArray());
	}

	public override string GetItemEffectString()
	{
		return _ItemEffectString;
	}

	public override void OnBuyItem()
	{
		FlurryHelper.OnBuyItem(referenceName, true);
		CologHelper.OnBuyItem(referenceName);
		foreach (ShopItemInfo info in setItems)
		{
			SaveData.SetItemPurchased(info.itemID, true);
			SaveData.SetWearedItemID((int)info.itemType, info.itemID);
		}
		// Stats are rebuilt from level status plus upgrades, then the effects of every worn item
		// are applied, so the new set's bonuses take hold at once.
		StatUpgradeInfo stats = SaveData.GetLevelStatus() + SaveData.GetUpgrade();
		int[] items = SaveData.GetWearingItems();
		ShopData.ApplyItemEffect(stats, items);
		GameManager.instance.player.SetStats(stats);
	}
}
