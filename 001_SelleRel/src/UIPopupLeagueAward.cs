/*
 * Popup showing league award items as icons under _ItemIconRoot. Begin stores a callback and the
 * item ids, builds one icon per id and opens the popup. Disabling the popup destroys those icons,
 * and Close ends the popup and calls the callback by name. One instance is kept in a static field,
 * created from a resource on first use and cleared on destroy.
 */
using UnityEngine;

public class UIPopupLeagueAward : UIPanel
{
	public GameObject _ItemIconRoot;

	protected static UIPopupLeagueAward _instance;

	protected SkillAttribute skill;

	protected int[] rewardItems;

	protected GameObject[] itemIcons;

	protected MonoBehaviour scriptWithMethodToInvoke;

	protected string methodToInvoke;

	public static UIPopupLeagueAward instance
	{
		get
		{
			if (null == _instance)
			{
				GameObject gameObject = GUIEventHandler.CreateFromResource("PopupLeagueAward");
				_instance = gameObject.GetComponent<UIPopupLeagueAward>();
			}
			return _instance;
		}
	}

	public GameObject itemIconRoot
	{
		get
		{
			return _ItemIconRoot;
		}
	}

	private void Awake()
	{
		// Keeps an existing instance, so only the first Awake registers.
		if (null == _instance)
		{
			_instance = this;
		}
	}

	private void OnDisable()
	{
		// Icons live only while the popup is enabled, so each Begin builds a fresh set.
		RemoveItemIcons();
	}

	private void CreateItemIcons()
	{
		if (rewardItems == null || rewardItems.Length == 0)
		{
			Debug.Log("No Item");
			return;
		}
		// Icons are indexed like the item ids; a slot stays null when its item info or icon prefab
		// is missing.
		itemIcons = new GameObject[rewardItems.Length];
		for (int i = 0; i < rewardItems.Length; i++)
		{
			ShopItemInfo itemInfo = ShopData.instance.GetItemInfo(rewardItems[i]);
			if (itemInfo == null)
			{
				continue;
			}
			GameObject iconPrefab = itemInfo.GetIconPrefab();
			if (iconPrefab)
			{
				itemIcons[i] = CommonAction.CreateGameObjectAndAttach(iconPrefab, itemIconRoot);
				if (null != itemIcons[i])
				{
					itemIcons[i].transform.localPosition = Vector3.zero;
					UIListItem listItem = itemIcons[i].GetComponent<UIListItem>();
					if (null != listItem)
					{
						// The icons are for display only: input is turned off and each is shown in
						// its selected state.
						listItem.controlIsEnabled = false;
						listItem.selected = true;
					}
				}
			}
		}
	}

	private void RemoveItemIcons()
	{
		if (itemIcons == null)
		{
			return;
		}
		foreach (GameObject icon in itemIcons)
		{
			if (null != icon)
			{
				CommonAction.SafeDestroy(icon);
			}
		}
		itemIcons = null;
	}

	public void Begin(MonoBehaviour script, string method, int[] items)
	{
		scriptWithMethodToInvoke = script;
		methodToInvoke = method;
		rewardItems = items;
		CreateItemIcons();
		GUIEventHandler.instance.BeginPopup(this);
	}

	private void Close()
	{
		GUIEventHandler.instance.EndPopup();
		if (scriptWithMethodToInvoke && 0 < methodToInvoke.Length)
		{
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0f);
		}
	}

	private void OnDestroy()
	{
		_instance = null;
	}
}
