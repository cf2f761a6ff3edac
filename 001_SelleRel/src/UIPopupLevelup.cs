/*
 * Level-up purchase popup. Init finds the fee text helper by its string id, the exp bar and the
 * level text. Training ends any running animation and asks GameManager to run PurchaseLevelUp
 * after 0.1 s. On success the fee is refreshed and the exp bar's level-up animation starts; Update
 * counts down the length it returned, then OnAnimEnd refreshes the level text and resets the bar.
 * Closing or disabling runs OnClosed, which refreshes the current panel's exp bars and text
 * updaters and broadcasts OnLevelChanged if the level differs from the one recorded on enable.
 */
using UnityEngine;

public class UIPopupLevelup : UIPanel
{
	protected SpriteTextHelper	_fee;
	protected UIExpBarUpdater	_exp;
	protected UITextUpdater		_level;
	
	protected bool		_playing = false;
	protected float		_timeAnim = 0f;
	protected int		_prevLV = 0;
	
	protected override void Init()
	{
		base.Init();
		
		SpriteTextHelper[] helpers = GetComponentsInChildren<SpriteTextHelper>();
		foreach (SpriteTextHelper h in helpers) {
			if (h.stringId == StringTable.StringId.Menu_SpecialTraining_Fee) {
				_fee = h;
				break;
			}
		}
		
		_exp = GetComponentInChildren<UIExpBarUpdater>();
		_level = GetComponentInChildren<UITextUpdater>();
	}
	
	private void Update()
	{
		if (!_playing)		return;
		
		_timeAnim = Mathf.Max(0f, _timeAnim - Time.deltaTime);
		if (0f < _timeAnim)		return;
		
		OnAnimEnd();
	}
	
	private void OnEnable()
	{
		// The level at enable is the baseline OnClosed compares against to decide on
		// OnLevelChanged.
		_prevLV = SaveData.GetLevel();
		RefreshFeeText();
	}
	
	private void OnDisable()
	{
		OnClosed();
	}

	public void Training()
	{
		OnAnimEnd();
		
		GameManager.instance.Invoke("PurchaseLevelUp", 0.1f);
	}
	
	public void Close()
	{
		GUIEventHandler.instance.EndPopup();

		// OnDisable also runs OnClosed, so both refresh paths run when closing disables the panel.
		OnClosed();
	}
	
	public void OnPurchaseLevelUpSuccess()
	{
		RefreshFeeText();

		if (null != _exp) {
			_timeAnim = _exp.LevelUp();

			// A zero or negative length leaves _playing false, and the animation is then finished
			// at once below.
			_playing = 0f < _timeAnim ? true : false;
		}
		
		if (!_playing) {
			OnAnimEnd();
		}
	}
	
	private void RefreshLevel()
	{
		if (null == _level)		return;
		
		_level.Refresh();
		Debug.Log("Refresh Level");
	}
	
	private void RefreshFeeText()
	{
		if (null == _fee)		return;
		
		int cur = SaveData.GetLevel();
		int cost = Constants.instance.GetLevelUpCost(cur);
		_fee.Refresh(new object[]{ cost });
	}
	
	private void OnAnimEnd()
	{
		RefreshLevel();
		
		// The bar is reset only while the saved level is within the configured maximum.
		if (null != _exp && SaveData.GetLevel() <= Constants.instance.maxLevel) {
			_exp.Reset();
		}
		_playing = false;
	}
	
	protected void OnClosed()
	{
		// GameObject가 사라져도 이벤트 메시지가 날아오는 문제가 있어서..강제로 갱신 해줍니다.
		UIPanelBase panel = UIPanelManager.instance.CurrentPanel;
		if (null != panel) {
			UIExpBarUpdater[] list = panel.GetComponentsInChildren<UIExpBarUpdater>();
			foreach (UIExpBarUpdater c in list) {
				c.RefreshImmediately();
			}
			
			UITextUpdater[] updaters = panel.GetComponentsInChildren<UITextUpdater>();
			foreach (UITextUpdater up in updaters) {
				up.Refresh();
			}
		}
		
		if (_prevLV != SaveData.GetLevel()) {
			GUIEventHandler.instance.BroadcastMessageToCurrentPanel("OnLevelChanged");
		}
	}
}
