/*
 * Drives a quick exhibition match against a selected boxer. A locked opponent stops the match from
 * starting. Otherwise the mode sets up the VS UI and both fighters, runs the first-time tutorial
 * if needed, then enters the round. After a match it works out the money and XP rewards with
 * boosters, saves the best completion grade, and on a win unlocks leagues, the clear-all prize or
 * the next boxer. It then shows the matching popups through CheckPopupNoticeUnlock. During a
 * fight, the first rage of the player pauses the game for one-time Rage and MegaPunch tutorials
 * and then restores the earlier game state.
 */
using UnityEngine;


public class QuickMatchMode : GameMode
{
	/// <summary>
	/// Shift added to the message box titles while prize icons are shown in OnUnlockAll, and taken
	/// off again in OnUnlockAllOK.
	/// </summary>
	[System.NonSerialized]
	protected static readonly	Vector3	UNLOCK_ALL_MSG_OFFSET = new Vector3( 0.0f, -20.0f, 0.0f );

	/// <summary>
	/// These names are used both as saved event-count keys and as tags when looking up the tutorial
	/// resources.
	/// </summary>
	protected static readonly	string	RageNoticeEventName = "Tutorial/Rage";
	protected static readonly	string	MegaPunchNoticeEventName = "Tutorial/MegaPunch";

	/// <summary>
	/// Item indices that RewardClearAll marks as purchased and that OnUnlockAll shows as icons.
	/// </summary>
	public	int[]	_prizeItems = null;
	protected	GameObject[]	_itemIcons = null;
	/// <summary>
	/// Set by OnGameWin when at least one boxer was unlocked. CheckPopupNoticeUnlock clears it once
	/// its message has been shown.
	/// </summary>
	public	bool	_unlocked = false;
	protected	bool	_showTutorial = false;
	protected	bool	_isRageNoticed = false;
	protected	bool	_isMegaPunchNoticed = false;
	protected	Object[]	_tutorialPrefabs;

	/// <summary>
	/// Set when the clear-all prize was granted. Cleared by OnUnlockAll once its message is shown.
	/// </summary>
	protected	bool		_clearAll = false;

	/// <summary>
	/// Game state to return to after an in-fight tutorial pauses the match.
	/// </summary>
	protected  GameManager.GameStateID _prevState = GameManager.GameStateID.FIGHTING;

	/* constructors */
	public	QuickMatchMode()
	{
		_modeID = GameModeID.QUICK_MATCH;
	}
	
	/// <summary>
	/// These arrays are indexed by enum value and filled by MatchReward. The getters below read
	/// stale or zero values until it has run.
	/// </summary>
	protected	int[]	_rewardMoney = new int[(int)eRewardType.RewardTypeCount];
	protected	int[]	_rewardGrade = new int[(int)eRewardType.RewardTypeCount];
	protected	int[]	_boostedMoney = new int[(int)eRewardType.RewardTypeCount];
	protected	bool[]	_boosted = new bool[(int)eBoosterType.BoostTypeCount];

	public override	bool		pausable			{ get { return true; } }
	public override	bool		reportGameResult	{ get { return true; } }

	public override	float		roundTime			{ get { return Constants.instance.gameStateTimeTable.fightTime; } }

	/* for MonoBehaviour */
	protected override	void Awake()
	{
		base.Awake();
	}

	public override bool IsNeedAI()
	{
		return true;
	}

	public override void DressUp( Athlete boxer, int[] items, string face, bool locked )
	{
		ShopData.instance.DressUp( boxer, items, face, locked );
	}

	/// <summary>
	/// A locked opponent stops the start here. If the unlock limit flag is set, the free-app limit
	/// notice is shown; otherwise the locked-boxer message is. Either way base.OnMatchStart is
	/// skipped.
	/// </summary>
	public override void OnMatchStart()
	{
		BoxerData boxer = GameManager.theAssociation.GetBoxer( GameManager.instance.curEnemyIndex );
		if ( boxer != null && boxer.unlocked == false ) {
			UIMessageBox messageBox = UIMessageBox.instance;
			if ( SaveData.GetUnlockBoxerLimit() ) {
				GUIEventHandler.instance.OnFreeAppLimit( GameManager.instance.curGameMode.modeID );
				return;
			}
			messageBox.Begin( StringTable.StringId.Exhibition_LockedBoxer );
			return;
		}

		if ( boxer != null && boxer.custom == false )
		{
			// For built-in boxers the match count is stored per boxer name. The first match
			// against a boxer is also reported as an analytics event.
			int count = SaveData.GetArcadeMatchCount( boxer.name ) ;
			if ( count == 0 ) {
				FlurryHelper.OnArcadeFirstMatch( boxer.name );
			}
			SaveData.SetArcadeMatchCount( boxer.name, count + 1 ) ;
		}

		base.OnMatchStart();
	}
	
	public override void ShowHideUI()
	{
		GUIEventHandler.instance.BringInVsPanel();
		base.ShowHideUI();
	}

	public override	void	OnGameStart()
	{
		enabled = true;
		
		// When the game state check reports TUTORIAL, UI and fighter setup are skipped and the
		// round begins at once.
		bool needTutorial = GameManager.instance.CheckGameState( GameManager.GameStateID.TUTORIAL );
		if ( needTutorial == false ) {
			ShowHideUI();
			
			GUIEventHandler.instance.SetInGameVsName( GameManager.instance.player.name, GameManager.instance.enemy.name );
			GUIEventHandler.instance.SetFlagCountry( GUIEventHandler.instance._InGameVS.flag1P, GameManager.instance.player.country );
			GUIEventHandler.instance.SetFlagCountry( GUIEventHandler.instance._InGameVS.flag2P, GameManager.instance.enemy.country );
			GUIEventHandler.instance._InGameVS.Reset();
		
			GameManager.instance.player.SetCondition( 100 );
			GameManager.instance.player.Reset();

			GameManager.instance.enemy.Reset();
			GameManager.instance.enemy.Show( true );

			GameManager.instance.ResetRound(); // restore both ready state
			GameCamera.instance.followToPlayer = true;

			// OnTutorialEnd clears this flag and calls OnGameStart again, so the second pass goes
			// on to the round instead of showing the tutorial again.
			if ( SaveData.IsShowTutorial() ) {
				GameManager.instance.StateInputForce( GameManager.GameStateID.TUTORIAL );
				UIPopupTutorial.instance.Begin( this, "OnTutorialEnd" );
				return;
			}
		}
		
		GameManager.instance.StateInputForce( GameManager.GameStateID.ROUND );
		GameManager.instance.FsmEvent( "match" );
		PlayBgm();
	}

	public override void MatchReward()
	{	
		GameManager gameMgr = GameManager.instance;
		Athlete player = gameMgr.player;

		int rewardTypes = (int)eRewardType.RewardTypeCount;

		int totalMoney = 0;
		int boostedTotalMoney = 0;
		
		eBoosterType bt;

		bt = eBoosterType.COIN;
		int boosterCoinRemain = SaveData.GetBoostCount( bt );
		// The coin-boost flag is recorded before a charge is used, so the result screen still
		// shows the boost on the match that used the last charge.
		_boosted[(int)bt] = 0 < boosterCoinRemain;
		
		for ( int i = 0; i < rewardTypes; i++ ) {
			GameManager.instance.CalcMatchRewardMoney( player, (eRewardType)i, out _rewardMoney[i], out _rewardGrade[i] );
			totalMoney += _rewardMoney[i];
		}

		// One coin-booster charge boosts every reward type of this match. With 2 charges left,
		// this match is boosted and 1 charge is saved.
		if ( 0 < boosterCoinRemain ) {
			for ( int i = 0; i < rewardTypes; i++ ) {
				_boostedMoney[i] = GameEventHandler.CalcBoostValue( bt, _rewardMoney[i] );
				boostedTotalMoney += _boostedMoney[i];
			}
			SaveData.SetBoostCount( bt, boosterCoinRemain - 1 );
		}
		
		else {
			for ( int i = 0; i < rewardTypes; i++ ) {
				_boostedMoney[i] = _rewardMoney[i];
			}
			boostedTotalMoney = totalMoney;
		}
		
		bt = eBoosterType.XP;
		_boosted[(int)bt] = 0 < SaveData.GetBoostCount( bt );

		// XP is based on the unboosted money total. It goes through the XP booster and is then
		// adjusted against the player's level and XP from before the match.
		int totalRewardXP = GameEventHandler.ApplyBooster( eBoosterType.XP, totalMoney );
		totalRewardXP = GameEventHandler.CalcRewardXp( gameMgr.prevLV, gameMgr.prevXP, totalRewardXP );
		
		CheckBoostRunOut();
		MatchCompleteGrade();
		GameManager.instance.OnMatchReward( boostedTotalMoney, totalRewardXP );
	}

	/// <summary>
	/// Scores a won match against a built-in boxer from 0 to 3: one point for a KO, one if the
	/// offense grade is 0 and one if the defense grade is 0. The score is saved and reported only
	/// when it beats the stored best for that boxer.
	/// </summary>
	protected	void	MatchCompleteGrade()
	{
		if ( GameManager.instance.wonMatch == false ) {
			return;
		}

		int completeCount = 0;
		string enemyName = GameManager.instance.enemy.name;
		BoxerData boxer = GameManager.theAssociation.GetBoxer( enemyName );
		if ( boxer == null || boxer.custom == true ) {
			return;
		}
		if ( GameManager.instance.wonKO == true ) {
			completeCount++;
		}
		if ( GetRewardGrade( eRewardType.OFFENSE ) == 0 ) {
			completeCount++;
		}
		if ( GetRewardGrade( eRewardType.DEFENSE ) == 0 ) {
			completeCount++;
		}
		if ( completeCount > SaveData.GetArcadeCompleteGrade( enemyName ) ) {
			SaveData.SetArcadeCompleteGrade( enemyName, completeCount );
			CologHelper.OnArcadeClear( enemyName, completeCount );
		}
	}

	public override	int		GetRewardValue( eRewardType type, bool boost )
	{
		return boost ? _boostedMoney[(int)type] : _rewardMoney[(int)type];
	}

	public override	int		GetRewardGrade( eRewardType type )
	{
		return _rewardGrade[(int)type];
	}
	
	public override	bool	IsBoosted( eBoosterType type )
	{
		return _boosted[(int)type];
	}

	/// <summary>
	/// Grants the clear-all prize no more than once, as tracked by the saved flag. It marks each
	/// prize item as purchased and then updates the challenger.
	/// </summary>
	private	void	RewardClearAll()
	{
		if ( SaveData.DidRewardUnlockBoxerAll() ) {
			return ;
		}

		foreach ( int itemIndex in _prizeItems ) {
			SaveData.SetItemPurchased( itemIndex, true );
		}
	
		SaveData.SetRewardUnlockBoxerAll( true );
		
		GameManager.theAssociation.UpdateChallenger();
	}

	public override	void	OnGameWin()
	{
		string	enemyName = GameManager.instance.enemy.name;

		GUIEventHandler.instance._InGameVS.Reset();
		
		GameManager.instance.player.record.SaveMatchRecord();
		ShowGameResult();
		SaveMatchResult( true );
		GameManager.theAssociation.OnGameOver( true, enemyName );
		GameManager.instance.achievementManager.OnGameOver();

		// In the free version, once any boxer is unlocked, this win only sets the unlock-limit
		// flag. League, clear-all and boxer unlocks are all skipped.
		if ( false == SaveData.IsPaidApp() && 0 < SaveData.GetUnlockedBoxerCount() ) {
			SaveData.SetUnlockBoxerLimit( true );
			return ;
		}

		UnlockLeague( enemyName );

        // The clear-all reward takes priority over a single boxer unlock and returns before
        // _unlocked is updated.
        if ( SaveData.DidRewardUnlockBoxerAll() == false && GameManager.theAssociation.isClearAll ) {
			RewardClearAll();
			_clearAll = true;
			return ;
		}

		int     unlockedCount = GameManager.theAssociation.UnlockBoxer( enemyName );
		_unlocked = ( 0 < unlockedCount ) ? true : false;
	}


	/// <summary>
	/// Unlocks every still-locked league whose unlock boxer has the given name. Each one is flagged
	/// as new and reported.
	/// </summary>
	protected   void    UnlockLeague( string boxerName )
	{
		foreach ( LeagueInfo info in Constants.instance.leagues ) {
			if ( SaveData.GetLeagueUnlocked( info.id ) == true ) {
				continue ;
			}

			if ( info.boxerForUnlock != boxerName ) {
				continue ;
			}

			SaveData.SetLeagueUnlocked( info.id, true ) ;
			SaveData.SetNoticeNew( info.id, true ) ;
			FlurryHelper.OnLeagueUnlocked( info.id ) ;
		}
	}


	public override	void	OnGameOver()
	{
		// Unlike OnGameWin, a loss disables this component.
		enabled = false;
		
		string	enemyName = GameManager.instance.enemy.name;

		GUIEventHandler.instance._InGameVS.Reset();
		
		GameManager.instance.player.record.SaveMatchRecord();
		ShowGameResult();
		SaveMatchResult( false );
		FlurryHelper.OnArcadeLose( enemyName );
		GameManager.instance.achievementManager.OnGameOver();		
		GameManager.theAssociation.OnGameOver( false, enemyName );
	}

	/// <summary>
	/// Undoes what OnUnlockAll set up: it destroys the prize icons, clears their slots and moves
	/// the titles back. It then carries on with the popup chain.
	/// </summary>
	void	OnUnlockAllOK()
	{
        if( _itemIcons != null )
        {
            for( int i = 0; i < _itemIcons.Length; i++ )
            {
                CommonAction.SafeDestroy( _itemIcons[i] );
                _itemIcons[i] = null;
            }
        }
        
        foreach( SpriteText t in UIMessageBox.instance._spriteTitle ) {
            t.transform.localPosition -= UNLOCK_ALL_MSG_OFFSET;
        }

        CheckPopupNotice();
    }

	/// <summary>
	/// Shows the clear-all message, with a centred row of prize icons above the OK button when
	/// prizes exist.
	/// </summary>
	void	OnUnlockAll()
	{
		if ( _prizeItems != null && 0 < _prizeItems.Length ) {
			// The array is created only once and reused on later calls. OnUnlockAllOK empties its
			// slots.
			if ( _itemIcons == null )	_itemIcons = new GameObject[_prizeItems.Length];
			for ( int i = 0; i < _prizeItems.Length; i++ )
			{
				ShopItemInfo itemInfo = ShopData.instance.GetItemInfo( _prizeItems[i] );
				GameObject iconPrefab = Resources.Load( itemInfo._iconFileName, typeof(GameObject) ) as GameObject;
				if ( null == iconPrefab ) {
					continue ;
				}

				_itemIcons[i] = CommonAction.CreateGameObjectAndAttach( iconPrefab, UIMessageBox.instance.gameObject );

				UIListItem listItem = _itemIcons[i].GetComponent<UIListItem>();
				if ( null != listItem ) {
					listItem.controlIsEnabled = false;
					listItem.selected = true;
				}
			}

			// The size of the first icon is used for the whole row.
			float	itemWidth  = 0.0f;
			float	itemHeight = 0.0f;
			if ( null != _itemIcons[0] )
			{
				UIListItem listItem = _itemIcons[0].GetComponent<UIListItem>();
				if ( null != listItem )
				{
					itemWidth  = listItem.width;
					itemHeight = listItem.height;
				}
			}

			Vector3 pos  = UIMessageBox.instance.posOK;
			float   cnt  = (float)_itemIcons.Length;
			float	cw   = itemWidth * 0.1f;
			// Row width is icon widths plus gaps of one tenth of an icon. For example, 3 icons 100
			// wide give gaps of 10 and a width of 320, so x offsets from the OK button are -110, 0
			// and 110.
			float	maxW = cnt * itemWidth + ( cnt - 1.0f) * cw;
			pos.y += itemHeight * 0.9f;
			pos.x += (-maxW + itemWidth) * 0.5f;
			// An icon whose prefab failed to load is still null in the array here; its place stays
			// empty.
			foreach ( GameObject obj in _itemIcons ) {
				if ( null != obj ) {
					obj.transform.localPosition = pos;
				}
				pos.x += itemWidth + cw;
			}

			foreach ( SpriteText t in UIMessageBox.instance._spriteTitle ) {
				t.transform.localPosition += UNLOCK_ALL_MSG_OFFSET;
			}
		}

		string	msg = StringTable.instance.GetItem( StringTable.StringId.Exhibition_ClearAll );
		UIMessageBox.instance.Begin( this.OnUnlockAllOK, null, msg, string.Empty, UIMessageBox.MessageType.OK );
		// Cleared so that CheckPopupNoticeUnlock does not show this message again.
		_clearAll = false;
	}
	
	public override	void	OnResultNext()
	{
		base.OnResultNext();
		
		GUIEventHandler.instance.EndPopup();
		
		DoNextMatch();
	}

	/// <summary>
	/// Opens at most one popup per call, in this order: boxer unlocked, then clear-all, then the
	/// base notices. Returns true if a popup was opened. The OK button of each popup continues the
	/// chain through CheckPopupNotice.
	/// </summary>
	public override	bool	CheckPopupNoticeUnlock()
	{
		if ( _unlocked ) {
			_unlocked = false;
		
			UIMessageBox messageBox = UIMessageBox.instance;
			string message = StringTable.instance.GetItem( StringTable.StringId.Exhibition_BoxerUnlocked );
	
			messageBox.Begin( this.CheckPopupNotice, null, string.Empty, message, UIMessageBox.MessageType.OK );
			return true;
		}

		if ( _clearAll ) {
			OnUnlockAll();
			return	true;
		}
		
		if ( base.CheckPopupNoticeUnlock() ) {
			return true;
		}
		
		return false;
	}

	public override	void	OnRetryMatch()
	{
		GameManager.instance.LookAtEachOther( true );

		GameManager.instance.player.Reset();
		GameManager.instance.player.Relax( true );
		
		GameManager.instance.enemy.Reset();
		GameManager.instance.enemy.Relax( true );
		GameManager.instance.enemy.Show( true );

		GameManager.instance.StateInputForce( GameManager.GameStateID.GAME_MENU );

		GameManager.instance.StartGame();
	}
	
	/// <summary>
	/// Switches to menu mode, picks the next enemy and brings in the quick-match panel, then
	/// switches back to quick-match mode.
	/// </summary>
	public	void	DoNextMatch()
	{
		GameManager.instance.SelectMode( GameModeID.MENU );
		GameManager.instance.SelectEnemy();
		
		UIPanel quickMatch = GUIEventHandler.instance.fightResultNext.quickMatch;
		UIPanelManager.instance.BringIn( quickMatch );
		
		GameManager.instance.SelectMode( GameModeID.QUICK_MATCH );

		GameManager.instance.player.Relax( true );
		GameManager.instance.enemy.Relax( true );
	}

	public override	void	OnSelected()
	{
		UIPanelManager.instance.BringIn( "Panel_Main_Play_Exhibition" );

		GameManager.instance.LookAtEachOther( true );
		GameManager.instance.player.Reset();
		
		GameManager.instance.SelectEnemy();
        
		GameManager.instance.player.Show( true );
		GameManager.instance.enemy.Show( true );

		GameManager.eventHandler.OnGameSelect();
		
		GameManager.instance.fightMoney = Constants.instance._FightMoneyTemp;
		
		MatchInfoUI info = GUIEventHandler.instance.matchExhibition;
        Athlete player = GameManager.instance.player;
		info.boxer1P.UpdateInfo( player );
		info.boxer2P.UpdateInfo( GameManager.instance.enemy );
		
		// The tutorial flags are reloaded each time the mode is selected. A player with no mega
		// punch data counts as already noticed, so that tutorial is never shown to them.
		_showTutorial = false;
		
		_isRageNoticed = 0 < SaveData.GetEventCount( RageNoticeEventName );
		
		_isMegaPunchNoticed = GameManager.instance.player.megaPunchData == null || 0 < SaveData.GetEventCount( MegaPunchNoticeEventName );
	}

	/// <summary>
	/// Refreshes the match info panel for the selected enemy. Each optional UI part is updated only
	/// if it is present. This assumes the association has a BoxerData for the enemy's name.
	/// </summary>
	public override	void	OnSelectEnemy()
	{
		string			unlockCondition = string.Empty;
		Athlete			enemyCharacter = GameManager.instance.enemy;
		BoxerAssociation assoc = GameManager.theAssociation;
		BoxerData 		enemy = assoc.GetBoxer( GameManager.instance.enemy.name );
		
		MatchInfoUI mui = GUIEventHandler.instance.matchExhibition;
		if ( null != mui.locked ) {
			mui.locked.Hide( enemy.unlocked );
		}

        if ( null != mui.challenger ) {
            mui.challenger.Hide( assoc.IsChallenger( enemy.name ) == false );
        }

		mui.boxer2P.UpdateInfo( enemyCharacter );
        
		if ( null != mui.delete ) {
			// The delete control is shown and enabled only for custom boxers.
			mui.delete.Hide( enemy.custom == false );
			mui.delete.controlIsEnabled = (enemy.custom == true);
		}
		
		// An unlock condition is shown only for locked built-in boxers. Otherwise it stays empty,
		// which also hides the mission sign.
		if ( enemy.custom == false && enemy.unlocked == false ) {
			unlockCondition = enemy.attribute.unlockCondition.ToString();
		}

		if ( mui.unlockDesc != null ) {
			foreach( SpriteText t in mui.unlockDesc ) {
				t.Text = unlockCondition;
			}
		}

		if ( null != mui.missionSign ) {
			bool show = (0 < unlockCondition.Length) ? true : false;

			mui.missionSign.gameObject.SetActiveRecursively( false );
			mui.missionSign.gameObject.SetActiveRecursively( show );

			mui.missionSign.SetCurAnimator( show ? "Show" : "Hide" );
		}

		if ( null != mui.completeGrade ) {
			mui.completeGrade.SendMessage( "Refresh", SendMessageOptions.DontRequireReceiver );
		}
	}
	
	public override	void	TryToHit( Athlete hitter )
	{
		GameManager.instance.TryToHit( hitter );
	}
	
	public override	void	OnAttackBegin( Athlete hitter )
	{
		hitter.OnAttack();
		
		Athlete target = GameManager.instance.GetOpponent( hitter );
		if ( target )
		{
			target.OnTargetAttack();
			
			// The hitter turns toward the target only while its look-at is active.
			if ( hitter.activeLookAt ) {
				hitter.LookAt( target.TM.position );
			}
		}
		
		GameManager.eventHandler.OnTryHit( hitter );
	}
	
	public override	void	OnHit( Athlete hitter, Athlete target, NewAttackResult result )
	{
		GameManager.eventHandler.OnHit( hitter, target, result );
		Cheer( hitter, target, result );
	}
	
	public override	void	OnMiss( Athlete hitter, Athlete target )
	{
		base.OnMiss( hitter, target );
		Cheer( hitter, target );
	}

	/// <summary>
	/// Pauses the fight for a tutorial the first time the player raises rage, as long as either
	/// tutorial is still unseen. It does nothing while already in the tutorial state, so _prevState
	/// is never set to TUTORIAL.
	/// </summary>
	public override void OnRage( Athlete target )
	{
		if ( false == GameManager.instance.IsPlayer( target ) ) {
			return ;
		}
		
		if ( _isRageNoticed && _isMegaPunchNoticed ) {
			return;
		}
		
		GameManager.GameStateID prevState = GameManager.instance.curStateID;
		if ( prevState == GameManager.GameStateID.TUTORIAL ) {
			return;
		}
		_prevState	= prevState;
		
		GameManager.instance.StateInputForce( GameManager.GameStateID.TUTORIAL );
		
		// Rage is shown first. The MegaPunch tutorial then follows from OnTutorialRageEnd.
		if ( _isRageNoticed == false ) {
			ShowRageTutorial();
		}
		else if ( _isMegaPunchNoticed == false ) {
			ShowMegaPunchTutorial();
		}
	}

	private void	ShowRageTutorial()
	{
		_tutorialPrefabs = ResourceManager.instance.FindResourcesWithTag( RageNoticeEventName );
		UIPopupTutorial.instance.Begin( this, "OnTutorialRageEnd", _tutorialPrefabs );
		
		InputManager.instance.inputEnabled = false;
		GameManager.instance.Pause( true );
		
		// The event count is saved as soon as the tutorial is shown, so OnSelected treats it as
		// seen in later matches.
		SaveData.SetEventCount( RageNoticeEventName, 1 );
		_isRageNoticed = true;
	}
	
	private void	ShowMegaPunchTutorial()
	{
		_tutorialPrefabs = ResourceManager.instance.FindResourcesWithTag( MegaPunchNoticeEventName );
		UIPopupTutorial.instance.Begin( this, "OnTutorialMegaPunchEnd", _tutorialPrefabs );
			
		InputManager.instance.inputEnabled = false;
		GameManager.instance.Pause( true );
		
		SaveData.SetEventCount( MegaPunchNoticeEventName, 1 );
		_isMegaPunchNoticed = true;
	}
	
	private	void	OnTutorialEnd()
	{
		SaveData.SetShowTutorial( false );
		
		GUIEventHandler.instance.EndPopup();
		OnGameStart();
	}
	
	private void	OnTutorialRageEnd()
	{
		// Goes straight on to the MegaPunch tutorial if it is still unseen. Otherwise it restores
		// the saved state and unpauses.
		if ( _isMegaPunchNoticed == false ) {
			ShowMegaPunchTutorial();
			return;
		}
		
		GUIEventHandler.instance.EndPopup();
		
		GameManager.instance.StateInputForce( _prevState );
		GameManager.instance.Pause( false );
	}
	
	private void	OnTutorialMegaPunchEnd()
	{
		GUIEventHandler.instance.EndPopup();
		
		GameManager.instance.StateInputForce( _prevState );
		GameManager.instance.Pause( false );
	}
}
