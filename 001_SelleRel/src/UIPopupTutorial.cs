/*
 * Tutorial popup kept as a singleton that is created on first use. It tags its effects "tutorial",
 * opens without a background, and clears its content whenever it is disabled after start-up.
 */
using UnityEngine;

public class UIPopupTutorial : UIAdPanel
{
	protected static UIPopupTutorial _instance;

	protected bool dirty;

	public static UIPopupTutorial instance
	{
		get
		{
			if (null == _instance)
			{
				GameObject prefab = (GameObject)ResourceManager.instance.FindResourceWithTag("PopupTutorial");
				if (prefab)
				{
					CommonAction.CreateGameObjectAndAttach(prefab, UIPanelManager.instance.gameObject);
				}
			}
			return _instance;
		}
	}

	private void Awake()
	{
		_instance = this;
		// Prefabs and buttons are set up in Awake, so they exist by the time the instance getter
		// returns.
		InitPrefabs();
		InitButtons();
	}

	protected override string GetEffectTag()
	{
		return "tutorial";
	}

	protected override void BringIn()
	{
		// Opened through BeginPopup with showBG false, not the base panel transition.
		GUIEventHandler.instance.BeginPopup(this, showBG: false);
	}

	private void OnDisable()
	{
		if (m_started)
		{
			Clear();
		}
	}
}
