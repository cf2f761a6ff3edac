/*
 * Lists the shop items unlocked at the player's current level as icons that can't be pressed.
 * Begin stores an optional callback, opens the popup and builds the list. Close clears the list,
 * ends the popup and then schedules the stored method by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupUnlockedItems : UIPanel {
	// invoke a function with schedure
	protected MonoBehaviour scriptWithMethodToInvoke;
	protected string methodToInvoke;
	protected UIAreaList listItems;

	private void Awake() {
		listItems = GetComponentInChildren<UIAreaList>();
	}

	public void Begin(MonoBehaviour script, string method) {
		scriptWithMethodToInvoke = script;
		methodToInvoke = method;

		GUIEventHandler.instance.BeginPopup(this);
		// The list is rebuilt on every Begin, and CreateItems clears it first.
		CreateItems();
	}

	public void Close() {
		if (null != listItems) {
			listItems.ClearList(true);
		}

		GUIEventHandler.instance.EndPopup();

		// invoke a function with schedure
		if (null != scriptWithMethodToInvoke && 0 < methodToInvoke.Length) {
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0.0f);
		}
	}

	public void GotoStore() {
		GUIEventHandler.instance.GotoStoreOnResult();
	}

	private void CreateItems() {
		if (null == listItems)
			return;
		listItems.ClearList(true);

		int curLevel = SaveData.GetLevel();
		// Items whose prefab is missing are skipped, so the list may be shorter than the unlocked
		// set.
		List<ShopItemInfo> unlockedItems = ShopData.instance.GetUnlockedItems(curLevel);

		foreach (ShopItemInfo item in unlockedItems) {
			GameObject iconPrefab = item.GetIconPrefab();
			if (null == iconPrefab)
				continue;

			// create btn-script
			UIListItem entry = listItems.CreateItem(iconPrefab);
			// Icons are for display only, with their control disabled.
			entry.controlIsEnabled = false;
		}
	}
}
