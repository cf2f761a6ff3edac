/*
 * List entry for a shop item. A tap tries the item on and makes this the selected shop item. The
 * entry also decorates itself with a state icon, a "new" marker and a discount badge.
 * RefreshItemIcon derives an IconState from the item info, and UpdateIcon creates the matching
 * prefabs as children, replacing the state icon and marker only when the chosen prefab changes.
 * RemoveIcon destroys those two and clears the cached prefabs, so the next UpdateIcon rebuilds
 * them.
 */
using UnityEngine;

public class UIShopItem : UIListItem
{
	public enum IconState
	{
		INVALID		= 0,

		POSSESSING	= 1,
		WEARING		= 2,
		UNPURCHASED	= 3,
		LOCKED		= 4,

		TOTAL_COUNT,
	}

	protected GameObject _gameObj;
	/// <summary>
	/// UpdateIcon casts this to int to index Constants.instance.shopItemIcon.
	/// </summary>
	protected UIShopItem.IconState _state = IconState.INVALID;

	// GameObject _icon are alone each objects.
	// GameObject _cover are alone each obejcts.
	// they're included in item assets
	// So if item is replaced, the old items should be freed.
	protected GameObject _icon = null;
	protected GameObject _cover = null;
	protected GameObject _discount = null;

	// to assign icon
	// if it is changed
	protected GameObject _iconState = null;
	protected GameObject _iconNew = null;


	public virtual int itemID {
		get {
			ShopItemInfo info = data as ShopItemInfo;
			if (null != info) {
				return info.itemID;
			}
			return -1;
		}
	}

	public ShopItemInfo itemInfo {
		// Uses a direct cast, whereas itemID uses as and returns -1 for data of another type.
		get {  return null != data ? (ShopItemInfo)data : null;  }
	}

	protected override void Awake()
	{
		base.Awake ();
		this._gameObj = gameObject;
	}

	public override void OnInput(POINTER_INFO ptr)
	{
		if (!this.controlIsEnabled) {
			return;
		}

		base.OnInput(ptr);

		// Only taps go on, and tapping the already selected item does nothing more.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) {
			return;
		}

		if (null != GUIEventHandler.instance && this == GUIEventHandler.instance.selectedShopItem) {
			return;
		}

		ShopItemInfo item = itemInfo;
		if (itemInfo == null) {
			return;
		}

		// Training items and TOTAL_COUNT become selected without being tried on.
		switch (item.itemType) {
		case ShopItemInfo.ItemType.TRAINING:
		case ShopItemInfo.ItemType.TOTAL_COUNT:
			break;
		default:
			ShopData.instance.TryOn(item);
			break;
		}

		GUIEventHandler.instance.selectedShopItem = this;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
	}

	public virtual void RefreshItemIcon()
	{
		// set icon
		// refresh icon
		if (itemInfo.locked) {
			_state = UIShopItem.IconState.LOCKED;
		}
		else if (itemInfo.wearing) {
			_state = UIShopItem.IconState.WEARING;
		}
		else if (! itemInfo.purchased) {
			// not purchased items
			_state = UIShopItem.IconState.UNPURCHASED;
		}
		else {
			_state = UIShopItem.IconState.POSSESSING;
		}

		UpdateIcon();
	}

	public void UpdateIcon()
	{
		GameObject icon = Constants.instance.shopItemIcon[(int)_state];
		GameObject iconNew = null;
		// The marker appears only for items not yet purchased that ShopData flags as new.
		if (! SaveData.IsItemPurchased(itemID) && ShopData.instance.IsNewItem(itemInfo)) {
			iconNew = Constants.instance.shopItemIcon._new;
		}

		if (this._iconState != icon) {
			CommonAction.SafeDestroy(_icon);
			if (null != icon) {
				// remove old 
				this._icon = CommonAction.CreateGameObjectAndAttach(icon, _gameObj);
			}
			// update asset
			this._iconState = icon;
		}

		if (this._iconNew != iconNew) {
			CommonAction.SafeDestroy(_cover);
			if (null != iconNew) {// icon
				this._cover = CommonAction.CreateGameObjectAndAttach(iconNew, _gameObj);
			}
			// update asset
			this._iconNew = iconNew;
		}

		// A zero rate removes the badge. Otherwise the badge is destroyed and recreated on every
		// call, and each SpriteText in it gets the discount text.
		if (0f == this.itemInfo.discountRate) {
			CommonAction.SafeDestroy(_discount);
		}
		else if (null != Constants.instance.shopItemIcon.discount) {
			CommonAction.SafeDestroy(_discount);
			this._discount = CommonAction.CreateGameObjectAndAttach(Constants.instance.shopItemIcon.discount, _gameObj);
			if (null != _discount) {
				string rate = itemInfo.discountText;
				foreach (SpriteText text in this._discount.GetComponentsInChildren<SpriteText>()) {
					text.Text = rate;
				}
			}
		}
	}

	public void RemoveIcon()
	{
		CommonAction.SafeDestroy(_icon);
		_icon = null;
		_iconState = null;
		CommonAction.SafeDestroy(_cover);
		_cover = null;
		_iconNew = null;

		// With INVALID and null prefabs cached, the next UpdateIcon creates fresh icons.
		_state = IconState.INVALID;
	}
}
