using System;
using UnityEngine;

/// <summary>
/// One entry of the shop catalogue (ShopData._items): a costume part, a training or a booster. The
/// serialized fields are what the catalogue holds; ownership and wearing come from SaveData.
/// </summary>
[Serializable]
public class ShopItemInfo
{
	/// <summary>
	/// The costume types come first and double as wear slots (SaveData "WearedItem&lt;slot&gt;"),
	/// slot 0 being the skin; TRAINING, SET and TOTAL_COUNT follow and must stay last.
	/// </summary>
	public enum ItemType
	{
		SKIN,
		HEAD,
		FACE,
		HAIR,
		SHIRTS,
		PANTS,
		GLOVES,
		SHOES,
		ACC,
		TRAINING,
		SET,
		TOTAL_COUNT
	}

	public int				_itemID;
	public string			_referenceName = string.Empty;
	public ItemType			_itemType;
	/// <summary>
	/// Player level the item needs; 0 means none.
	/// </summary>
	public int				_level;
	public string			_iconFileName = string.Empty;
	public PartsInfo		_parts;
	public ItemEffect[]		_effects = new ItemEffect[0];
	/// <summary>
	/// Price before discount, in coins or, with _cash, in cash. A training's price is worked out
	/// from the trained points instead.
	/// </summary>
	public int				_coin;
	public bool				_cash;
	/// <summary>
	/// Percent taken off the price; 0 shows no discount badge.
	/// </summary>
	public float			_discountRate;
	public bool				_purchasable = true;
	public bool				_setOnly;
	public bool				_hide;

	/// <summary>
	/// Number of wear slots: every type before TRAINING.
	/// </summary>
	public static int EquipPosCount
	{
		get { return (int)ItemType.TRAINING; }
	}

	public int itemID { get { return _itemID; } }
	public string referenceName { get { return _referenceName; } }
	public virtual ItemType itemType { get { return _itemType; } }
	public int level { get { return _level; } }
	public ItemEffect[] effects { get { return _effects; } }
	public bool cash { get { return _cash; } }
	public bool purchasable { get { return _purchasable; } }
	public bool setOnly { get { return _setOnly; } }
	public bool hide { get { return _hide; } }
	public virtual float discountRate { get { return _discountRate; } }

	public virtual bool locked
	{
		get { return SaveData.GetLevel() < _level; }
	}

	public virtual bool purchased
	{
		get { return SaveData.IsItemPurchased(_itemID); }
	}

	public virtual bool wearing
	{
		get { return SaveData.IsWearedItem(_itemID); }
	}

	/// <summary>
	/// The price to pay, discount taken off and rounded. A training costs
	/// GameEventHandler.CalcTrainingPrice for the stat of its first effect at the points already
	/// trained in that stat.
	/// </summary>
	public int coin
	{
		get
		{
			int price = _coin;
			if (ItemType.TRAINING == _itemType && 0 < _effects.Length)
			{
				StatUpgradeInfo.Type stat = _effects[0].type;
				price = GameEventHandler.CalcTrainingPrice(stat, SaveData.GetUpgrade().GetValue(stat), _cash);
			}
			return Mathf.RoundToInt(price * (100f - discountRate) / 100f);
		}
	}

	/// <summary>
	/// From the string table entry Item_&lt;referenceName without spaces&gt;_DisplayName, or the
	/// reference name itself when there is none.
	/// </summary>
	public string displayName
	{
		get
		{
			StringTable.StringId id = StringTable.StringId.Null;
			if (StringTable.Parse(ref id, string.Format("Item_{0}_DisplayName", _referenceName.Replace(" ", string.Empty))))
			{
				return StringTable.instance.GetItem(id);
			}
			return _referenceName;
		}
	}

	/// <summary>
	/// Effects first, then the level requirement.
	/// </summary>
	public string desc
	{
		get { return GetItemEffectString() + GameEventHandler.GetItemRequireString(this); }
	}

	/// <summary>
	/// The price, or why there is none: not for sale, or sold only as part of a set.
	/// </summary>
	public string priceText
	{
		get
		{
			if (!_purchasable)
			{
				return StringTable.instance.GetItem(StringTable.StringId.Shop_NotAvailableItem);
			}
			if (_setOnly)
			{
				return StringTable.instance.GetItem(StringTable.StringId.Shop_SetOnly);
			}
			return GameEventHandler.GetItemCoinString(this);
		}
	}

	public string discountText
	{
		get { return GameEventHandler.GetItemDiscountString(discountRate); }
	}

	public GameObject GetIconPrefab()
	{
		return Resources.Load(_iconFileName, typeof(GameObject)) as GameObject;
	}

	public virtual string GetItemEffectString()
	{
		return GameEventHandler.GetItemEffectString(_effects);
	}

	/// <summary>
	/// Records the purchase, wears the item in its slot and pushes the stats with everything now worn
	/// to the player, the same steps SetItemInfo takes for each of its parts.
	/// </summary>
	public virtual void OnBuyItem()
	{
		FlurryHelper.OnBuyItem(referenceName, false);
		CologHelper.OnBuyItem(referenceName);
		SaveData.SetItemPurchased(itemID, true);
		if ((int)itemType < EquipPosCount)
		{
			SaveData.SetWearedItemID((int)itemType, itemID);
		}
		StatUpgradeInfo stats = SaveData.GetLevelStatus() + SaveData.GetUpgrade();
		int[] items = SaveData.GetWearingItems();
		ShopData.ApplyItemEffect(stats, items);
		GameManager.instance.player.SetStats(stats);
	}
}
