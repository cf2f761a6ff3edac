using UnityEngine;
using System.Collections;

/// <summary>
/// Shop screen for one item type: builds the scroll list once per type, wires child buttons to
/// itself and keeps the buy button, status and description in step with the selection.
/// </summary>
public class UIShopItemPanel : UIPanel
{
	public ShopItemInfo.ItemType	_ItemType;
	public UIScrollList				_ListItems;
	public GameObject				_prefab;
	public GameObject				_SetItemEffect;
	public bool						_ShowItemIcon = true;
	
	protected GameObject			_effect;
	protected bool					_created;
	protected UIStatusUpdater				_status;
	protected UIShopItemDescUpdater			_desc;
	protected UITextUpdater[]		_texts;
	protected ShopItemInfo			_selectedItem;
	protected UIButton				_btnBuy;
	
	protected bool	_lateUpdate;
	
	/// <summary>
	/// Children are collected here, so updaters or buttons added later are not picked up.
	/// </summary>
	protected virtual void Awake()
	{
		_status = GetComponentInChildren<UIStatusUpdater>();
		if( null != _status )
		{
			// Refresh drives the status updater itself, so its own refresh on enable is turned
			// off.
			_status.refreshOnEnable = false;	
		}
		
		_texts = GetComponentsInChildren<UITextUpdater>();
		_desc = GetComponentInChildren<UIShopItemDescUpdater>();
		
		if( null != _ListItems )
		{
			_ListItems.scriptWithMethodToInvoke	= this;
			_ListItems.methodToInvokeOnSelect	= "OnSelectShopItem";
		}
		
		UIButton[] buttons = GetComponentsInChildren<UIButton>();
		foreach( UIButton btn in buttons )
		{
			// Only buttons that already name a method are redirected to this panel; the others
			// keep their own target.
			if( !string.IsNullOrEmpty(btn.methodToInvoke) )
			{
				btn.scriptWithMethodToInvoke = this;	
			}
			
			//if there is any button to buy, just save it
			if( null == _btnBuy && btn.name.Contains("Buy") )
			{
				_btnBuy = btn;
			}
		}
	}
	
	public void Show(ShopItemInfo.ItemType type, GameObject prefab)
	{
		//if it's different, make it up-to-date
		if( type != _ItemType )
		{
			DeleteItems();
		
			_ItemType = type;
			_prefab = prefab;
		
			CreateItems();	
		}
		
		UIPanelManager.instance.BringIn(this);
	}
	
	protected virtual void OnEnable()
	{
		// Skips the enable that happens before the panel has started, when the list and children
		// may not be ready.
		if( !m_started )
		{
			return;
		}
		
		//if items has been already created, don't create them
		//when there is no item in the panel, create the item list!
		if( !_created )
		{
			CreateItems();
		}
		
		if( null != _prefab && null == _effect )
		{
			_effect = CommonAction.CreateGameObject(_prefab);
		}
		
		//reset the scroll list
		_ListItems.ScrollListTo(0);
		//don't select any item
		_ListItems.SetSelectedItem(-1);
		//close up
		GUIEventHandler.instance.selectedShopItem = null;
		
		Refresh();
		// The buy button is updated in LateUpdate, one frame later, after the list has applied the
		// cleared selection.
		_lateUpdate = true;
	}
	
	protected virtual void LateUpdate()
	{
		if( _lateUpdate )
		{
			UpdateBuyBtn();
			
			_lateUpdate = false;
		}
	}
	
	protected virtual void OnDisable()
	{
		if( !m_started )
		{
			return;
		}
		
		// Leaving the gloves shop puts the player back to a single idle action, undoing any try-on
		// moves.
		switch( _ItemType )
		{
		case ShopItemInfo.ItemType.GLOVES:
			GameManager.instance.player.ResetReservedActions();
			GameManager.instance.player.maxActionCount = 1;
			GameManager.instance.player.Relax(true);
			break;
		default:
			break;
		}
		
		RemoveItemIcons();
		
		CommonAction.SafeDestroy(_effect);
		
		_selectedItem = null;
	}
	
	public virtual void Refresh()
	{
		if( null != _status )
		{
			StatUpgradeInfo curLevel = SaveData.GetLevelStatus();
			StatUpgradeInfo upgrade	 = SaveData.GetUpgrade();
			// upgrade becomes level plus bought upgrades; preview is a copy of that with the worn
			// items applied on top, so the three bars can differ.
			upgrade.Add(curLevel);
			
			StatUpgradeInfo preview = upgrade.Clone();
			int[] currentWearings = null;
			// Training previews what is saved as worn; other types preview the items tried on in
			// the shop.
			switch( _ItemType )
			{
			case ShopItemInfo.ItemType.TRAINING:
				currentWearings = SaveData.GetWearingItems();
				break;
			default:
				currentWearings = ShopData.instance.currentWearings;
				break;
			}
			if( null != currentWearings )
			{
				ShopData.ApplyItemEffect(preview, currentWearings);
			}
			//level preview upgraded
			_status.Reset();
			_status.Refresh(curLevel, upgrade, preview);
		}
		
		UIShopItem item = (UIShopItem)_ListItems.SelectedItem;
		// With nothing selected the description is refreshed with null, which clears it.
		UpdateItemProperty(null!=item ? item.itemInfo : null);
		
		if( _ShowItemIcon )
		{
			RefreshItemIcons();	
		}
	}
	
	protected virtual void CreateItems()
	{
		// Guard so a second call does not add duplicate rows; DeleteItems clears the flag.
		if( _created )
		{
			return;
		}
		
		ShopData shopData = ShopData.instance;
		if( null == shopData )
		{
			Debug.Log("We don't have the shop info");
			return;
		}

		ArrayList	list = shopData.GetItemsByType(_ItemType);
		if( null == list )
		{
			Debug.Log("There is no " + _ItemType.ToString() + " type items");
			return;
		}
		
		foreach( ShopItemInfo item in list )
		{
			GameObject prefab = item.GetIconPrefab();
			// Hidden items and items without an icon prefab get no row.
			if( null == prefab || item.hide )
			{
				continue;
			}
			
			UIListItem container = _ListItems.CreateItem(prefab);
			if( null == container )
			{
				Debug.Log("Why me break!!!");
				continue;
			}
			
			container.data = item;
		}
		
		// Set even when some rows failed, so failed rows are not retried until the list is
		// deleted.
		_created = true;
	}

	private void DeleteItems()
	{
		_selectedItem	 = null;
		
		_ListItems.ClearList(true);
		_created = false;
	}

	/// <summary>
	/// Refreshs Item icons for all.
	/// </summary>
	public virtual void RefreshItemIcons()
	{
		for( int i=0 ; i<_ListItems.Count ; ++i )
		{
			UIListItem item = _ListItems.GetItem(i);
			if( null != item )
			{
				// Invoke with zero delay runs the refresh on the item on a later frame, not now.
				item.Invoke("RefreshItemIcon", 0.0f);
			}
		}
	}
	
	/// <summary>
	/// Removes Items icons for all.
	/// </summary>
	public void RemoveItemIcons()
	{
		for( int i=0 ; i<_ListItems.Count ; ++i )
		{
			UIListItem item = _ListItems.GetItem(i);
			if( null != item )
			{
				item.Invoke("RemoveIcon", 0.0f);
			}
		}
	}
	
	/// <summary>
	/// Updates Buy button, if it has to be enabled or disabled or just hidden.
	/// </summary>
	protected virtual void UpdateBuyBtn()
	{
		bool enable = false;
		
		UIShopItem item = (UIShopItem)_ListItems.SelectedItem;
		if( null != item )
		{
			ShopItemInfo itemInfo = item.itemInfo;
			
			// Training can be bought again and again; other items only while not yet purchased.
			switch( _ItemType )
			{
			case ShopItemInfo.ItemType.TRAINING:
				enable = itemInfo.purchasable;
				break;
			default:
				//when it's purchased item, disable the buy button
				if( !itemInfo.purchased )
				{
					enable = itemInfo.purchasable;
				}
				break;
			}
		}
		
		if( null != _btnBuy )
		{
			// A disabled buy button is hidden as well as made unclickable.
			_btnBuy.gameObject.SetActiveRecursively(enable);	
			_btnBuy.controlIsEnabled = enable;
		}
	}
		
	public virtual void UpdateItemProperty(ShopItemInfo itemInfo)
	{
		if( null==_desc )	return;
		
		_desc.Refresh(itemInfo);
	}
	
	/// <summary>
	/// when it's training type, the user wants to increase his parameter
	/// otherwise, the user buy the a kind of items
	/// </summary>
	public virtual void Buy()
	{
		UIShopItem item = _ListItems.SelectedItem as UIShopItem;
		
		if( null == item || null == item.itemInfo )
		{
			return;
		}
		
		// Dispatches on the item's own type, not on the panel's _ItemType.
		switch( item.itemInfo.itemType )
		{
		case ShopItemInfo.ItemType.TRAINING:
			GameManager.instance.Train(item.itemInfo);
			break;
		case ShopItemInfo.ItemType.SET:
			GameManager.instance.BuyItem(item.itemInfo as SetItemInfo, false);
			break;
		default:
			GameManager.instance.BuyItem(item.itemInfo);
			break;
		}
	}
	
	public virtual void Back()
	{
		// New-item marks are cleared on leaving, except during registration.
		if( !GameManager.instance.CheckGameMode(GameModeID.REGISTER) )
		{
			//check the new items!
			ShopData.instance.OnCheckItems(_ItemType);
		}
		
		ShopMode shopMode = GameManager.instance.curGameMode as ShopMode;
		if( null != shopMode )
		{
			shopMode.OnBack();
		}
		
		UIPanelManager.instance.BringIn("Panel_Main_Item");
	}

	/// <summary>
	/// Shortcut to show set item list!
	/// because that's the only case many items has the dependency of the same set item
	/// </summary>
	private void OnShortcutSetItem()
	{
		if( null == _ListItems.SelectedItem )
		{
			return;
		}
		
		ShopItemInfo info = _ListItems.SelectedItem.data as ShopItemInfo;
		if( null == info )
		{
			return;
		}

		SetItemInfo setInfo = ShopData.instance.GetSetItemInfo(info.itemID);
		if( null == setInfo )
		{
			return;
		}

		//click the set item...
		CommonAction.SafeDestroy(_effect);
		_effect = CommonAction.CreateGameObject(_SetItemEffect);
		
		Show(ShopItemInfo.ItemType.SET, _SetItemEffect);

		// Show may have rebuilt the list, so the set is found by searching the new rows for the
		// same info object.
		for( int putIndex = 0 ; putIndex<_ListItems.Count ; ++putIndex )
		{
			UIListItem item = _ListItems.GetItem(putIndex);
			if( setInfo == item.data )
			{
				_ListItems.SetSelectedItem(putIndex);
				
				//move to the destination!
				float percentage = Mathf.Clamp01((float)putIndex/(float)Mathf.Max(1, _ListItems.Count - 1));
				_ListItems.ScrollListTo(percentage);
				
				//press on try on first
				ShopData.instance.TryOn(item.data as SetItemInfo);
				OnSelectShopItem();
				break;
			}			
		}
	}

	/// <summary>
	/// Confirm handler for buying part of a set: only plain items are bought, with the second
	/// argument set to true.
	/// </summary>
	private void OnBuyPartSetItemOK()
	{
		UIShopItem item = _ListItems.SelectedItem as UIShopItem;
		
		if( null == item || null == item.itemInfo )
		{
			return;
		}
		
		switch( item.itemInfo.itemType )
		{
		case ShopItemInfo.ItemType.TRAINING:
			break;
		case ShopItemInfo.ItemType.SET:
			break;
		default:
			GameManager.instance.BuyItem(item.itemInfo, true);
			break;
		}
	}
	
	/// <summary>
	/// Raises the select shop item event on items list.
	/// 1.update the item description
	/// 2.update the item status
	/// 3.update the Buy button 
	/// 4.refresh the item's state(show/hide icon)
	/// </summary>
	public virtual void OnSelectShopItem()
	{
		// Assumes a row is selected; a null selection would throw on the next line.
		UIShopItem item = (UIShopItem)_ListItems.SelectedItem;
		
		ShopItemInfo itemInfo = item.itemInfo;
		//when it's the same one, don't do any
		if( null==itemInfo	|| _selectedItem == itemInfo )
		{
			return;
		}
		
		if( _ShowItemIcon )
		{
			RefreshItemIcons();
		}
		
		UpdateItemProperty(itemInfo);
		UpdateBuyBtn();
		
		switch( _ItemType )
		{
		case ShopItemInfo.ItemType.TRAINING:
			break;
		default:
			if( null != _status )
			{
				StatUpgradeInfo preview = null,	click = null;
				ShopData.instance.GetItemEffect(_ItemType, ref preview, ref click);
				// Only the click preview is passed; null level and upgrade leave those bars as
				// they are.
				_status.Refresh(null, null, click);
			}
			break;
		}
		
		_selectedItem = itemInfo;
	}

	/// <summary>
	/// Raises the training success event.
	/// </summary>
	public void OnTrainingSuccess()
	{
		if( null != _status )
		{
			_status.SendMessage("OnTrainingSuccess");	
		}
		
		foreach( UITextUpdater text in _texts )
		{
			text.SendMessage("OnTrainingSuccess");
		}

		if( null != _selectedItem )
		{
			UpdateItemProperty(_selectedItem);
		}
		UpdateBuyBtn();
	}
	
	/// <summary>
	/// Raises the purchase success event.
	/// </summary>
	public virtual void OnPurchaseSuccess()
	{
		if( _ShowItemIcon )
		{
			RefreshItemIcons();
		}
		
		foreach( UITextUpdater text in _texts )
		{
			text.SendMessage("OnPurchaseSuccess");
		}
		
		UpdateBuyBtn();
	}
	
	public void OnLevelChanged()
	{
		RefreshItemIcons();
	}
	
	/// <summary>
	/// Raises the popup cash coins event.
	/// </summary>
	public void OnPopupCashCoins()
	{
		GUIEventHandler.instance.PopupBuyCash();
	}
	
	/// <summary>
	/// Raises the popup gold coins event.
	/// </summary>
	public void OnPopupGoldCoins()
	{
		GUIEventHandler.instance.PopupBuyCoins();
	}
	
	public void GotoMainMenu()
	{
		GUIEventHandler.instance.GotoMainMenu();
	}
}
