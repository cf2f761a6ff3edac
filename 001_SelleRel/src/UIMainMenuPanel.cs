/*
 * Drives the main menu panel: enabling it marks it dirty, shows the live button and runs the
 * gift-item check, and the next Update rebuilds league button locks, the arcade and league
 * description texts and the new-item icons in one pass. Init collects the child SpriteText,
 * new-icon and boost-icon components once. A text array stays null when its menu root is
 * unassigned. Message handlers either set the dirty flag so the following frame refreshes
 * everything, or toggle the live button directly while a popup covers the panel. Boost icons are
 * refreshed only by the purchase-success message, not by the dirty pass.
 */
using UnityEngine;

public class UIMainMenuPanel : UIPanel {
	
	public GameObject	_ArcadeMenu;
	public GameObject	_AmateurMenu;
	public GameObject	_ProMenu;
	
	public UIButton		graveyard;
	public UIButton[]	buttonLeague;
	public GameObject[]	ballonLeague;
	
	public SpriteTextHelper _HelperVersion;

	protected bool		dirty = false;
	protected SpriteText[]	textArcadeMenu;
	protected SpriteText[]	textAmateurMenu;
	protected SpriteText[]	textProMenu;
	
	protected ShowHideNewIcon[]	iconNews;
	protected UIBoostIcon[]		boostIcons;
	
	private void OnEnable()
	{
		// Skips enables that happen before the panel has started.
		if (!m_started)	return;
		
		// The refresh is deferred to Update rather than done here, so several triggers in one
		// frame cost a single rebuild.
		dirty = true;
		
		RalratiaHelper.showLive( true );
		if (RalratiaHelper.instance != null) {
			// Gift item을 여러가지 경로로 체크하게 되면 혼란스러우니까
			// mainMenu에서만 체크하도록
			RalratiaHelper.instance.CheckGiftItem();
		}
	}
	
	private void OnDisable()
	{
		if (!m_started)	return;
		
		RalratiaHelper.showLive( false );
	}
	
	protected override void Init()
	{
		base.Init();
		
		if (_ArcadeMenu != null) {
			textArcadeMenu = _ArcadeMenu.GetComponentsInChildren<SpriteText>();
		}
		
		if (_AmateurMenu != null) {
			textAmateurMenu = _AmateurMenu.GetComponentsInChildren<SpriteText>();
		}
		
		if (_ProMenu != null) {
			textProMenu = _ProMenu.GetComponentsInChildren<SpriteText>();
		}
		
		iconNews = gameObject.GetComponentsInChildren<ShowHideNewIcon>();
		boostIcons = gameObject.GetComponentsInChildren<UIBoostIcon>();
		
		// show version
		if (_HelperVersion != null) {
			_HelperVersion.Refresh( new object[]{ Constants.bundleVersion } );
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (!m_started)	return;
		
		if (dirty) {
			UpdateButtonStates();
			UpdateArcadeModeText();
			// Index 0 is the amateur league and 1 the pro league; the method builds the name
			// string id from index + 1.
			UpdateLeagueModeText(0, textAmateurMenu);
			UpdateLeagueModeText(1, textProMenu);
			UpdateNewIcons();
			
			dirty = false;
		}
	}
	
	private void UpdateArcadeModeText()
	{
		if (textArcadeMenu == null)	return;
		
		string str = StringTable.instance.GetItem(StringTable.StringId.Menu_Main_Play_Exhibition);
		
		if (GameManager.theAssociation.isClearAll) {
			str += StringTable.instance.GetItem(StringTable.StringId.Menu_Main_Play_Exhibition_Desc_Complete);
		}
		else {
			// Custom boxers are excluded from the total; for example 20 boxers with 2 custom and 5
			// cleared formats the counts 5 and 18.
			int total = GameManager.theAssociation.boxerCount - GameManager.theAssociation.customBoxerCount;
			int win = GameManager.theAssociation.clearCount;
			string fmt = StringTable.instance.GetItem(StringTable.StringId.Menu_Main_Play_Exhibition_Desc);
			str += string.Format(fmt, win, total);
		}
		
		foreach (SpriteText s in textArcadeMenu) {
			s.Text = str;
		}
	}

	private void UpdateLeagueModeText(int index, SpriteText[] sprites)
	{
		// Index 0 gives "WorldSeries_LeagueName_01"; "D2" pads the number to two digits.
		string strID = string.Format("WorldSeries_LeagueName_{0}",(index + 1).ToString("D2"));
		// When the enum has no such name, the texts are left unchanged.
		if (!StringTable.StringId.IsDefined(typeof(StringTable.StringId), strID))	return;
		
		StringTable.StringId stringID = (StringTable.StringId)System.Enum.Parse(typeof(StringTable.StringId), strID);
		string str = StringTable.instance.GetItem(stringID);
		
		LeagueInfo	info = Constants.GetLeagueInfo(index);
		// A progress suffix is added only for the league currently in play and not finished;
		// awarding takes precedence over championship, and otherwise the current and total round
		// counts are shown.
		if (info != null && info.id == GameManager.leagueManager.leagueID && !GameManager.leagueManager.finished) {
			if (GameManager.leagueManager.isAwarding) {
				str += StringTable.instance.GetItem(StringTable.StringId.Menu_Main_Career_Desc_Award);
			}
			else if (GameManager.leagueManager.isChampionship) {
				str += StringTable.instance.GetItem(StringTable.StringId.Menu_Main_Career_Desc_Final);
			}
			else {
				string fmt = StringTable.instance.GetItem(StringTable.StringId.Menu_Main_Career_Desc);
				int cur = GameManager.leagueManager.curRound;
				int total = GameManager.leagueManager.numRound;
				str += string.Format(fmt, cur, total);
			}
		}
		
		foreach (SpriteText s in sprites) {
			s.Text = str;
		}
	}
	
	private void UpdateButtonStates()
	{
		int numLeagues = Constants.instance.leagues.Length;
		
		for (int i = 0; i < numLeagues; i++) {
			// buttonLeague and ballonLeague are indexed in step with the leagues table, so each
			// needs at least as many entries as there are leagues.
			LeagueInfo	info = Constants.instance.leagues[i];
			
			bool unlocked = SaveData.GetLeagueUnlocked(info.id);
			UpdateButtonState(buttonLeague[i], unlocked);
			
			ballonLeague[i].SetActiveRecursively( unlocked );
		}
		
		// The graveyard button is enabled only while SaveData reports Game Center on.
		UpdateButtonState(graveyard, SaveData.IsGameCenterOn());
	}
	
	private void UpdateButtonState(UIButton button, bool enable)
	{
		if (button == null)		return;

		button.controlIsEnabled = enable;
	}

	private void UpdateNewIcons()
	{
		if (iconNews == null)		return;
		
		foreach (ShowHideNewIcon icon in iconNews) {
			icon.Refresh();
		}
	}
	
	/// <summary>
	/// Called only from OnPurchaseSuccess; the dirty pass in Update does not touch boost icons.
	/// </summary>
	private void UpdateBoostIcons()
	{
		if (boostIcons == null)		return;
		
		foreach (UIBoostIcon icon in boostIcons) {
			icon.Refresh();
		}
	}
	
	private void OnPurchaseLevelUpSuccess()
	{
		dirty = true;
	}
	
	private void OnPurchaseSuccess()
	{
		UpdateBoostIcons();
	}

	private void OnCheckGiftItem()
	{
		// GiftItem 팝업이 닫힐때 UI를 갱신하게끔
		dirty = true;
	}
	
	private void OnBeginPopup()
	{
		// 팝업이 열리면 live 버튼 날리자.
		RalratiaHelper.showLive( false );
	}
	
	/// <summary>
	/// Pairs with OnBeginPopup, so the live button is hidden exactly while a popup is open over the
	/// menu.
	/// </summary>
	private void OnEndPopup()
	{
		// 팝업이 닫히면 live 버튼 띄우자.
		RalratiaHelper.showLive( true );
	}
}
