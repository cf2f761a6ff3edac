/*
 * Routes button, touch and menu events from the scene's UI to the game manager, the panel manager
 * and the shared message box. It also holds the references to the in-game HUD widgets and updates
 * them. Only one popup is tracked at a time, in _CurrentPopup, with one shared background panel;
 * BeginPopup fills that slot and EndPopup clears it. Most popup panels are created from resources
 * the first time they are needed and then cached. Other state is kept across calls: the mode and
 * panel to return to after the shop, the chosen league, and a flag that lets the free version show
 * an ad before every other result action. One-time help tips are tracked through saved event
 * counters.
 */
using UnityEngine;

/// <summary>
/// Awake stores the static instance, so every other script reaches this handler through
/// GUIEventHandler.instance. If more than one copy exists, the last one to wake wins.
/// </summary>
public class GUIEventHandler : MonoBehaviour {

	public UIManager _uiManager;
	public UIPanelManager _uiPanelManager;

	/// <summary>
	/// These flags track whether each hook input is held down. The matching Down handler sets a
	/// flag to true and the Up handler sets it back to false.
	/// </summary>
	protected bool _downedHookLeft = false;
	protected bool _downedHookRight = false;
	
	public UIPanelBase			_mainMenuPanel;

	public UIAdPanel			_adPanel;
	public MainStatsUI			_mainStatsUI;
	public InGameVsUI			_InGameVS;
	public WorldSeriesUI		_WorldSeriesUI;
	public RankingUI			_RankingUI;
	public InGameDownUI			_InGameDown;
	public FightResultUI		_FightResult;
	public FightResultNextUI	_FightResultNext;
	public RegisterUI			_RegisterUI;
	public MainStatsUI			_MenuStats;
	public MatchInfoUI			_matchExhibition;
	public MatchInfoUI			_matchCareer;
	
	public UIPanelBase			_popupBuyFull;
	
	public UIPopupStatus		_popupStatus;
	/// <summary>
	/// Each popup below starts as null. Its Popup… method creates it from a resource on the first
	/// request and then reuses the cached component.
	/// </summary>
	protected UIPopupAchievementInfo	_popupAchievement;
	protected UIPanelBase		_popupLevelup;
	protected UIPopupSkillUnlocked	_popupUnlockedSkills;
	protected UIPopupUnlockedItems	_popupUnlockedItems;
	protected UIPanelBase		_popupSkillSelect;
	protected UIPopupSkillUpgrade _popupSkillUpgrade;
	
	/// <summary>
	/// The shop and training panels set this through selectedShopItem. The buy, train and
	/// duplicate-set handlers read it back.
	/// </summary>
	protected UIListItem		_selectedShopItem;
	
	public GameMoneyTextMesh	_curGameMoney;
	public UpgradeStatsUpdater	_curStatsUpdater;
	protected TrainingPointTextMesh _curTrainingPoint;
	
	/// <summary>
	/// Alternates between showing an ad and acting. In the free version, the first result action
	/// shows the ad and sets this to true. The ad panel then calls the same method again, which
	/// sees true, resets it to false and carries out the action.
	/// </summary>
	protected bool				_showAD			= false;
	/// <summary>
	/// Loaded once in Start. When true, the left and right jab events swap which weaving direction
	/// they request.
	/// </summary>
	protected bool				_invertWeavingKey = false;
	
	public UIPanelBase mainMenuPanel { get { return _mainMenuPanel; } }
	public FightResultUI fightResult { get { return _FightResult; } }
	public FightResultNextUI fightResultNext { get { return _FightResultNext; } }
	public RankingUI rankingUI { get { return _RankingUI; } }
	public WorldSeriesUI worldSeriesUI { get { return _WorldSeriesUI; } }
	public RegisterUI registerUI { get { return _RegisterUI; } }
	public MatchInfoUI matchExhibition { get { return _matchExhibition; } }
	public MatchInfoUI matchCareer { get { return _matchCareer; } }
	public MainStatsUI mainStatsUI { get { return _mainStatsUI; } }

	/// <summary>
	/// One background panel shared by every popup shown through BeginPopup.
	/// </summary>
	public UIPanelBase _PopupBgPanel;
	/// <summary>
	/// The only popup tracked by this handler. While it is non-null, OnBackButton ignores the back
	/// key, and BroadcastMessageToCurrentPanel also delivers to it.
	/// </summary>
	protected UIPanelBase _CurrentPopup;
	
	/// <summary>
	/// Set by the league menu handlers to entry 0 (silver) or 1 (gold) of Constants.leagues. The
	/// new-league and abandon handlers only start a league when this is non-null.
	/// </summary>
	protected LeagueInfo			selectedLeague			= null;
	protected UIPanelBase			_panelRegisterName;
	protected UIPanelBase			_panelRegisterCountry;
	protected UIPanelBase			_popupBuyCoinBoost;
	protected UIPanelBase			_popupBuyXpBoost;
	protected UIPanelBase			_popupBuyCoin;
	protected UIPanelBase			_popupBuyCash;
	
	/// <summary>
	/// Written by GotoStore and read by OnShopItemBack, so that leaving the shop returns to the
	/// mode and panel that were active when it was entered.
	/// </summary>
	protected string				prevPanelName = string.Empty;
	protected GameModeID			prevMode = GameModeID.NONE;

	public static GUIEventHandler instance = null;

	public UIListItem selectedShopItem {
		get { return _selectedShopItem; }
		set { _selectedShopItem = value; }
	}
	
	public GameMoneyTextMesh curGameMoneyText {
		get { return _curGameMoney; }
		set { _curGameMoney = value; }
	}
	public UpgradeStatsUpdater curStatsUpdater {
		get { return _curStatsUpdater; }
		set { _curStatsUpdater = value; }
	}
	public TrainingPointTextMesh curTrainingPoint {
		get { return _curTrainingPoint; }
		set { _curTrainingPoint = value; }
	}
	public UIPanelBase currentPopup {
		get { return _CurrentPopup; }
	}
	/// <summary>
	/// Created on first access from the resource tagged "PanelPlayerName". If that resource is
	/// missing, this returns null and tries again on the next access.
	/// </summary>
	public UIPanelBase panelRegisterName {
		get {
			if(null == _panelRegisterName) {
				GameObject panelObject = CreateFromResource("PanelPlayerName");
				if(null != panelObject) {
					_panelRegisterName = panelObject.GetComponent<UIPanelBase>();
				}
			}
			return _panelRegisterName;
		}
	}
	public UIPanelBase panelRegisterCountry {
		get {
			if(null == _panelRegisterCountry) {
				GameObject panelObject = CreateFromResource("PanelPlayerCountry");
				if(null != panelObject) {
					_panelRegisterCountry = panelObject.GetComponent<UIPanelBase>();
				}
			}
			return _panelRegisterCountry;
		}
	}
	
	/// <summary>
	/// Cuts the text to maxLength characters and adds two dots. For example, "Champion" with
	/// maxLength 5 becomes "Champ..", which is seven characters. Text that is not longer than the
	/// limit is returned unchanged. text must not be null, because its Length is read.
	/// </summary>
	public static string AdjustTextMaxLength(string text, int maxLength) {
		return (maxLength < text.Length)? text.Substring(0, maxLength) + ".." : text;
	}
	/***************************************************************
	Create an object from resources

	@ param
		tag : name
***************************************************************/
	public static GameObject CreateFromResource(string tag) {
		// Looks up the prefab by tag in the resource manager and instantiates it as a child of the
		// panel manager's object. Returns null when no resource has that tag.
		GameObject go = ResourceManager.instance.FindResourceWithTag(tag) as GameObject;
		if(null != go) {
			GameObject parent = UIPanelManager.instance.gameObject;
			return CommonAction.CreateGameObjectAndAttach(go, parent);
		}
		return null;
	}
	
	/// <summary>
	/// Calls the six-argument overload with duration 0, so the bars jump straight to value. The
	/// start argument of 0 is not used in that case.
	/// </summary>
	public static void SetPanelProgressValue(Transform panelTM, string uiName, float value) {
		SetPanelProgressValue(panelTM, uiName, 0.0f, value, 0.0f, 0.0f);
	}
	/// <summary>
	/// Animates each bar from its own current value. For example, a bar at 0.2 with a target of 0.8
	/// gets a change of 0.6, spread over duration seconds after delay. When duration is 0 or less,
	/// or when no scheduler exists, the value is set at once.
	/// </summary>
	public static void SetPanelProgressValue(Transform panelTM, string uiName, float value, float delay, float duration) {
		Transform tm = panelTM.Find(uiName);
		if(tm == null)
			return;
		
		// Only progress bars on the named transform itself are changed, not those on its children.
		// If the name is not found, nothing happens.
		Component[] comps = tm.GetComponents(typeof(UIProgressBar));
		if( 0.0f < duration && null != Scheduler.instance ) {
			Scheduler scheduler = Scheduler.instance;
			foreach ( UIProgressBar com in comps ) {
				scheduler.AddPeriodOperation(new SetProgressBarValue(com, com.Value, value - com.Value, 0, -1), delay, duration);
			}
		}
		else {
			foreach ( UIProgressBar com in comps ) {
				com.Value = value;
			}
		}
	}
	/// <summary>
	/// Same as the overload above, except that the animation starts at the given start value
	/// instead of each bar's current value. Bars therefore snap to start before moving toward
	/// value.
	/// </summary>
	public static void SetPanelProgressValue(Transform panelTM, string uiName, float start, float value, float delay, float duration) {
		Transform tm = panelTM.Find(uiName);
		if(tm == null)
			return;
		
		Component[] comps = tm.GetComponents(typeof(UIProgressBar));
		if( 0.0f < duration && null != Scheduler.instance ) {
			Scheduler scheduler = Scheduler.instance;
			foreach ( UIProgressBar com in comps ) {
				scheduler.AddPeriodOperation(new SetProgressBarValue(com, start, value - start, 0, -1), delay, duration);
			}
		}
		else {
			foreach ( UIProgressBar com in comps ) {
				com.Value = value;
			}
		}
	}
	/// <summary>
	/// Writes the string to every TextMesh on the named child of panelTM. If the child is missing,
	/// it returns silently.
	/// </summary>
	public static void SetPanelText(Transform panelTM, string uiName, string strText) {
		Transform tm = panelTM.Find(uiName);
		if(tm == null)
			return;
		
		Component[] comps = tm.GetComponents(typeof(TextMesh));
		foreach ( TextMesh com in comps ) {
			com.text = strText;
		}
	}
	
	/***************************************************************
	Initialize
***************************************************************/
	void Start() {
		// Read only here, so a changed setting takes effect when this component starts again.
		_invertWeavingKey = SaveData.GetInvertWeavingKey();
		
		// Subscribes to the static purchase events. OnDisable removes the same three handlers, so
		// a disabled handler no longer reacts to purchases.
		PurchaseManager.sPurchaseSuccessful	+= OnInAppPurchaseSuccessful;
		PurchaseManager.sPurchaseFailed		+= OnInAppPurchaseFailed;
		PurchaseManager.sPurchaseCancelled	+= OnInAppPurchaseCancelled;
	}

	/***************************************************************
	Finalize
***************************************************************/
	void OnDisable() {
		PurchaseManager.sPurchaseSuccessful	-= OnInAppPurchaseSuccessful;
		PurchaseManager.sPurchaseFailed		-= OnInAppPurchaseFailed;
		PurchaseManager.sPurchaseCancelled	-= OnInAppPurchaseCancelled;
	}
	
	/// <summary>
	/// Hides each object by setting its scale to zero. The objects stay active and can still be
	/// found by tag.
	/// </summary>
	void HideByTag(string tag) {
		GameObject[] gos = GameObject.FindGameObjectsWithTag(tag);
		foreach(GameObject go in gos) {
			go.transform.localScale = Vector3.zero;
		}
	}

	/***************************************************************
	Initialize
***************************************************************/
	void Awake() {
		// Must run before other scripts use GUIEventHandler.instance.
		instance = this;
		
		if(Application.isPlaying) {
			// Skipped when not in play mode, so objects tagged "iOS" keep their scale while the
			// scene is being edited.
			HideByTag("iOS");
		}
		
		// In the paid version, everything tagged "RemoveOnPaidVer" is destroyed when the scene
		// starts.
		if(SaveData.IsPaidApp()) {
			CommonAction.SafeDestroyWithTag("RemoveOnPaidVer");
		}
		
		// disable debug things
		GameObject go = GameObject.Find("PlayMakerGUI");
		if(null != go) {
			PlayMakerGUI pmg = go.GetComponent<PlayMakerGUI>();
			if(null != pmg) {
				pmg.drawStateLabels	= false;
				pmg.drawGizmos		= false;
			}
		}

		CommonAction.SafeDestroyWithTag("EditorOnly");
	}
	
	
	
	// PlayMakerGlobalScript Response
	// ============================================================
	void OnMegaPunch() {
		GameManager.instance.DoMegaPunch();
	}
	void OnLeftJab() {
		// Without inversion, the left jab asks for DoWeaving(true) and the right jab asks for
		// DoWeaving(false). When _invertWeavingKey is set, these are swapped.
		if(_invertWeavingKey) {
			GameManager.instance.DoWeaving(false);
		}
		else {
			GameManager.instance.DoWeaving(true);
		}
	}
	void OnRightJab() {
		if(_invertWeavingKey) {
			GameManager.instance.DoWeaving(true);
		}
		else {
			GameManager.instance.DoWeaving(false);
		}
	}

	void OnLeftHook() {}
	void OnLeftUppercut() {}
	void OnRightHook() {}
	void OnLeftHookDown() {
		_downedHookLeft = true;
	}
	void OnLeftHookUp() {
		_downedHookLeft = false;
	}
	void OnRightHookDown() {
		_downedHookRight = true;
	}
	void OnRightHookUp() {
		_downedHookRight = false;
	}
	void OnRightUppercut() {}
	
	
	// ============================================================
	void OnResultRetry() {
		// Flashes and in-game effects are cleared on every call, including the call that only
		// starts the ad. The call that comes back from the ad therefore finds them already
		// cleared.
		AudienceManager.instance.StopFlashes();
		CommonAction.SafeDestroyWithTag("InGameEffect");
		
		
		// Free version, first press: _showAD is false, so the ad starts with "OnResultRetry" as
		// its callback and the flag becomes true. The callback finds true, clears it and retries
		// the match. The paid version always retries at once.
		if(SaveData.IsPaidApp() || _showAD) {
			_showAD = false;
			GameManager.instance.curGameMode.ShowHideUI();
			GameManager.instance.curGameMode.OnRetryMatch();
		}
		else {
			_showAD = true;
			_adPanel.Begin(this, "OnResultRetry");
		}
	}
	void OnResultScoreAnimEnd() {
		GameManager.instance.curGameMode.OnResultScoreAnimEnd();
	}
	
	/// <summary>
	/// Ends the current game before opening the shop. A career match is recorded as CAREER_MANAGE,
	/// so leaving the shop goes to league management and not back into the match. The empty panel
	/// name means no panel is restored.
	/// </summary>
	public void GotoStoreOnResult() {
		AudienceManager.instance.StopFlashes();
		CommonAction.SafeDestroyWithTag("InGameEffect");
		GameManager.instance.EndGame();
		
		GameModeID gameMode = GameManager.instance.curGameMode.modeID;
		if(gameMode == GameModeID.CAREER) {
			gameMode = GameModeID.CAREER_MANAGE;
		}
		GotoStore(gameMode, string.Empty);
	}
	public void GotoStore() {
		// Records the current mode and the current panel's name as the return point.
		// UIPanelManager.CurrentPanel must be non-null here.
		GotoStore(GameManager.instance.curGameMode.modeID, UIPanelManager.instance.CurrentPanel.name);
	}
	/// <summary>
	/// The return point is saved before the mode changes to SHOP. Any popup still showing is closed
	/// first.
	/// </summary>
	protected void GotoStore(GameModeID mode, string panel) {
		prevMode = mode;
		prevPanelName = panel;
		
		EndPopup();
		GameManager.instance.SelectMode(GameModeID.SHOP);
		Debug.Log(string.Format("GotoStore : {0} - {1}", mode.ToString(), panel));
	}
	
	public void OnResultNext() {
		// Uses the same ad alternation as OnResultRetry, with "OnResultNext" as the callback that
		// the ad panel calls.
		if(SaveData.IsPaidApp() || _showAD) {
			_showAD = false;
			GameManager.instance.curGameMode.OnResultNext();
		}
		else {
			_showAD = true;
			_adPanel.Begin(this, "OnResultNext");
		}
	}
	/// <summary>
	/// The mode argument is not used. Every caller gets the full-version popup, and in the paid
	/// version that popup returns without showing anything.
	/// </summary>
	public void OnFreeAppLimit(GameModeID mode) {
		OnPopupFullVer();
	}

	public void OnMainItem() {
		// This is the help-tip pattern used by several menu handlers. The first time, PopupHelp
		// shows the tip and returns true, and this method is the tip's OK callback. Pressing OK
		// therefore calls the method again, and this time the saved counter makes PopupHelp return
		// false, so the mode change goes ahead.
		if(PopupHelp("Costume", StringTable.StringId.StartupTip_Mode_CostumeStore
				, new UIMessageBox.Func1(OnMainItem)))
			return;

		FlurryHelper.OnSelectMode(FlurryHelper.eGameMode.MODE_COSTUME_SHOP);
		GameManager.instance.ChangeMode(GameModeID.SHOP);
	}
	public void PurchaseLevelUp() {
		GameManager.instance.PurchaseLevelUp();
	}
	
	public void OnMainItemBuy() {
		// Needs a selected item whose concrete type is UIShopItem, because its itemInfo is passed
		// to BuyItem.
		if(null == selectedShopItem) {
			Debug.Log("No Selected Item");
			return;
		}
		
		UIShopItem uiShopItem = selectedShopItem as UIShopItem;
		GameManager.instance.BuyItem(uiShopItem.itemInfo);
	}
	public void OnShopItemLevelLimit(int minLevel) {
		UIMessageBox mb = UIMessageBox.instance;
		if (null == mb) {
			return;
		}

		// The localized format receives minLevel as its only argument. Yes opens the level-up
		// purchase popup and No closes the popup.
		string strFormat = StringTable.instance.GetItem(StringTable.StringId.Shop_ItemLevelLmit);
		string strMsg = string.Format(strFormat, minLevel);
		mb.Begin(
					new UIMessageBox.Func1(this.PopupLevelUp)
				, new UIMessageBox.Func1(this.EndPopup)
				, string.Empty
				, strMsg
				, UIMessageBox.MessageType.YESNO
				);
	}
	public void OnShopSkillMaxLevel() {
		UIMessageBox mb = UIMessageBox.instance;
		if (null == mb) {
			return;
		}

		string strMsg = StringTable.instance.GetItem(StringTable.StringId.Shop_Skill_MaxLevel);
		mb.Begin(string.Empty, strMsg);
	}
	public void OnShopSkillStatusLimit() {
		UIMessageBox mb = UIMessageBox.instance;
		if (null == mb) {
			return;
		}

		string strMsg = StringTable.instance.GetItem(StringTable.StringId.Shop_Skill_StatusLimit);
		// Yes sends the player to the training panel to raise stats. No just closes the popup.
		mb.Begin(
					new UIMessageBox.Func1(this.OnShopSkillStatusLimitYes)
				, new UIMessageBox.Func1(this.OnShopSkillStatusLimitNo)
				, string.Empty
				, strMsg
				, UIMessageBox.MessageType.YESNO
				);
	}
	public void OnShopSkillStatusLimitYes() {
		GameManager.instance.ChangeMode(GameModeID.MENU, "Panel_Main_Play_Career_Training");
	}
	public void OnShopSkillStatusLimitNo() {
		EndPopup();
	}
	
	public void OnInAppPurchaseSuccessful(PurchaseItemData item) {
		// Delivered to the current panel and to any open popup, along with their children, without
		// needing a receiver. The success message follows.
		instance.BroadcastMessageToCurrentPanel("OnPurchaseSuccess");

		string strMsg = StringTable.instance.GetItem(StringTable.StringId.Shop_InAppPurchase_Success);
		UIMessageBox.instance.Begin(
				string.Empty
			,	strMsg
		);
	}
	public void OnInAppPurchaseFailed(string msg) {
		// The message text comes straight from the purchase manager and is shown with an empty
		// title.
		UIMessageBox.instance.Begin(
				string.Empty, msg);
	}
	public void OnInAppPurchaseCancelled() {
		// A cancelled purchase only closes the popup, without showing a message.
		EndPopup();
	}
	
	public void OnBuySkillSuccess() {
		UIPanelBase panel = _uiPanelManager.CurrentPanel;
		if(null != panel) {
			// Unlike BroadcastMessageToCurrentPanel, this SendMessage reaches only the panel
			// object itself. It also uses Unity's default option, which reports an error if
			// nothing receives it.
			panel.SendMessage("OnPurchaseSuccess");
		}
	
		UIMessageBox mb = UIMessageBox.instance;
		if(null != mb) {
			string strMsg = StringTable.instance.GetItem(StringTable.StringId.Shop_Success);
			mb.Begin((UIMessageBox.Func1)null
				, (UIMessageBox.Func1)null
				, string.Empty
				, strMsg
				, UIMessageBox.MessageType.OK);
		}
	}
	public void OnSelectSkillUntrained() {
		UIMessageBox mb = UIMessageBox.instance;
		if(null != mb) {
			string strMsg = StringTable.instance.GetItem(StringTable.StringId.Common_SelectSkill_Untrained);
			mb.Begin(new UIMessageBox.Func1(OnPopupSelectSkillUntrainedYes)
				, new UIMessageBox.Func1(OnPopupSelectSkillUntrainedNo)
				, string.Empty
				, strMsg
				, UIMessageBox.MessageType.YESNO);
		}
	}
	public void OnPopupSelectSkillUntrainedYes() {
		// Yes opens the shop with the current mode and panel as the return point, then shows the
		// skill shop panel.
		instance.GotoStore();
		instance.BringInShopSkillPanel();
	}
	public void OnPopupSelectSkillUntrainedNo() {
		// No reopens the skill selection popup so the player can pick again.
		PopupSkillSelect();
	}
	
	
	public void OnAlreadyPurchased() {
		UIMessageBox mb = UIMessageBox.instance;
		if (null == mb)
			return;

		mb.Begin(StringTable.StringId.Shop_AlreadyPurchased);
	}
	public void OnDuplicatedSetItem() {
		UIMessageBox mb = UIMessageBox.instance;
		if (null == mb) {
			return;
		}

		string strMsg = StringTable.instance.GetItem(StringTable.StringId.Shop_DuplicatedSetItem);
		mb.Begin(
					new UIMessageBox.Func1(this.OnDuplicatedSetItemOK)
				, new UIMessageBox.Func1(this.OnDuplicatedSetItemCancel)
				, string.Empty
				, strMsg
				, UIMessageBox.MessageType.OKCANCEL
				);
	}
	public void OnDuplicatedSetItemOK() {
		// Buys the selected item only if its data is a SetItemInfo, passing true as BuyItem's
		// second argument. In every other case the popup is simply closed.
		SetItemInfo setItem = (null == selectedShopItem)? null : selectedShopItem.data as SetItemInfo;
		if(null == setItem) {
			EndPopup();
			return;
		}
		GameManager.instance.BuyItem(setItem, true);
	}
	public void OnDuplicatedSetItemCancel() {
		EndPopup();
	}
	public void OnNotAvailableItem() {
		UIMessageBox mb = UIMessageBox.instance;
		if (null == mb)
			return;
		
		mb.Begin(StringTable.StringId.Shop_NotAvailableItem);
	}
	
	public void OnOnlyForSetItem() {
		UIMessageBox mb = UIMessageBox.instance;
		if (null == mb)
			return;
		
		mb.Begin(StringTable.StringId.Shop_SetOnly_POP_Desc);
	}
	
	public void OnNotEnoughMoney(bool cash) {
		UIMessageBox mb = UIMessageBox.instance;
		if (null == mb) {
			return;
		}

		// cash true offers the cash purchase popup, and false offers the coin purchase popup. In
		// both cases No calls the message box's BringInPrevPanel.
		if (cash) {
			string strMsg = StringTable.instance.GetItem(StringTable.StringId.Shop_NotEnoughCash);
			mb.Begin(
						new UIMessageBox.Func1(this.PopupBuyCash)
					, new UIMessageBox.Func1(mb.BringInPrevPanel)
					, string.Empty
					, strMsg
					, UIMessageBox.MessageType.YESNO
					);
		} else {
			string strMsg = StringTable.instance.GetItem(StringTable.StringId.Shop_NotEnoughMoney);
			mb.Begin(
						new UIMessageBox.Func1(this.PopupBuyCoins)
					, new UIMessageBox.Func1(mb.BringInPrevPanel)
					, string.Empty
					, strMsg
					, UIMessageBox.MessageType.YESNO
					);
		}
	}
	
	public void OnNotEnoughCoco() {
		// In this handler's terms, Coco is the cash currency and Coin is the game money.
		OnNotEnoughMoney(true);
	}
	public void OnNotEnoughCoin() {
		OnNotEnoughMoney(false);
	}
	
	public void OnBoughtBoost() {
		BroadcastMessageToCurrentPanel("OnPurchaseSuccess");

		UIMessageBox mb = UIMessageBox.instance;
		if(null != mb) {
			mb.Begin(
						StringTable.StringId.Shop_Success
					);
		}
	}

	public void OnBoughtItem() {
		BroadcastMessageToCurrentPanel("OnPurchaseSuccess");

		UIMessageBox mb = UIMessageBox.instance;
		if(null != mb) {
			string strMsg = StringTable.instance.GetItem(StringTable.StringId.Shop_Success);
			// The OK button's callback is chosen when the dialog opens. If achievements are
			// complete and waiting, it shows them one by one; otherwise it runs the current mode's
			// notice check.
			if(GameManager.instance.hasCompleteAchievements) {
				mb.Begin(
							new UIMessageBox.Func1(this.PopupAchievementComplete)
						,	null
						,	string.Empty
						, strMsg
						, UIMessageBox.MessageType.OK
						);
			} else {
				mb.Begin(
							new UIMessageBox.Func1(GameManager.instance.curGameMode.CheckPopupNotice)
						,	null
						,	string.Empty
						, strMsg
						, UIMessageBox.MessageType.OK
						);
			}
		}
	}
	
	public void OnTrainingBuy() {
		if(null == selectedShopItem) {
			Debug.Log("No Selected Item");
			return;
		}
				
		UIShopItem uiShopItem = selectedShopItem as UIShopItem;
		// Has the same precondition as OnMainItemBuy: the selected item must be a UIShopItem.
		GameManager.instance.Train(uiShopItem.itemInfo);
	}
	public void OnTrainingNotAvailable() {
		UIMessageBox mb = UIMessageBox.instance;
		if (null == mb)
			return;
		
		mb.Begin(StringTable.StringId.Training_NotAvailable);
	}
	public void OnTrainingLimit(bool total) {
		UIMessageBox mb = UIMessageBox.instance;
		if (null == mb)
			return;
		
		string strMsg = string.Empty;

		// The total limit message is formatted with Constants._trainLimitTotal. The per-stat
		// message has no arguments.
		if(total) {
			string strFormat = StringTable.instance.GetItem(StringTable.StringId.Training_TotalLimitOver);
			strMsg = string.Format(strFormat, Constants.instance._trainLimitTotal);
		}
		else {
			strMsg = StringTable.instance.GetItem(StringTable.StringId.Training_LimitOver);
		}
		
		mb.Begin(string.Empty, strMsg);
	}
	public void OnTrainingSuccess(StatUpgradeInfo before, StatUpgradeInfo after) {
		if(null != curTrainingPoint) {
			// The training point text is refreshed first, and only when one has been registered
			// through curTrainingPoint.
			curTrainingPoint.Refresh();
		}
		
		// Requires a current panel. The message needs a receiver on the panel object, because the
		// default SendMessage option is used.
		UIPanelManager.instance.CurrentPanel.SendMessage("OnTrainingSuccess");
		
		float delay = 0.0f;
		float gap = 1.0f;
		
		Scheduler scheduler = Scheduler.instance;
		// This walks every stat type from HEALTH up to but not including TOTAL_COUNT. Only changed stats
		// that have a text effect get a scheduled floating text, each one gap later than the last.
		// With three changed stats the delays are 0, 1 and 2 seconds, and stats that are skipped
		// do not use up a slot.
		for(StatUpgradeInfo.Type type = StatUpgradeInfo.Type.HEALTH ; type < StatUpgradeInfo.Type.TOTAL_COUNT ; ++type) {
			int before_value = before.GetValue(type);
			int after_value = after.GetValue(type);
			if(before_value == after_value) {
				continue;
			}
			
			GameObject go_textEffect = Constants.instance.textEffectsTraining.GetValue(type);
			if(null == go_textEffect)
				continue;
			
			// The text is built from the difference between the two values. For example, a stat
			// that goes from 12 to 15 is passed as 3.
			string msg = GameEventHandler.GetTrainingResultString(type, after_value - before_value);
			TextEffectOperation op = new TextEffectOperation(go_textEffect, Constants.instance.guiCamera, msg, false);
			scheduler.AddOperation(op, delay);
			
			delay += gap;
		}
	}
	
	public void OnStatusUpgrade() {
		BroadcastMessageToCurrentPanel("OnStatusUpgrade");
	}

	
	public bool PopupHelp(string helpName, StringTable.StringId helpString, UIMessageBox.Func1 func) {
		// The saved key is "ShowHelp/" plus helpName, so each tip is tracked separately. Leagues
		// use their id as the name.
		string keyName = string.Format("ShowHelp/{0}", helpName);
		
		int count = SaveData.GetEventCount(keyName);
		if(0 < count) {
			return false;
		}
		
		// The counter is written before the tip appears, so the tip is shown only once per saved
		// counter, whichever button closes it. Example: on the first call the count is 0, it is
		// set to 1 and the method returns true; later calls read 1 and return false.
		SaveData.SetEventCount(keyName, 1);
		string strMessage = StringTable.instance.GetItem(helpString);
		UIMessageBox.instance.Begin(
				func
			,	new UIMessageBox.Func1(this.EndPopup)
			,	string.Empty
			,	strMessage
			,	UIMessageBox.MessageType.OK
			);
		return true;
	}
	
	void OnMainPlay() {
		// The association is reloaded, when one exists, before the play panel appears.
		if(GameManager.theAssociation != null )  {
			GameManager.theAssociation.Load();
		}
		BringInPlayPanel();
	}

	void OnMenuQuickMatch() {
		if(PopupHelp("ArcadeMode", StringTable.StringId.StartupTip_Mode_Arcade
				, new UIMessageBox.Func1(OnMenuQuickMatch)))
			return;

		FlurryHelper.OnSelectMode(FlurryHelper.eGameMode.MODE_ARCADE);
		GameManager.instance.ChangeMode(GameModeID.QUICK_MATCH);
	}
	public void OnMenuPubMode() {
		// Uses the same help-tip pattern. After the tip, the mode change goes through
		// GameManager.ChangeToGravesMode and not ChangeMode.
		if(PopupHelp("GraveyardMode", StringTable.StringId.StartupTip_Mode_Graveyard
				, new UIMessageBox.Func1(OnMenuPubMode)))
			return;

		FlurryHelper.OnSelectMode(FlurryHelper.eGameMode.MODE_ZOMBIE);
		GameManager.instance.ChangeToGravesMode();
	}
	public void OnMenuPubModeEnableGameCenter() {
		// This is the Yes callback of OnGameCenterNeedAuthenticating. It turns the game center
		// setting on and then runs the graves mode entry again.
		EndPopup();
		SaveData.EnableGameCenter(true);
		OnMenuPubMode();
	}

	public void OnMenuShopSkill() {
		if(PopupHelp("Skill", StringTable.StringId.StartupTip_Mode_SkillStore
				, new UIMessageBox.Func1(OnMenuShopSkill)))
			return;

		FlurryHelper.OnSelectMode(FlurryHelper.eGameMode.MODE_SKILL_SHOP);
		GameManager.instance.ChangeMode(GameModeID.MENU, "Panel_Main_Shop_Skill");
	}
	
	public void OnMenuTraining() {
		if(PopupHelp("Training", StringTable.StringId.StartupTip_Mode_TrainingCenter
				, new UIMessageBox.Func1(OnMenuTraining)))
			return;

		FlurryHelper.OnSelectMode(FlurryHelper.eGameMode.MODE_TRAINING);
		GameManager.instance.ChangeMode(GameModeID.MENU, "Panel_Main_Play_Career_Training");
	}
	public void OnShopItemBack() {
		// NONE means the shop was not entered through GotoStore, so the general menu mode is used.
		// Otherwise the saved mode is selected and the saved panel is brought in once, and then
		// the panel name is cleared.
		if(prevMode == GameModeID.NONE) {
			GameManager.instance.ChangeToMenuMode();
		} else {
			GameManager.instance.SelectMode(prevMode);
			if(!string.IsNullOrEmpty(prevPanelName)) {
				UIPanelManager.instance.BringIn(prevPanelName);
				prevPanelName = string.Empty;
			}
			// After one return, prevMode becomes MENU. A later back press with no new GotoStore
			// therefore selects MENU mode and brings in no saved panel.
			prevMode = GameModeID.MENU;
		}
	}

	public void OnMenuSilverLeague() {
		// Entry 0 of Constants.leagues is the silver league, and the gold handler uses entry 1.
		// The league manager is loaded before the checks so that the awarding and finished flags
		// are current.
		selectedLeague = Constants.instance.leagues[0];
		
		GameManager.leagueManager.Load();
		
		// The checks run in a fixed order: free-version or lock block, then the one-time tip, then
		// awarding, then an unfinished league. Only when none of these stops the flow does a new
		// league start. Each check that shows something returns true and ends this handler.
		if(CheckLeagueAvailable())
			return;

		if(PopupHelp(selectedLeague.id, StringTable.StringId.StartupTip_Mode_SilverLeague
				, new UIMessageBox.Func1(OnMenuSilverLeague)))
			return;

		FlurryHelper.OnSelectMode(FlurryHelper.eGameMode.MODE_SILVER);
		
		if(CheckLeagueAwarding())
			return;

		if(CheckLeagueContinue(selectedLeague))
			return;
		
		OnLeagueNew();
	}
	public void OnMenuGoldLeague() {
		selectedLeague = Constants.instance.leagues[1];
		
		GameManager.leagueManager.Load();
		
		if(CheckLeagueAvailable())
			return;

		if(PopupHelp(selectedLeague.id, StringTable.StringId.StartupTip_Mode_GoldLeague
				, new UIMessageBox.Func1(OnMenuGoldLeague)))
			return;

		FlurryHelper.OnSelectMode(FlurryHelper.eGameMode.MODE_GOLD);
		
		if(CheckLeagueAwarding())
			return;

		if(CheckLeagueContinue(selectedLeague))
			return;
		
		OnLeagueNew();
	}
	
	public bool CheckLeagueAwarding() {
		// When an award is pending, the game goes to award mode before any league can be continued
		// or started.
		if(GameManager.leagueManager.isAwarding) {
			GameManager.instance.ChangeToAwardMode();
			return true;
		}
		return false;
	}
	public bool CheckLeagueAvailable() {
		// Returns true when it has shown a blocking popup. This happens for the free-version
		// career limit first, and then for a league that is not unlocked in the save data.
		if(!GameManager.instance.IsPlayable(GameModeID.CAREER)) {
			OnFreeAppLimit(GameModeID.CAREER);
			return true;
		}
		if(!SaveData.GetLeagueUnlocked(selectedLeague.id)) {
			PopupLeagueLocked(selectedLeague);
			return true;
		}
		return false;
	}

	public bool CheckLeagueContinue(LeagueInfo selected) {
		LeagueManager lgManager = GameManager.leagueManager;
		// Only an unfinished league blocks the flow. If the unfinished league has a different id
		// from the selected one, the player is warned about abandoning it. If it is the same
		// league, the continue panel is offered. Either way it returns true.
		if(!lgManager.finished) {
			if(selected.id != lgManager.leagueID) {
				PopupLeagueAbandon();
			}
			else {
				PopupLeagueContinue();
			}
			return true;
		}
		return false;
	}
	
	public void PopupLeagueAbandon() {
		LeagueManager lgManager = GameManager.leagueManager;
		UIMessageBox mb = UIMessageBox.instance;
		EndPopup();
		
		string strFormat = StringTable.instance.GetItem(StringTable.StringId.WorldSeries_AbandonWarning);
		// The warning names the league that is currently running, taken from the league manager,
		// not the league just selected.
		string strMsg = string.Format(strFormat, lgManager.leagueInfo.displayName);
		mb.Begin(
					new UIMessageBox.Func1(this.OnLeagueAbandon)
				, new UIMessageBox.Func1(this.EndPopup)
				, string.Empty
				, strMsg
				, UIMessageBox.MessageType.YESNO
				);
	}
	public void PopupLeagueLocked(LeagueInfo league) {
		EndPopup();
		
		string strFormat = StringTable.instance.GetItem(StringTable.StringId.WorldSeries_LockedLeague);
		string strMsg = string.Format(strFormat, league.boxerForUnlock);
		UIMessageBox.instance.Begin(
				string.Empty
			,	strMsg
			);
 	}
	
	public void OnLeagueAbandon() {
		// Yes on the abandon warning drops the running league and then starts selectedLeague in
		// league mode.
		GameManager.instance.AbandonLeague();
		EndPopup();
		
		if(null == selectedLeague)
			return;
		
		GameManager.instance.NewLeague(selectedLeague);
		GameManager.instance.ChangeToLeagueMode();
	}
	
	public void PopupLeagueContinue() {
		EndPopup();
		BeginPopup(worldSeriesUI.continuePanel);
	}
	void OnTryToAbandonLeague() {
		EndPopup();
	}
	void OnAbandonLeague() {
		// Does the same as OnLeagueAbandon, but closes the popup before abandoning instead of
		// after.
		EndPopup();
		GameManager.instance.AbandonLeague();
		
		if(null == selectedLeague)
			return;
		
		GameManager.instance.NewLeague(selectedLeague);
		GameManager.instance.ChangeToLeagueMode();
	}
	void OnLeagueContinue() {
		EndPopup();
		GameManager.instance.ChangeToLeagueMode();
	}
	void OnLeagueNew() {
		EndPopup();
		if(null == selectedLeague)
			return;
		
		GameManager.instance.NewLeague(selectedLeague);
		GameManager.instance.ChangeToLeagueMode();
	}

	
	void OnMenuWorldSeries() {
		if(!GameManager.instance.IsPlayable(GameModeID.CAREER)) {
			OnFreeAppLimit(GameModeID.CAREER);
			return;
		}
		
		LeagueManager lgManager = GameManager.leagueManager;
		lgManager.Load();
		
		// A finished league shows the league selection panel. A pending award switches to award
		// mode. Anything else is a league in progress, so the continue popup is offered.
		if(lgManager.finished) {
			UIPanel panel = instance.worldSeriesUI.leagueSelectPanel;
			UIPanelManager.instance.BringIn(panel);
		} else if(lgManager.isAwarding) {
			GameManager.instance.SelectMode(GameModeID.AWARD);
		} else {
			OnPopupContinueLeague();
		}
	}

	void OnPopupContinueLeague() {
		EndPopup();
		BeginPopup(worldSeriesUI.continuePanel);
	}

	public void OnWorldSeriesCure() {
		// The result comes back through OnWorldSeriesCureResult with a string id.
		GameManager.instance.CureCondition();
	}
	public void OnWorldSeriesCureResult(StringTable.StringId result) {
		EndPopup();
		
		UIMessageBox mb = UIMessageBox.instance;
		if(null == mb) {
			Debug.LogError("No MessageBox UI");
			return;
		}
		
		string strMsg = StringTable.instance.GetItem(result);
		
		// The result text is looked up from the given id. Pressing OK returns to the world series
		// panel held by the fight-result-next UI.
		mb.Begin(new UIMessageBox.Func1(this.BringInWorldSeriesPanel)
			, null
			, string.Empty
			, strMsg
			, UIMessageBox.MessageType.OK);
	}
	public void BringInWorldSeriesPanel() {
		_uiPanelManager.BringIn(_FightResultNext._WorldSeries);
	}
	public void BringInTitlePanel() {
		_uiPanelManager.BringIn("A_Title");
	}
	public void BringInPlayPanel() {
		_uiPanelManager.BringIn("Panel_Main_Play");
	}
	public void BringInCornerPanel() {
		_uiPanelManager.BringIn("Panel_InGame_Corner");
	}
	public void BringInVsPanel() {
		// Needs both the player and the enemy athletes. Each rage gauge is shown or hidden from
		// isFeelAnger and then refreshed through UpdateRage.
		_uiPanelManager.BringIn(_InGameVS.mainPanel);
		
		GameManager gameManager		= GameManager.instance;
		Athlete playerAthlete		= gameManager.player;
		Athlete enemyAthlete		= gameManager.enemy;

		instance.ShowRageGauge(playerAthlete, playerAthlete.isFeelAnger);
		instance.ShowRageGauge(enemyAthlete, enemyAthlete.isFeelAnger);

		instance.UpdateRage(playerAthlete);
		instance.UpdateRage(enemyAthlete);
	}
	public void BringInShopSkillPanel() {
		_uiPanelManager.BringIn("Panel_Main_Shop_Skill");
	}
	

	void OnMatchStart() {
		GameManager.instance.curGameMode.OnMatchStart();
	}

	// Select Quick Match Enemy
	void OnQuickPlaySelectPrev() {
		GameManager.instance.SelectPrevEnemy();
	}
	void OnQuickPlaySelectNext() {
		GameManager.instance.SelectNextEnemy();
	}

	void OnDeleteBoxer() {
		UIMessageBox mb = UIMessageBox.instance;
		if (null == mb) {
			return;
		}

		string strMessage = StringTable.instance.GetItem(StringTable.StringId.Register_DeletePopup);
		mb.Begin(
					new UIMessageBox.Func1(this.OnDeleteBoxerOK)
				, new UIMessageBox.Func1(this.EndPopup)
				, string.Empty
				, strMessage
				, UIMessageBox.MessageType.YESNO
				);
	}

	void OnDeleteBoxerOK() {
		UIMessageBox mb = UIMessageBox.instance;
		if (null == mb) {
			return;
		}

		string boxerName = GameManager.theAssociation.GetBoxerName(GameManager.instance.curEnemyIndex);
		// keepTournament is true when the league manager has no entry under this boxer's name.
		bool keepTournament = (GameManager.leagueManager.GetEntryByName(boxerName) == null)? true : false;
		GameManager.theAssociation.Delete(boxerName, keepTournament);
		// The enemy at the current index is selected again because the deleted boxer's slot no
		// longer exists, and the message then names the deleted boxer.
		GameManager.instance.SelectEnemy(GameManager.instance.curEnemyIndex); // restart for index is vanished
		
		string strFormat = StringTable.instance.GetItem(StringTable.StringId.Register_DeleteSuccess);
		string strMessage = string.Format(strFormat, boxerName);
		mb.Begin(string.Empty, strMessage);
	}

	void OnPopupCareerNewYes() {
		EndPopup();
		
		if(null == selectedLeague)
			return;
		
		GameManager.instance.NewLeague(selectedLeague);
		GameManager.instance.ChangeToLeagueMode();
	}
	
	public void BringLeaguePanel() {
		// The ranking is updated before the panel is brought in, so the panel opens with current
		// data.
		UIRankingPanel pRankingPanel = instance.rankingUI.panel;
		pRankingPanel.UpdateRanking();
		
		_uiPanelManager.BringIn(pRankingPanel);
	}

	void OnPopupCareerNewNo() {		
		EndPopup();
		
		UIPanel panel = instance.worldSeriesUI.leagueSelectPanel;
		UIPanelManager.instance.BringIn(panel);
	}

	public void OnPopupLevelStatus() {
	}
	
	public void OnPopupAchievementCompleteOK() {
		EndPopup();
		GameManager.instance.achievementManager.ClearCompletes();
		GameManager.instance.EndGame();
		_uiPanelManager.BringIn("Panel_Main_Achievement");
	}

	void OnLeagueNextMatch() {
		// An award pending takes priority. Next comes the cure warning when the league needs a
		// cure, and otherwise the next career match starts.
		if(GameManager.leagueManager.isAwarding) {
			GameManager.instance.SelectMode(GameModeID.AWARD);
		} else {
			if(GameManager.leagueManager.isNeedCure) {
				PopupCureWarning();
			} else {
				GameManager.instance.SelectMode(GameModeID.CAREER);
			}
		}
	}

	void OnQuickMatchBack() {
		GameManager.instance.SelectMode(GameModeID.MENU);
	}
	void OnZombieMatchBack() {
		GameManager.instance.SelectMode(GameModeID.MENU);
	}
	void OnLeagueNextMatchBack() {
		GameManager.instance.SelectMode(GameModeID.CAREER_MANAGE);
	}
	void OnWorldSeriesMenuBack() {
		GameManager.instance.SelectMode(GameModeID.MENU);
	}

	public void OnMenuStats() {
		// The player's saved name and country flag are written into the stats UI before the menu
		// switches to the stats panel. Each is skipped when its widget is missing.
		if(null != mainStatsUI.name) {
			string playerName = SaveData.GetPlayerName();
			mainStatsUI.name.Text = playerName;
		}
		if(null != mainStatsUI.flag) {
			SetFlagCountry(mainStatsUI.flag, SaveData.GetPlayerCountry());
		}
		
		GameManager.instance.ChangeMode(GameModeID.MENU, "Panel_Main_Stats");
	}

	public void OnMainBoxerReg() {
		// The one-time tip comes first, then the free-version check for REGISTER mode, and only
		// then the mode change.
		if(PopupHelp("Challenger", StringTable.StringId.StartupTip_Mode_ChallangerCreate
				, new UIMessageBox.Func1(OnMainBoxerReg)))
			return;

		GameModeID gameMode = GameModeID.REGISTER;
		if(!GameManager.instance.IsPlayable(gameMode)) {
			OnFreeAppLimit(gameMode);
			return;
		}
		
		FlurryHelper.OnSelectMode(FlurryHelper.eGameMode.MODE_REGISTER);
		GameManager.instance.ChangeMode(gameMode);
	}
	
	public void OnMainBoxerRegBack() {
		GameManager.instance.ChangeMode(GameModeID.MENU);
	}

	public void OnRegisterPreviewOK() {
		Athlete enemy = GameManager.instance.enemy;
		
		// Any texture cached under the temporary face path is unloaded before DressUp reads that
		// path. OnRegisterPreview writes the face camera image to the same file.
		ResourceManager.UnloadTexture(TextureUtil.tempCacheFilePath);
		ShopData.instance.DressUp(enemy, ShopData.instance.currentWearings, TextureUtil.tempCacheFilePath);
		
		_uiPanelManager.BringIn("Panel_Main_Play_Boxer_Registration_Name");
	}

	public void OnRegisterPreview() {
		if(null == Constants.instance.faceCamera) {
			return;
		}
		
		// Does nothing when no face camera is configured.
		Constants.instance.faceCamera.Save(TextureUtil.tempCacheFilePath);
	}

	public void OnRegisterNameNext() {
		string strName = registerUI.name.text;
		
		BoxerAssociation pAssoc = GameManager.theAssociation;
		if(null == pAssoc) {
			Debug.Log("No Association!!!");
			return;
		}
		
		// Checks run in order and stop at the first failure: the association exists, the name
		// format, the minimum length, the maximum length, and whether the name is free. For
		// example, a name shorter than ID_MIN reports too-short even if it is also taken.
		if(false == GameManager.IsAvailableNameFormat(strName)) {
			OnRegisterInvalidFormatName();
			return;
		}
		
		if(strName.Length < Constants.ID_MIN) {
			OnRegisterNameTooShort();
			return;
		}
		if(strName.Length > Constants.ID_MAX) {
			OnRegisterNameTooLong();
			return;
		}
		
		if(!pAssoc.IsAvailableName(strName)) {
			OnRegisterNameConflict();
			return;
		}
		
		GameManager.instance.RandomEnemyStats();
		_uiPanelManager.BringIn("Panel_Main_Play_Boxer_Registration_Skin");
	}

	public void OnRegisterPickPhoto() {
		registerUI.customFace.PickPhoto();
	}



	public void PopupRegisterBoxer() {
		string strMessage = string.Empty;
		string strTitle = string.Empty;
		int fee = GameManager.theAssociation.registrationFee;
		// A fee of zero uses the free confirmation text. Any other fee is formatted into the paid
		// confirmation.
		if(0 == fee) {
			strMessage = StringTable.instance.GetItem(StringTable.StringId.Register_ConfirmForFree);
		}
		else {
			strMessage = string.Format(StringTable.instance.GetItem(StringTable.StringId.Register_Confirm), fee);
		}
	
		UIMessageBox.instance.Begin(
			new UIMessageBox.Func1(OnPopupRegisterBoxerYes)
			,new UIMessageBox.Func1(OnPopupRegisterBoxerNo)
			,strTitle
			,strMessage
			,UIMessageBox.MessageType.OKCANCEL);
	}

	public void OnPopupRegisterBoxerYes() {
		GameManager.instance.RegisterBoxer(registerUI.name.text);
	}
	public void OnPopupRegisterBoxerNo() {
		EndPopup();
	}

	public void OnRegisterBoxer() {
		string strName = registerUI.name.text;
		
		BoxerAssociation pAssoc = GameManager.theAssociation;
		if(null == pAssoc) {
			Debug.Log("No Association!!!");
			return;
		}
		
		if(false == GameManager.IsAvailableNameFormat(strName)) {
			OnRegisterInvalidFormatName();
			return;
		}
		
		if(strName.Length < Constants.ID_MIN) {
			OnRegisterNameTooShort();
			return;
		}
		if(strName.Length > Constants.ID_MAX) {
			OnRegisterNameTooLong();
			return;
		}
		
		if(!pAssoc.IsAvailableName(strName)) {
			OnRegisterNameConflict();
			return;
		}
		
		// Runs the same name checks as OnRegisterNameNext, then compares saved cash with the
		// association's fee. For example, 30 cash against a fee of 50 opens the not-enough-cash
		// dialog instead of the confirmation.
		int totalCash = SaveData.GetCoco();
		int needCash = pAssoc.registrationFee;
		if(totalCash < needCash) {
			OnNotEnoughMoney(true);
			return;
		}
		
		
		PopupRegisterBoxer();
	}

	public void OnRegisterBoxerSuccess() {
		// The current panel is dismissed before the mode's notice check runs.
		UIPanelManager.instance.Dismiss();
		
		GameManager.instance.curGameMode.CheckPopupNotice();
	}

	void OnMenuOption() {
		GameManager.instance.ChangeMode(GameModeID.MENU, "Panel_Main_Option");
	}

	public void UpdateHealthGauge(Athlete boxer) {
		// The player's boxer updates the 1P gauges and any other boxer updates the 2P gauges.
		bool isPlayer = GameManager.instance.IsPlayer(boxer);
		
		UIProgressBar dpGauge = isPlayer? _InGameVS.dp1P : _InGameVS.dp2P;
		UIProgressBar hpGauge = isPlayer? _InGameVS.hp1P : _InGameVS.hp2P;
		
		if(0.0f == boxer.curDP) {
			dpGauge.Value = 0;
		}
		else {
			// Both bars are divided by maxHP. A non-zero value is kept to at least one unit of the
			// bar's width so a sliver stays visible. For example, with width 200, curHP 1 and
			// maxHP 1000, the ratio 0.001 is raised to 0.005. Exactly zero empties the bar.
			dpGauge.Value = Mathf.Max(1.0f/dpGauge.width, boxer.curDP / boxer.maxHP);
		}
		
		if(0.0f == boxer.curHP) {
			hpGauge.Value = 0;
		}
		else {
			hpGauge.Value = Mathf.Max(1.0f/hpGauge.width, boxer.curHP / boxer.maxHP);
		}
	}
	public void ShowSuperArmorGauge(Athlete boxer, bool show) {
		bool isPlayer = GameManager.instance.IsPlayer(boxer);
		
		UIProgressBar armorGauge = isPlayer? _InGameVS._armor1P : _InGameVS._armor2P;
		if(show) {
			// When shown, the armor bar copies the HP bar's current value so the two line up. When
			// hidden, it is reset to 0.
			UIProgressBar hpGauge = isPlayer? _InGameVS._hp1P : _InGameVS._hp2P;
			armorGauge.Value = hpGauge.Value;
		}
		else {
			armorGauge.Value = 0;
		}
		
		armorGauge.Hide(!show);
	}
	
	public void UpdateRage(Athlete boxer) {
		bool isPlayer = GameManager.instance.IsPlayer(boxer);
		
		UIRageGauge rageGauge = isPlayer? _InGameVS.rage1P : _InGameVS.rage2P;
		// Only the player side has a mega punch button. For the enemy this stays null and only the
		// rage gauge is updated.
		UIMegaPunchButton megaPunchButton = isPlayer? _InGameVS.megaPunch : null;
		
		if(null != rageGauge) {
			rageGauge.Rage(boxer.isRage);
		}
		if(null != megaPunchButton) {
			megaPunchButton.Show(boxer.isMegaPunchActive);
		}
	}
	public void UpdateRageGauge(Athlete boxer) {
		bool isPlayer = GameManager.instance.IsPlayer(boxer);
		UIRageGauge rageGauge = isPlayer? _InGameVS.rage1P : _InGameVS.rage2P;
		// Copies the athlete's rageGauge value straight into the matching gauge.
		rageGauge.Value = boxer.rageGauge;
	}

	public void ShowRageGauge(Athlete boxer, bool show) {
		bool isPlayer = GameManager.instance.IsPlayer(boxer);
		
		UIRageGauge rageGauge = isPlayer? _InGameVS.rage1P : _InGameVS.rage2P;
		rageGauge.Show(show);
	}
	
	
	/***************************************************************
	Update gameMoney text
***************************************************************/
	public void UpdateGameMoneyText() {
		if(null == _uiPanelManager.CurrentPanel) {
			return;
		}
		
		// Refreshes every money text under the current panel. GetComponentsInChildren without
		// arguments skips inactive objects.
		GameMoneyTextMesh[] texts = _uiPanelManager.CurrentPanel.gameObject.GetComponentsInChildren<GameMoneyTextMesh>();
		
		foreach(GameMoneyTextMesh te in texts) {
			te.Refresh();
		}
	}

	public void SetFlagCountry(PackedSprite flag, string country) {
		if(null == flag) {
			return;
		}
		
		// A null or empty country plays the "wd" animation. Any other code is lower-cased to pick
		// the animation, so "KR" plays "kr".
		if(null == country || 0 == country.Length) {
			flag.PlayAnim("wd");
		}
		else {
			flag.PlayAnim(country.ToLower());
		}
	}
	
	public void OnInPreparation() {
		UIMessageBox.instance.Begin(StringTable.StringId.Common_InPreparation);
	}
	
	public void ShowResultNextPanel() {
		GameManager.instance.curGameMode.ShowResultNextPanel();
	}

	public void SkipGameResult() {
		GameManager.instance.curGameMode.SkipGameResult();
	}

	public void ShowResultPanel(bool win) {
		FightResultUI fightResult = _FightResult;
		
		// The current panel is dismissed first. Then the win or lose message and the three score
		// objects are spawned, and the current mode decides whether the retry button is shown.
		UIPanelManager.instance.Dismiss();

		GameObject originResultMessage = win? fightResult.win : fightResult.lose;
		CommonAction.CreateGameObjectAutoAttach(originResultMessage);
		CommonAction.CreateGameObjectAutoAttach(fightResult.offenseScore);
		CommonAction.CreateGameObjectAutoAttach(fightResult.defenseScore);
		CommonAction.CreateGameObjectAutoAttach(fightResult.bonusScore);
		
		GameManager.instance.curGameMode.ShowHideRetryButton(fightResult.retryButton, win);
	}

	public void ShowHideInputControlls(Transform groupRoot, bool show) {
		if(null == groupRoot) {
			return;
		}
		
		if(null != groupRoot.gameObject) {
			// Sets the active state of the whole hierarchy, and then switches each renderer found
			// under the root on or off.
			groupRoot.gameObject.SetActiveRecursively(show);
		}
		
		Renderer[] renders = groupRoot.GetComponentsInChildren<Renderer>();
		foreach(Renderer r in renders) {
			r.enabled = show;
		}
	}

	public void ShowPauseButton(bool show) {
		if(null == _InGameVS.pauseButton) {
			return;
		}
		
		// Hides the pause button by setting its scale to zero, not by deactivating it.
		_InGameVS.pauseButton.transform.localScale = (show)? Vector3.one : Vector3.zero;
	}
	
	public void OnProposePaidAppOK() {
		EndPopup();
	}
	
	public void OnPurchaseLevelUpMaxLimit() {
		UIMessageBox.instance.Begin(StringTable.StringId.Shop_MaxLevelLimit);
	}
	public void OnPurchaseLevelUpSuccess() {
		BroadcastMessageToCurrentPanel("OnPurchaseLevelUpSuccess");
	}
	
	public void RecommendSetItem() {
		string msg = StringTable.instance.GetItem(StringTable.StringId.Shop_SetItem_Recommend);
		// Yes tells the current panel to jump to the set item. No asks again whether to buy only
		// the part.
		UIMessageBox.instance.Begin(
				new UIMessageBox.Func1(this.OnRecommendSetItemYes)
				, new UIMessageBox.Func1(this.OnRecommendSetItemNo)
				, string.Empty
				, msg
				, UIMessageBox.MessageType.YESNO
				);
	}
	
	public void OnRecommendSetItemYes() {
		EndPopup();
		BroadcastMessageToCurrentPanel("OnShortcutSetItem");
	}

	public void OnRecommendSetItemNo() {
		string msg = StringTable.instance.GetItem(StringTable.StringId.Shop_SetItem_JustPart_Popup);
		UIMessageBox.instance.Begin(
				new UIMessageBox.Func1(this.OnBuyPartSetItemOK)
				, new UIMessageBox.Func1(instance.EndPopup)
				, string.Empty
				, msg
				, UIMessageBox.MessageType.YESNO
				);
	}

	public void OnBuyPartSetItemOK() {
		EndPopup();
		BroadcastMessageToCurrentPanel("OnBuyPartSetItemOK");
	}
	
	public void BeginPopup(UIPanelBase panel) {
		// Shows the background as well. Use the two-argument overload to dismiss the background
		// instead.
		BeginPopup(panel, true);
	}
	
	public void BeginPopup(UIPanelBase panel, bool showBG) {
		// show popup bg
		if(null != _PopupBgPanel) {
			// With showBG false, the background is sent back even if a previous popup showed it.
			if(showBG) {
				_PopupBgPanel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
				_PopupBgPanel.gameObject.SetActiveRecursively(true);
			} else {
				_PopupBgPanel.StartTransition(UIPanelManager.SHOW_MODE.DismissBack);
			}
		}
		
		// push current popup
		if(null != panel) {
			// Asking for the popup that is already current runs no transition. A different popup
			// dismisses the old one and takes its place, because only one popup is tracked at a
			// time.
			if(_CurrentPopup != panel) {
				if(null != _CurrentPopup) {
					_CurrentPopup.StartTransition(UIPanelManager.SHOW_MODE.DismissBack);
				}
				
				panel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
				panel.gameObject.SetActiveRecursively(true);
				
				_CurrentPopup = panel;
			}
		}
		
		// popup begin event
		if(null != UIPanelManager.instance.CurrentPanel) {
			// The current panel is told about the popup, and having no receiver is not an error.
			UIPanelManager.instance.CurrentPanel.SendMessage("OnBeginPopup", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void EndPopup() {
		// This can be called when no popup is open. It still dismisses the background and sends
		// OnEndPopup to the current panel, which is why many Yes and No callbacks call it without
		// checking.
		if(null != _PopupBgPanel) {
			_PopupBgPanel.StartTransition(UIPanelManager.SHOW_MODE.DismissBack);
		}
		
		if(null != _CurrentPopup) {
			_CurrentPopup.StartTransition(UIPanelManager.SHOW_MODE.DismissBack);
			_CurrentPopup = null;
		}
		if(null != UIPanelManager.instance.CurrentPanel) {
			UIPanelManager.instance.CurrentPanel.SendMessage("OnEndPopup", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void OnPopupFullVer() {
		// In the paid version this returns without showing anything.
		if(SaveData.IsPaidApp()) {
			return;
		}
		
		BeginPopup(_popupBuyFull);
		
	}
	public void PopupBuyCoins() {
		// The coin, cash, boost, skill-select and level-up popups all use the same pattern: create
		// from a resource tag once, then show through BeginPopup so they take the single popup
		// slot.
		if(null == _popupBuyCoin) {
			GameObject go = CreateFromResource("PopupGetCoin");
			_popupBuyCoin = go.GetComponent<UIPanelBase>();
		}
		
		BeginPopup(_popupBuyCoin);
	}
	
	public void PopupBuyCash() {
		if(null == _popupBuyCash) {
			GameObject go = CreateFromResource("PopupGetCash");
			_popupBuyCash = go.GetComponent<UIPanelBase>();
		}
		
		BeginPopup(_popupBuyCash);
	}
	
	public void PopupBuyCoinBoost() {
		if(null == _popupBuyCoinBoost) {
			GameObject go = CreateFromResource("PopupBoostCoin");
			_popupBuyCoinBoost = go.GetComponent<UIPanelBase>();
		}
		
		BeginPopup(_popupBuyCoinBoost);
	}
	
	public void PopupBuyXpBoost() {
		if(null == _popupBuyXpBoost) {
			GameObject go = CreateFromResource("PopupBoostXp");
			_popupBuyXpBoost = go.GetComponent<UIPanelBase>();
		}
		
		BeginPopup(_popupBuyXpBoost);
	}
	
	public void PopupHospital() {
		UIPopupHospital.instance.Begin();
	}
	
	public void PopupStatus() {
		// When the status popup finishes, it calls the current game mode's "CheckPopupNotice" by
		// name.
		PopupLevelStatus(GameManager.instance.curGameMode, "CheckPopupNotice");
	}
	
	public void PopupSkillSelect() {
		if(null == _popupSkillSelect) {
			GameObject go = CreateFromResource("PopupSkillSelect");
			_popupSkillSelect = go.GetComponent<UIPanelBase>();
		}
		
		BeginPopup(_popupSkillSelect);
	}
	
	public void PopupSkillUpgrade(SkillAttribute skill) {
		if(null == _popupSkillUpgrade) {
			GameObject go = CreateFromResource("PopupSkillUpgrade");
			_popupSkillUpgrade = go.GetComponent<UIPopupSkillUpgrade>();
		}
		
		// This popup is opened through its own Begin, so _CurrentPopup is not set on this path.
		// The same is true for the achievement and unlock popups below.
		_popupSkillUpgrade.Begin(skill);
	}
	
	public void PopupLevelStatus(MonoBehaviour scriptWithMethodToInvoke, string methodToInvoke) {
		// The status popup is given the callback target and method name before it is shown.
		_popupStatus.scriptWithMethodToInvoke = scriptWithMethodToInvoke;
		_popupStatus.methodToInvoke = methodToInvoke;
		BeginPopup(_popupStatus);
	}

	public void PopupAdvProVer() {
		UIMessageBox.instance.Begin("TEST", "프로버전을 사세요");
	}
	
	public void PopupAchievementComplete() {
		// Uses EndPopup on this handler as the callback to run when no completed achievement is
		// left.
		PopupAchievementComplete(this, "EndPopup");
	}
	
	public void PopupAchievementComplete(MonoBehaviour scriptWithMethodToInvoke, string methodToInvoke) {
		// Takes one completed achievement from the queue. When the queue is empty, the callback is
		// invoked by name right away through Invoke with no delay. A non-empty callback target
		// needs a non-null method name, because its Length is read.
		AchievementData complete = GameManager.instance.achievementManager.DequeueComplete();
		if(null == complete) {
			if(null != scriptWithMethodToInvoke && 0 < methodToInvoke.Length) {
				scriptWithMethodToInvoke.Invoke(methodToInvoke, 0.0f);
			}
			return;
		}
		
		UIPopupAchievementComplete.instance.Begin(complete, scriptWithMethodToInvoke, methodToInvoke);
	}
	
	public void PopupAchievementDesc(AchievementData achievement) {
		// A null achievement is ignored before the popup is created.
		if(null == achievement) {
			return;
		}
		
		if(null == _popupAchievement) {
			GameObject go = CreateFromResource("PopupAchievement");
			_popupAchievement = go.GetComponent<UIPopupAchievementInfo>();
		}
		
		_popupAchievement.Begin(achievement);
	}
	
	public void PopupLevelUp() {
		// At or above Constants.maxLevel, the max-level message is shown instead of the purchase
		// popup.
		if(SaveData.GetLevel() >= Constants.instance.maxLevel) {
			OnPurchaseLevelUpMaxLimit();
			return;
		}
		
		if(null == _popupLevelup) {
			GameObject go = CreateFromResource("PopupGetLevel");
			_popupLevelup = go.GetComponent<UIPanelBase>();
		}
		
		BeginPopup(_popupLevelup);
	}
	
	public void PopupUnlockedSkills(SkillAttribute skill, MonoBehaviour scriptWithMethodToInvoke, string methodToInvoke) {
		if(null == _popupUnlockedSkills) {
			GameObject go = CreateFromResource("PopupUnlockedSkills");
			_popupUnlockedSkills = go.GetComponent<UIPopupSkillUnlocked>();
		}
		
		_popupUnlockedSkills.Begin(skill, scriptWithMethodToInvoke, methodToInvoke);
	}
	
	public void PopupUnlockedItems(MonoBehaviour scriptWithMethodToInvoke, string methodToInvoke) {
		if(null == _popupUnlockedItems) {
			GameObject go = CreateFromResource("PopupUnlockedItems");
			_popupUnlockedItems = go.GetComponent<UIPopupUnlockedItems>();
		}
		_popupUnlockedItems.Begin(scriptWithMethodToInvoke, methodToInvoke);
	}
	
	public void PopupCureWarning() {
		UIMessageBox mb = UIMessageBox.instance;
		
		string title = string.Empty;
		string message = StringTable.instance.GetItem(StringTable.StringId.WorldSeries_CureWarning);
		
		// Yes opens the hospital popup. No starts the next career match without a cure.
		mb.Begin(new UIMessageBox.Func1(this.onPopupCureWarningYes)
				, new UIMessageBox.Func1(this.onPopupCureWarningNo)
				, title
				, message
				, UIMessageBox.MessageType.YESNO
				);
	}
	
	public void onPopupCureWarningYes() {
		PopupHospital();
	}

	public void onPopupCureWarningNo() {
		GameManager.instance.SelectMode(GameModeID.CAREER);
	}

	public void PopupPlayerRegisterSuccess() {
		// Dismisses the current panel. OK closes the popup and fires the game state machine's
		// "continue" event.
		UIPanelManager.instance.Dismiss();
		
		string message = StringTable.instance.GetItem(StringTable.StringId.Common_PlayerRegisterSuccess);
		UIMessageBox.instance.Begin(
				new UIMessageBox.Func1(this.OnPlayerRegisterSuccess)
				,null
				,string.Empty
				,message
				,UIMessageBox.MessageType.OK
				);
	}
	
	public void PopupEnableGameCenter(bool register) {
		UIMessageBox mb = UIMessageBox.instance;
		
		UIPanelManager.instance.Dismiss();
		
		string message = StringTable.instance.GetItem(StringTable.StringId.Common_Popup_EnableGameCenter);
		UIMessageBox.Func1 func_yes = new UIMessageBox.Func1(OnRegisterGameCenterEnable);
		UIMessageBox.Func1 func_no = new UIMessageBox.Func1(OnRegisterGameCenterDisable);
		 
		mb.Begin(func_yes, func_no, string.Empty, message, UIMessageBox.MessageType.YESNO);
	}
	
	public void OnRegisterGameCenterEnable() {
		
		// Both answers mark "UseGameCenter" as asked by raising its counter from 0 to 1, then
		// store the choice and show the registration success.
		if(SaveData.GetEventCount("UseGameCenter") == 0) {
			SaveData.SetEventCount("UseGameCenter", 1);
		}

		SaveData.EnableGameCenter(true);
		PopupPlayerRegisterSuccess();
	}
	
	public void OnRegisterGameCenterDisable() {
		
		if(SaveData.GetEventCount("UseGameCenter") == 0) {
			SaveData.SetEventCount("UseGameCenter", 1);
		}

		SaveData.EnableGameCenter(false);
		PopupPlayerRegisterSuccess();
	}
	
	public void BringInPlayerCountrySelectPanel() {
		UIPanelManager.instance.BringIn(panelRegisterCountry);
	}
	
	public void BringInPlayerNamePanel() {
		UIPanelManager.instance.BringIn(panelRegisterName);
	}
	
	public void BringInShopPanel() {
		_uiPanelManager.BringIn("Panel_Main_Item");
	}
	
	public void OnTitleContinue() {
		Input.ResetInputAxes();
	}
	
	public void PopupRegisterPlayer() {
		// The news banner is hidden and the current panel dismissed before the message appears. OK
		// opens the player name panel.
		RalratiaHelper.showNewsBanner(false);
		
		UIPanelManager.instance.Dismiss();
		
		string message = StringTable.instance.GetItem(StringTable.StringId.Common_PlayerRegister);
		UIMessageBox.instance.Begin(	
				new UIMessageBox.Func1(instance.BringInPlayerNamePanel)
				,null
				,string.Empty
				,message
				,UIMessageBox.MessageType.OK
				);
	}

	public void OnRegisterInvalidFormatName() {
		UIMessageBox.instance.Begin(StringTable.StringId.Online_InvalidFormatID);
	}
	
	public void OnPlayerRegisterSuccess() {
		EndPopup();
		
		GameManager.instance.FsmEvent("continue");
	}

	public void OnRegisterNameTooShort() {
		string format = StringTable.instance.GetItem(StringTable.StringId.Online_TooShortID);
		// The too-short message is formatted with ID_MIN and ID_MAX as its two arguments.
		string msg = string.Format(format, Constants.ID_MIN, Constants.ID_MAX);
		UIMessageBox.instance.Begin(string.Empty, msg);
	}
	public void OnRegisterNameTooLong() {
		string format = StringTable.instance.GetItem(StringTable.StringId.Online_TooLongID);
		string msg = string.Format(format, Constants.ID_MAX, Constants.ID_MAX);
		UIMessageBox.instance.Begin(string.Empty, msg);
	}
	public void OnRegisterNameConflict() {
		UIMessageBox.instance.Begin(StringTable.StringId.Register_ConflictName);
	}
	
	
	public void GotoMainMenu() {
		// Any open popup is closed before the game manager goes to the main menu.
		EndPopup();
		GameManager.instance.GotoMainMenu();
	}
	
	public void BringInMenuPanel() {
		_uiPanelManager.BringIn(_mainMenuPanel);
	}
	
	public void QuitGame() {
		CommonAction.Quit();
	}
	
	public void ResumeGame() {
		// Unpauses the game that PopupExit paused, then closes the dialog.
		GameManager.instance.Pause(false);
		EndPopup();
	}
	
	public void OnBackButton() {
		// The back key is ignored while a popup is tracked. Otherwise the current game state
		// decides what to do with it.
		if(null != _CurrentPopup) {
			return;
		}
		
		GameState state = GameManager.instance.curState;
		if(null != state) {
			state.OnBackButton();
		}
	}
	
	public void PopupExit() {
		UIMessageBox mb = UIMessageBox.instance;
		// The game is paused before any dialog. Choosing Resume calls ResumeGame, which unpauses
		// it.
		GameManager.instance.Pause(true);
		bool isMenu = (UIPanelManager.instance.CurrentPanel == instance.mainMenuPanel)? true : false;
		
		// While a match is playing, career mode shows a leave warning formatted with
		// LeagueManager.maxLeaveCount and the saved leave count, and other modes ask about going
		// back to the title. On the main menu panel it asks about quitting. Anywhere else it goes
		// straight to the main menu.
		if(GameManager.instance.isPlaying) {
			if(GameManager.instance.CheckGameMode(GameModeID.CAREER)) {
				string format = StringTable.instance.GetItem(StringTable.StringId.Common_LeaveWarning);
				string message = string.Format(format, LeagueManager.maxLeaveCount, SaveData.GetMatchLeaveCount());
				mb.Begin(
					new UIMessageBox.Func1(this.GotoMainMenu)
					,new UIMessageBox.Func1(this.ResumeGame)
					,string.Empty
					,message
					,UIMessageBox.MessageType.YESNO
					);
			} else {
				string message = StringTable.instance.GetItem(StringTable.StringId.Common_BackToTitle);
				mb.Begin(
					new UIMessageBox.Func1(this.GotoMainMenu)
					,new UIMessageBox.Func1(this.ResumeGame)
					,string.Empty
					,message
					,UIMessageBox.MessageType.YESNO
					);
			}
		} else if(isMenu) {
			string message = StringTable.instance.GetItem(StringTable.StringId.Common_QuitGame);
			mb.Begin(
				new UIMessageBox.Func1(this.QuitGame)
				,new UIMessageBox.Func1(this.ResumeGame)
				,string.Empty
				,message
				,UIMessageBox.MessageType.YESNO
				);
		} else {
			GotoMainMenu();
		}
	}
	
	public void OnMenuMission() {
		GameManager.instance.ChangeMode(GameModeID.MENU, "Panel_Main_Achievement");
	}

	public void ShowLeaderBoard() {
	}
	
	public void UseGameCenter() {
		SaveData.EnableGameCenter(true);
	}
	
	public void OnGameCenterAuthenticatingNow() {
		UIMessageBox.instance.Begin(StringTable.StringId.GameCenter_AuthenticatingNow);
	}
	public void OnGameCenterNeedAuthenticating() {
		string msg =  StringTable.instance.GetItem(StringTable.StringId.GameCenter_NotAuthenticated);
		UIMessageBox.instance.Begin(new UIMessageBox.Func1(OnMenuPubModeEnableGameCenter), new UIMessageBox.Func1(EndPopup), string.Empty, msg, UIMessageBox.MessageType.YESNO);
	}

	public void OnGlobalRecordSilver() {
	}
	
	public void OnGlobalRecordGold() {
	}
	
	public void BroadcastMessageToCurrentPanel(string msg) {
		// Sends to the current panel and all its children, then to the open popup. The popup is
		// skipped when it is the same object as the panel, so it does not get the message twice.
		// No receiver is required in either case.
		UIPanelBase panel = UIPanelManager.instance.CurrentPanel;
		if(null != panel) {
			panel.BroadcastMessage(msg, SendMessageOptions.DontRequireReceiver);
		}
		
		if(null != _CurrentPopup && _CurrentPopup != panel) {
			_CurrentPopup.BroadcastMessage(msg, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void OnTutorialAnimEnd() {
		// Sent through the GUI camera's hierarchy, so every UI object under that camera can react.
		Constants.instance.guiCamera.BroadcastMessage("OnTutorialAnimEnd", SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnCornerSkipButton() {
		// Fires "continue" only while the state machine's active state is named "Corner". Presses
		// at any other time are ignored.
		if("Corner" == GameManager.instance.fsm.Fsm.ActiveState.Name) {
			GameManager.instance.FsmEvent("continue");
		}
	}
	
	public void SetInGameVsName(string player, string enemy) {
		if(null != _InGameVS.name1P) {
			// Both names are cut to _InGameVS.nameMaxLength plus two dots. Each one is skipped
			// when its text widget is missing.
			_InGameVS.name1P.Text = AdjustTextMaxLength(player, _InGameVS.nameMaxLength);
		}
		if(null != _InGameVS.name2P) {
			_InGameVS.name2P.Text = AdjustTextMaxLength(enemy, _InGameVS.nameMaxLength);
		}
	}

	public void SetInGameVsName(string name, bool is1P) {
		// Picks the 1P or 2P name widget and returns without changes when that widget is missing.
		SpriteText spriteText = is1P? _InGameVS.name1P : _InGameVS.name2P;
		if(null == spriteText) {
			return;
		}
		
		spriteText.Text = AdjustTextMaxLength(name, _InGameVS.nameMaxLength);
	}
}
