/*
 * Shows the player's stats popup and, on close, pushes the same figures to the status widgets of
 * the panel underneath. Refresh and Close build the same three stat sets: the saved level stats,
 * those plus the saved upgrades, and a clone of that sum with the worn items' effects applied.
 * After the popup ends, Close can schedule an optional method on another script.
 */
using UnityEngine;

public class UIPopupStatus : UIPanel {
	// invoke a function with schedure
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke;

	protected UIStatusUpdater _status;
	protected UITextUpdater[] _texts;

	/// <summary>
	/// The child widgets are found once here, so widgets added later are not picked up.
	/// </summary>
	private void Awake() {
		_status = GetComponentInChildren<UIStatusUpdater>();
		_texts = GetComponentsInChildren<UITextUpdater>();
	}

	void OnEnable() {
		if (!m_started)
			return;
		
		if (null != _status) {
			_status.Reset();
		}
		Refresh();
	}

	public void Refresh() {
		StatUpgradeInfo currentStatus = SaveData.GetLevelStatus();

		foreach (UITextUpdater txt in _texts) {
			txt.SendMessage("Refresh");
		}
		if (null != _status) {
			StatUpgradeInfo prevStatus = SaveData.GetUpgrade();
			prevStatus.Add(currentStatus);
			// Order matters here: the sum is formed before cloning, and item effects go only onto
			// the clone, not onto prevStatus.
			StatUpgradeInfo nextStatus = prevStatus.Clone();
            ShopData.ApplyItemEffect(nextStatus, SaveData.GetWearingItems());
			_status.Refresh(currentStatus, prevStatus, nextStatus);
		}
	}

	public void Close() {
		UIPanelBase panel = UIPanelManager.instance.CurrentPanel;
		if (null != panel) {
			UIStatusUpdater[] updaters = panel.GetComponentsInChildren<UIStatusUpdater>();
			StatUpgradeInfo currentStatus = SaveData.GetLevelStatus();
			StatUpgradeInfo prevStatus = SaveData.GetUpgrade();
			prevStatus.Add(currentStatus);
			StatUpgradeInfo nextStatus = prevStatus.Clone();
            ShopData.ApplyItemEffect(nextStatus, SaveData.GetWearingItems());
			// RefreshImmediately is used for the panel below, while the popup's own widget gets
			// the plain Refresh.
			foreach (UIStatusUpdater u in updaters) {
				u.RefreshImmediately(currentStatus, prevStatus, nextStatus);
			}
		}

		GUIEventHandler.instance.EndPopup();

		// invoke a function with schedure
		if (null != scriptWithMethodToInvoke && 0 < methodToInvoke.Length) {
			// A delay of zero defers the call through Invoke rather than calling the method
			// directly.
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0.0f);
		}
	}

	private void OnStatusUpgrade() {
		Refresh();
	}
}
