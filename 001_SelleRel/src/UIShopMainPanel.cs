/*
 * Spawns a prefab effect while the shop main panel is enabled, destroys it on disable, and
 * refreshes child new-item icons after a level-up purchase if there are new items.
 */
using UnityEngine;

public class UIShopMainPanel : UIPanel
{
	public GameObject	_prefab;
	
	protected GameObject	_effect;

	protected bool	_started;
	protected ShowHideNewIcon[]	_iconNews;
		
	public void OnEnable()
	{
		// The first enable only sets _started, so the effect is spawned only from the second
		// enable on.
		if( !_started )
		{
			_started = true;
			return;
		}

		if( null != _prefab && null == _effect )
		{
			_effect = CommonAction.CreateGameObject(_prefab);
		}
	}
	
	private void OnDisable()
	{
		CommonAction.SafeDestroy(_effect);
	}

	private void Awake()
	{
		_iconNews = GetComponentsInChildren<ShowHideNewIcon>();
	}
	
	private void OnPurchaseLevelUpSuccess()
	{
		//update new item notice icon
		
		if( 0 == ShopData.instance.numNewItems )
		{
			return;
		}
		
		foreach( ShowHideNewIcon icon in _iconNews )
		{
			icon.Refresh();
		}
	}
}
