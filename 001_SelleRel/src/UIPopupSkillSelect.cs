using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Popup that lists every mega-punch skill with an icon, a level label for multi-level skills and a
/// locked cloak over skills at level 0; selecting an unlocked one makes it the player's mega-punch.
/// </summary>
public class UIPopupSkillSelect : UIPanel {
	public GameObject _LevelTextPrefab;
	public UIAreaList listItems;

	protected bool created = false; // is 'listItems' created?
	/// <summary>
	/// Keyed by list item; an entry exists exactly while that item carries a cloak, so RefreshIcons
	/// can add or remove it without duplicates.
	/// </summary>
	protected Dictionary<UIListItem, GameObject> lockedItems = new Dictionary<UIListItem, GameObject>();	// locked-cloak of each skill icons
	public struct LEVELTEXT_INFO {
		public GameObject gameObject;
		public PackedSprite[] sprites;
		public SpriteText[] texts;
	}
	protected Dictionary<SkillAttribute, LEVELTEXT_INFO> _levels = new Dictionary<SkillAttribute, LEVELTEXT_INFO>();	// level labels of each skill icons

	void OnEnable() {
		// Skips the first enable before Start; built items would otherwise be created twice.
		if (!m_started)
			return;
		
		if (!created)
			CreateItems();

		RefreshIcons();
		UpdateLevelTexts();
	}

	void Update() {
		// no item is unlocked for just minutes
		if (listItems.Count == 0) {
			CreateItems();
			UpdateLevelTexts();
		}
	}

	private void CreateItems() {
		// Clearing first keeps a rebuild from stacking a second set of icons.
		listItems.ClearList(true);

		int curMPSkillID = SaveData.GetMegaPunchSkill();
		SkillAttribute curMP = GameManager.instance.skillManager.GetSkillAttribute(curMPSkillID);
		int indexForFocus = -1;	// you need to focus on your current mega-punch
		foreach (SkillAttribute s in GameManager.instance.skillManager.megapunches) {
			GameObject iconPrefab = s.GetIconPrefab();
			if (null == iconPrefab)
				continue;
			// create icon
			UIListItem t = listItems.CreateItem(iconPrefab);
			// A prefab that makes no list item is skipped like a missing one.
			if (null == t)
				continue;
			t.data = s;

			// create 'LV' if required
			if (1 < s.maxLevel) {
				int level = SaveData.GetSkillLevel(s.id);

				// store the informations about 'LV'
				LEVELTEXT_INFO info;
				// create a GameObject attached to the icon
				info.gameObject = CommonAction.CreateGameObjectAndAttach(this._LevelTextPrefab, t.gameObject);
				// store PackedSprite objects
				info.sprites = info.gameObject.GetComponentsInChildren<PackedSprite>();
				// store SpriteText objects
				info.texts = info.gameObject.GetComponentsInChildren<SpriteText>();
				// determine the visibility and text of each Meshes and inactivate them if required
				bool invisible = (level == 0);
				string levelString = invisible ? string.Empty : GameEventHandler.GetSkillLevelString(level);	// ex. "Flame Lv.1"
				info.gameObject.SetActiveRecursively(!invisible);	// set active or not
				foreach (PackedSprite sprite in info.sprites) {
					sprite.Hide(invisible);	// show or hide
				}
				foreach (SpriteText text in info.texts) {
					text.Hide(invisible);	// show or hide
					if (!invisible)
						text.Text = levelString;	// refresh the text
				}
				// store the informtations in Dictionary
				this._levels[s] = info;
			}

			// set the index of focus to my current mega-punch
			if (curMP == s) {
				// Count - 1 is the index of the item just added, so it matches the list order.
				indexForFocus = listItems.Count - 1;
			}
		}// foreach

		if (indexForFocus != -1) {
			listItems.SetSelectedItem(indexForFocus);
		}

		this.RefreshIcons(); // show 'locked' states

		// Only a non-empty list counts as built; an empty one is retried by Update.
		this.created = listItems.Count > 0;
	}// CreateItems()

	/// <summary>
	/// Same visibility rule as in CreateItems: level 0 hides and deactivates the label, any other
	/// level shows its string.
	/// </summary>
	protected void UpdateLevelTexts() {
		for (int i = 0; i < listItems.Count; i++) {
			UIListItem t = listItems.GetItem(i);
			SkillAttribute s = t.data as SkillAttribute;
			// check level-texts
			if (!this._levels.ContainsKey(s))
				continue;
			// get cached info
			LEVELTEXT_INFO info = this._levels[s];

			// update the informations about 'LV'
			// determine the visibility and text of each Meshes and inactivate them if required
			int level = SaveData.GetSkillLevel(s.id);
			bool invisible = (level == 0);
			string levelString = invisible ? string.Empty : GameEventHandler.GetSkillLevelString(level);	// ex. "Flame Lv.1"
			info.gameObject.SetActiveRecursively(!invisible);	// set active or not
			foreach (PackedSprite sprite in info.sprites) {
				sprite.Hide(invisible);	// show or hide
			}
			foreach (SpriteText text in info.texts) {
				text.Hide(invisible);	// show or hide
				if (!invisible)
					text.Text = levelString;	// refresh the text
			}
		}// for i
	}

	public void OnSkillSelected() {
		if (null == listItems.SelectedItem)
			return;

		// if not-purchased skill is selected, nothing happen
		if (lockedItems.ContainsKey(listItems.SelectedItem)) {
			GUIEventHandler.instance.OnSelectSkillUntrained();
			return;
		}

		SkillAttribute s = listItems.SelectedItem.data as SkillAttribute;
		if (s == null || s.type != eSkillType.MEGAPUNCH) {
			return;
		}

		GameManager.instance.skillManager.Select(GameManager.instance.player, s.id);
	}

	/// <summary>
	/// Adds a cloak to each level-0 item and removes it once the level is above 0; safe to call
	/// repeatedly.
	/// </summary>
	public void RefreshIcons() {
		// ディフォをコピー
		GameObject layer = Constants.instance.shopItemIcon._locked;
		Vector3 offset = Constants.instance.shopItemIcon._offset;

		for (int i = 0; i < listItems.Count; i++) {
			UIListItem t = listItems.GetItem(i);
			SkillAttribute s = t.data as SkillAttribute;

			// check locked
			bool locked = SaveData.GetSkillLevel(s.id) == 0 ? true : false;

			// attach or destroy the locked-cloak
			if (locked) {
				if (!lockedItems.ContainsKey(t)) {
					// create a locked-cloak attached to 'UIListItem t'
					GameObject lockObj = CommonAction.CreateGameObjectAndAttach(layer, t.gameObject);
					// The offset is only applied when the cloak was created, but the key is stored
					// even for null.
					if (null != lockObj)
						lockObj.transform.localPosition += offset;
					// memo the cloak to lockedItems Dictionary
					lockedItems.Add(t, lockObj);
				}
			} else {
				if (lockedItems.ContainsKey(t)) {
					// destory the locked-cloak
					CommonAction.SafeDestroy(lockedItems[t]);
					// remove the cloak from lockedItems
					lockedItems.Remove(t);
				}
			}

		}
	}// void RefreshIcons()

	public void Close() {
		// The popup is ended before the message so the panel behind it becomes the current one
		// that receives it.
		GUIEventHandler.instance.EndPopup();

		// Refresh the status panel behind SKILL-SELECT-POPUP
		GUIEventHandler.instance.BroadcastMessageToCurrentPanel("OnSkillChanged");
	}
	public void GotoStore() {
		// go to the skill panel of the store
		GUIEventHandler.instance.GotoStore();
		GUIEventHandler.instance.BringInShopSkillPanel();
	}
}
