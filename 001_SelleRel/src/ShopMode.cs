/*
 * Runs the shop with the player as the customer. Going back or leaving the mode rebuilds the
 * player's stats from saved level, upgrades and worn items, and dresses the player in the saved
 * wearings again, so items tried on in the shop do not stay. On leaving it also refreshes prices
 * and skill status. Popups go through achievements, then unlocks, before the popup is closed.
 */
using UnityEngine;

public class ShopMode : MenuMode {
    #region Constructors
    public ShopMode()
    {
        _modeID = GameModeID.SHOP;
    }
    #endregion

    public override	void	BringInPanel()
    {
        // The shop panel is brought in only once the game has started.
        if ( false == GameManager.instance.started ) {
            return ;
        }
        
        GUIEventHandler.instance.BringInShopPanel();
    }

   public override  void    OnSelected()
   {
       base.OnSelected ();

       ShopData shopMgr = ShopData.instance;
       if ( null == shopMgr ) {
           return ;
       }

       shopMgr.SetCustomer( GameManager.instance.player ) ;
   }

	public override	void	CheckPopupNotice()
	{
		if ( CheckPopupNoticeAchievements() ) {
			return;
		}
		if ( CheckPopupNoticeUnlock() ) {
			return;
		}

		GUIEventHandler.instance.EndPopup();
	}
	
    public  void    OnBack()
    {
        RestoreWearings();
    }
    
    public override void OnLeaveMode()
    {
        base.OnLeaveMode();
        RestoreWearings();		
		
		// To Resolve Issue Not Reflect Item Shop Data(Such as NO_HUD)
		ShopData.instance.UpdatePrice();
		// Skill status is refreshed after stats and prices have been restored.
		GameManager.instance.skillManager.OnStatusChanged();
    }

    protected   void    RestoreWearings()
    {
        ShopData shopMgr = ShopData.instance;
        if ( null == shopMgr ) {
            return ;
        }

        // Stats are rebuilt from the saved level plus upgrades and then get the effects of the
        // saved wearings, which drops the effects of any item that was only being previewed.
        StatUpgradeInfo maxStats = SaveData.GetLevelStatus() + SaveData.GetUpgrade() ;
        int[] curWearingItems = SaveData.GetWearingItems();
        ShopData.ApplyItemEffect( maxStats, curWearingItems );
        GameManager.instance.player.SetStats( maxStats );

        shopMgr.DressUp( GameManager.instance.player, curWearingItems );
        shopMgr.SetCustomer( GameManager.instance.player );
    }
};
