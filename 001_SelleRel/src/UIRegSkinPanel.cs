/// <summary>
/// Registers a new boxer, reusing the shop item panel layout to show the enemy's upgrade stats and
/// the registration fee. Refresh and item selection both end in UpdateItemProperty, which ignores
/// the selected item and shows the fee instead.
/// </summary>
public class UIRegSkinPanel : UIShopItemPanel
{
	public override void Refresh()
	{
		if (null != _status) {
			StatUpgradeInfo upgrade = GameManager.instance.enemy.upgrades;
			_status.Reset();
			// The same upgrade info fills all three arguments.
			_status.Refresh(upgrade, upgrade, upgrade);
		}

		// update all ring items.
		if (_ShowItemIcon) {
			RefreshItemIcons();
		}

		UIShopItem item = (UIShopItem)this._ListItems.SelectedItem;
		// new item needs to select it manually.
		UpdateItemProperty(item ? item.itemInfo : null);
	}

	public override void OnSelectShopItem() {
		UIShopItem item = (UIShopItem)this._ListItems.SelectedItem;
		UpdateItemProperty(item ? item.itemInfo : null);
	}

	public override void UpdateItemProperty(ShopItemInfo itemInfo)
	{
		if (null == _desc) {
			return;
		}

		string title = StringTable.instance.GetItem(StringTable.StringId.Menu_Main_NewBoxer_Fee);

		int fee = GameManager.theAssociation.registrationFee;
		// A zero fee shows the "for free" text with both flags false; any other fee shows the
		// number with both flags true.
		if (fee == 0) {
			// when the fee is zero
			string value = StringTable.instance.GetItem(StringTable.StringId.Menu_Main_NewBoxer_ForFree);
			_desc.Refresh(title, value, false, false, string.Empty);
		}
		else {
			_desc.Refresh(title, fee.ToString(), true, true, string.Empty);
		}
	}

	public void OnRegisterBoxer()
	{
		GUIEventHandler.instance.OnRegisterBoxer();
	}
}
