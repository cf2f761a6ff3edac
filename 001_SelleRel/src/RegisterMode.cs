/// <summary>
/// Registers a new boxer. On selection it shows the enemy fighter with random stats, dressed in the
/// shop's current wearings and set as the shop customer, and hides the player until the mode is
/// left. After any achievement popups, a yes/no box follows. Yes switches to quick match against
/// the ranking entry found for the name in the registration UI, and no returns to the menu.
/// </summary>
public class RegisterMode : GameMode
{
	public RegisterMode()
	{
		_modeID = GameModeID.REGISTER;
	}
	
	public override	void	OnSelected()
	{
		enabled = true;

		Athlete enemy = GameManager.instance.enemy;
		enemy.Show( true );
		GameManager.instance.RandomEnemyStats();
		
		GameManager.instance.LookAtEachOther( false );
		
		GameManager.instance.player.Show( false );
		
		ShopData.instance.SetCustomer( enemy );
		ShopData.instance.DressUp( enemy, ShopData.instance.currentWearings );

		GameManager.eventHandler.OnGameSelect();

		UIPanelManager.instance.BringIn( "Panel_Main_Play_Boxer_Registration" );
	}

	public override void OnLeaveMode()
	{
		base.OnLeaveMode();
		
		GameManager.instance.player.Show( true );
	}

	public override	void	CheckPopupNotice()
	{
		if ( CheckPopupNoticeAchievements() ) {
			return;
		}

		OnResultNext();
	}

	public override void OnResultNext()
	{
		string	message	= StringTable.instance.GetItem( StringTable.StringId.Register_Success );
		UIMessageBox.instance.Begin( this.OnPopupResultYes, this.OnPopupResultNo,string.Empty, message, UIMessageBox.MessageType.YESNO );
	}
	
	private void	OnPopupResultYes()
	{
		UIPanelManager.instance.BringIn("Panel_Main_Play_Exhibition");

		GameManager.instance.SelectMode( GameModeID.QUICK_MATCH );
		
		string name = GUIEventHandler.instance.registerUI.name.text;
		int index = GameManager.theAssociation.GetRankingIndex( name );
		GameManager.instance.SelectEnemy( index );
	}
	
	private void	OnPopupResultNo()
	{
		GameManager.instance.ChangeToMenuMode();
	}
}
