using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop catalogue (items, set items and boosters, filled in the inspector) and the fitting room:
/// a customer's outfit is tried on in currentWearings, indexed by wear slot, until SaveData holds
/// what was bought. Items that a level has unlocked stay "new" until their shop tab is left.
/// </summary>
public class ShopData : MonoBehaviour
{
	[Serializable]
	public class BoostItems
	{
		public eBoosterType		_type;
		public ShopItemInfo[]	_items;
	}

	public ShopItemInfo[]	_items;
	public SetItemInfo[]	_setItems;
	public BoostItems[]		_boosts;
	/// <summary>
	/// A registered boxer's outfit by wear slot; slot 0, the skin, is replaced by the chosen one.
	/// </summary>
	public int[]			_customBoxerItems;
	/// <summary>
	/// The part that carries a custom boxer's photo; DressUp puts the face file on it as texture.
	/// </summary>
	public PartsInfo		_customFace;
	/// <summary>
	/// Material a locked boxer is drawn with.
	/// </summary>
	public Material			_lockedMaterial;
	/// <summary>
	/// Punches the customer throws when gloves are tried on.
	/// </summary>
	public Athlete.NewActionID[]	_glovesTryOn = new Athlete.NewActionID[0];

	protected static ShopData _instance = null;
	public static ShopData instance
	{
		get { return _instance; }
	}

	protected Dictionary<int, ShopItemInfo> _itemTable = new Dictionary<int, ShopItemInfo>();
	protected Athlete	_customer;
	protected int[]		_currentWearings;

	public int[] currentWearings
	{
		get { return _currentWearings; }
	}

	public int numNewItems
	{
		get { return SaveData.GetNewItems().Length + SaveData.GetNewSetItems().Length; }
	}

	void Awake()
	{
		_instance = this;
		foreach (ShopItemInfo item in _items)
		{
			_itemTable[item.itemID] = item;
		}
	}

	/// <summary>
	/// Sets are resolved here rather than in Awake, because their texts need the string table.
	/// </summary>
	void Start()
	{
		foreach (SetItemInfo set in _setItems)
		{
			set.Init();
		}
		UpdatePrice();
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	/// <summary>
	/// Null for an ID that is not in the catalogue (set items have IDs of their own).
	/// </summary>
	public ShopItemInfo GetItemInfo(int itemID)
	{
		ShopItemInfo info = null;
		_itemTable.TryGetValue(itemID, out info);
		return info;
	}

	public ShopItemInfo GetItemInfo(eBoosterType boosterType, int itemID)
	{
		foreach (BoostItems boost in _boosts)
		{
			if (boost._type != boosterType)
			{
				continue;
			}
			foreach (ShopItemInfo item in boost._items)
			{
				if (item.itemID == itemID)
				{
					return item;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The first set that has itemID among its parts, or null.
	/// </summary>
	public SetItemInfo GetSetItemInfo(int itemID)
	{
		foreach (SetItemInfo set in _setItems)
		{
			if (Array.IndexOf(set._SetItems, itemID) >= 0)
			{
				return set;
			}
		}
		return null;
	}

	public ArrayList GetItemsByType(ShopItemInfo.ItemType type)
	{
		ArrayList list = new ArrayList();
		if (ShopItemInfo.ItemType.SET == type)
		{
			list.AddRange(_setItems);
			return list;
		}
		foreach (ShopItemInfo item in _items)
		{
			if (item.itemType == type)
			{
				list.Add(item);
			}
		}
		return list;
	}

	/// <summary>
	/// Visible items and sets that need exactly this level.
	/// </summary>
	public List<ShopItemInfo> GetUnlockedItems(int level)
	{
		List<ShopItemInfo> list = new List<ShopItemInfo>();
		foreach (ShopItemInfo item in _items)
		{
			if (item.level == level && !item.hide)
			{
				list.Add(item);
			}
		}
		foreach (SetItemInfo set in _setItems)
		{
			if (set.level == level && !set.hide)
			{
				list.Add(set);
			}
		}
		return list;
	}

	/// <summary>
	/// Called once per level reached: the items this level unlocks are marked new, and the answer
	/// says whether there were any.
	/// </summary>
	public bool IsItemUnlocked(int level)
	{
		List<ShopItemInfo> unlocked = GetUnlockedItems(level);
		List<int> items = new List<int>(SaveData.GetNewItems());
		List<int> sets = new List<int>(SaveData.GetNewSetItems());
		foreach (ShopItemInfo info in unlocked)
		{
			List<int> marks = (info is SetItemInfo) ? sets : items;
			if (!marks.Contains(info.itemID))
			{
				marks.Add(info.itemID);
			}
		}
		SaveData.SetNewItems(items.ToArray());
		SaveData.SetNewSetItems(sets.ToArray());
		return 0 < unlocked.Count;
	}

	public bool IsNewItem(ShopItemInfo item)
	{
		int[] marks = (item is SetItemInfo) ? SaveData.GetNewSetItems() : SaveData.GetNewItems();
		return Array.IndexOf(marks, item.itemID) >= 0;
	}

	public bool HasNewItem(ShopItemInfo.ItemType type)
	{
		if (ShopItemInfo.ItemType.SET == type)
		{
			return 0 < SaveData.GetNewSetItems().Length;
		}
		foreach (int id in SaveData.GetNewItems())
		{
			ShopItemInfo info = GetItemInfo(id);
			if (null != info && info.itemType == type)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The tab of this type has been seen: its items are no longer new.
	/// </summary>
	public void OnCheckItems(ShopItemInfo.ItemType type)
	{
		if (ShopItemInfo.ItemType.SET == type)
		{
			SaveData.SetNewSetItems(null);
			return;
		}
		List<int> items = new List<int>();
		foreach (int id in SaveData.GetNewItems())
		{
			ShopItemInfo info = GetItemInfo(id);
			if (null != info && info.itemType != type)
			{
				items.Add(id);
			}
		}
		SaveData.SetNewItems(items.ToArray());
	}

	/// <summary>
	/// A set is priced as the sum of its parts' prices; its own discount then comes off that.
	/// </summary>
	public void UpdatePrice()
	{
		foreach (SetItemInfo set in _setItems)
		{
			int price = 0;
			foreach (ShopItemInfo part in set.setItems)
			{
				if (null != part)
				{
					price += part.coin;
				}
			}
			set._coin = price;
		}
	}

	/// <summary>
	/// A copy (copy true) or the table itself of the outfit registered boxers get.
	/// </summary>
	public int[] GetCustomBoxerItems(bool copy)
	{
		return copy ? (int[])_customBoxerItems.Clone() : _customBoxerItems;
	}

	/// <summary>
	/// The player starts from what SaveData says is worn, anyone else from the registered boxers'
	/// outfit.
	/// </summary>
	public void SetCustomer(Athlete athlete)
	{
		_customer = athlete;
		_currentWearings = GameManager.instance.IsPlayer(athlete) ? SaveData.GetWearingItems() : GetCustomBoxerItems(true);
	}

	/// <summary>
	/// Puts the item, or every part of a set, into its slot of currentWearings and dresses the
	/// customer in it; trying on gloves also has the customer throw the _glovesTryOn punches.
	/// </summary>
	public void TryOn(ShopItemInfo item)
	{
		SetItemInfo set = item as SetItemInfo;
		if (null != set)
		{
			foreach (ShopItemInfo part in set.setItems)
			{
				Wear(part);
			}
		}
		else
		{
			Wear(item);
		}
		DressUp(_customer, _currentWearings);

		if (ShopItemInfo.ItemType.GLOVES == item.itemType && 0 < _glovesTryOn.Length)
		{
			_customer.ResetReservedActions();
			_customer.maxActionCount = _glovesTryOn.Length;
			foreach (Athlete.NewActionID action in _glovesTryOn)
			{
				_customer.ReserveAction(action);
			}
			_customer.DoNextAction();
		}
	}

	protected void Wear(ShopItemInfo item)
	{
		if (null != item && (int)item.itemType < ShopItemInfo.EquipPosCount)
		{
			_currentWearings[(int)item.itemType] = item.itemID;
		}
	}

	/// <summary>
	/// preview: level, training and the worn items; click: the same with the items tried on (for a
	/// training, nothing is tried on, so both match).
	/// </summary>
	public void GetItemEffect(ShopItemInfo.ItemType type, ref StatUpgradeInfo preview, ref StatUpgradeInfo click)
	{
		StatUpgradeInfo stats = SaveData.GetLevelStatus() + SaveData.GetUpgrade();
		preview = stats.Clone();
		ApplyItemEffect(preview, SaveData.GetWearingItems());
		click = stats.Clone();
		ApplyItemEffect(click, ShopItemInfo.ItemType.TRAINING == type ? SaveData.GetWearingItems() : _currentWearings);
	}

	/// <summary>
	/// Adds the effects of every known item in items to upgrades.
	/// </summary>
	public static void ApplyItemEffect(StatUpgradeInfo upgrades, int[] items)
	{
		if (null == _instance || null == items)
		{
			return;
		}
		foreach (int id in items)
		{
			ShopItemInfo info = _instance.GetItemInfo(id);
			if (null == info)
			{
				continue;
			}
			foreach (ItemEffect effect in info.effects)
			{
				effect.Apply(upgrades);
			}
		}
	}

	public void DressUp(Athlete athlete, int[] items)
	{
		DressUp(athlete, items, string.Empty, false);
	}

	public void DressUp(Athlete athlete, int[] items, string face)
	{
		DressUp(athlete, items, face, false);
	}

	/// <summary>
	/// Rebuilds the athlete's model from the items' parts, with the face photo file if there is
	/// one; a locked boxer is drawn with _lockedMaterial.
	/// </summary>
	public void DressUp(Athlete athlete, int[] items, string face, bool locked)
	{
		athlete.multiparts.Refresh(locked ? _lockedMaterial : null, ToElements(items, face));
		athlete.OnDressUp();
	}

	public void DressUp(GameObject obj, int[] items)
	{
		obj.GetComponent<Multiparts>().Refresh(null, ToElements(items, string.Empty));
	}

	protected MultipartsElement[] ToElements(int[] items, string face)
	{
		List<MultipartsElement> elements = new List<MultipartsElement>();
		if (null != items)
		{
			foreach (int id in items)
			{
				ShopItemInfo info = GetItemInfo(id);
				if (null != info)
				{
					elements.Add(info._parts.ToElement());
				}
			}
		}

		// A boxer without a photo has no file at the path.
		if (!string.IsNullOrEmpty(face) && System.IO.File.Exists(face))
		{
			MultipartsElement element = _customFace.ToElement();
			if (null != element)
			{
				element.SetTextureFileName(face);
				elements.Add(element);
			}
		}
		return elements.ToArray();
	}
}
