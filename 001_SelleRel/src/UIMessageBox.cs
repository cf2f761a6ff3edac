/*
 * A single modal dialog reached through the static instance. Awake registers itself, points each
 * assigned button at its handler method and records the layout positions of the OK, Yes and No
 * buttons. Begin sets the title and message and stores the callbacks for the chosen type. It then
 * lays out the matching buttons, remembers the previous panel and opens through
 * GUIEventHandler.BeginPopup. Each answer handler ends the popup before running its callback. The
 * NONE type hides every button, including close, and shows the waiting icon instead.
 */
using UnityEngine;

public class UIMessageBox : UIPanel
{
	protected static UIMessageBox _instance = null;
	public static UIMessageBox instance { get { return _instance; } }
	
	protected UIPanelBase		_prevPanel;
	
	public SpriteText[]	_spriteTitle;
	public SpriteText[]	_spriteMessage;
	
	public UIButton		_btnOK;
	public UIButton		_btnCancel;
	public UIButton		_btnYes;
	public UIButton		_btnNo;
	public UIButton		_btnClose;
	
	public PackedSprite _iconWaiting;
	
	protected Vector3			_posOK;
	protected Vector3			_posYes;
	protected Vector3			_posNo;
	
	public enum MessageType
	{ 
		NONE, OK, CANCEL, OKCANCEL, YESNO
	};
	
	protected MessageType _type = MessageType.OK;
	
	public delegate void Func1();
	protected Func1 _funcOK = null;
	protected Func1 _funcCancel = null;
	protected Func1 _funcYes = null;
	protected Func1 _funcNo = null;
	
	protected UIButton[] _buttons;		// 각 버튼들 처리를 위해서.
	
	/// <summary>
	/// Hidden buttons are also moved far below the dialog, so a hidden button is out of the visible
	/// area.
	/// </summary>
	private static Vector3 offsetDisable = new Vector3(0, -1000.0f, 0);
	
	public Vector3 posOK { get { return _posOK; } }

	
	private void Awake ()
	{
		_instance = this;
		
		// 버튼들 입력 처리.
		int numButtons = 0;
		// Fills _buttons in the order OK, Cancel, Yes, No; the close button is wired but kept out
		// of this array and handled on its own in UpdateButtons.
		int i = 0;
		
		numButtons = (null != _btnOK) ? (numButtons + 1) : numButtons;
		numButtons = (null != _btnCancel) ? (numButtons + 1) : numButtons;
		numButtons = (null != _btnYes) ? (numButtons + 1) : numButtons;
		numButtons = (null != _btnNo) ? (numButtons + 1) : numButtons;
		
		_buttons = new UIButton[numButtons];
		
		if (null != _btnOK) {
			_btnOK.scriptWithMethodToInvoke = this;
			_btnOK.methodToInvoke = "OnBtnOK";
			_buttons[i++] = _btnOK;
			_posOK = _btnOK.transform.localPosition;
		}
		
		if (null != _btnCancel) {
			_btnCancel.scriptWithMethodToInvoke = this;
			_btnCancel.methodToInvoke = "OnBtnCancel";
			_buttons[i++] = _btnCancel;
		}
		
		if (null != _btnYes) {
			_btnYes.scriptWithMethodToInvoke = this;
			_btnYes.methodToInvoke = "OnBtnYes";
			_buttons[i++] = _btnYes;
			_posYes = _btnYes.transform.localPosition;
		}
		
		if (null != _btnNo) {
			_btnNo.scriptWithMethodToInvoke = this;
			_btnNo.methodToInvoke = "OnBtnNo";
			_buttons[i++] = _btnNo;
			_posNo = _btnNo.transform.localPosition;
		}

		if (null != _btnClose) {
			_btnClose.scriptWithMethodToInvoke = this;
			_btnClose.methodToInvoke = "OnBtnClose";
		}
	}
	
	public void Begin(Func1 funcPositive, Func1 funcNegative, string msgTitle, string msgText, MessageType type)
	{
		_type = type;

		SetTitle(msgTitle);
		SetMessage(msgText);
		
		// funcPositive feeds OK or Yes and funcNegative feeds Cancel or No; the CANCEL type uses
		// only funcNegative.
		switch (type) {
		case MessageType.OK:		_funcOK = funcPositive;		break;
		case MessageType.CANCEL:	_funcCancel = funcNegative;	break;
		case MessageType.OKCANCEL:	_funcOK = funcPositive; _funcCancel = funcNegative;		break;
		case MessageType.YESNO:		_funcYes = funcPositive; _funcNo = funcNegative;			break;
		}
		
		UpdateButtons();
		
		// Not recorded when the box is already the current panel, so _prevPanel does not point at
		// the box itself on a second Begin.
		if (this != UIPanelManager.instance.CurrentPanel) {
			_prevPanel = UIPanelManager.instance.CurrentPanel;
		}
		
		GUIEventHandler.instance.BeginPopup(this);
	}

	public void Begin(StringTable.StringId stringId)
	{
		string str = StringTable.instance.GetItem(stringId);
		Begin(string.Empty, str);
	}	
	public void Begin(string msgTitle, string msgText)
	{
		// Single-answer form: an OK box whose OK callback ends the popup.
		Begin(BringInPrevPanel, null, msgTitle, msgText, MessageType.OK);
	}
	
	public void BringInPrevPanel()
	{
		GUIEventHandler.instance.EndPopup();
	}
	
	public void SetTitle(string title)
	{
		foreach (SpriteText t in _spriteTitle) {
			t.Text = title;
		}
	}
	
	public void SetMessage(string msg)
	{
		foreach (SpriteText s in _spriteMessage) {
			s.Text = msg;
		}
	}
	
	protected void UpdateButtons()
	{
		// Every answer button is first hidden and moved off the dialog, then only the ones for the
		// current type are restored.
		foreach (UIButton btn in _buttons) {
			EnableButton(btn, false, offsetDisable);
		}
		
		bool enableClose = true;
		
		switch (_type) {
		case MessageType.OK:
			EnableButton(_btnOK, true, _posOK);
			break;
	
		case MessageType.CANCEL:
			// Slots are reused: CANCEL sits where OK sits, and OKCANCEL puts OK and Cancel in the
			// Yes and No positions.
			EnableButton(_btnCancel, true, _posOK);
			break;
			
		case MessageType.OKCANCEL:
			EnableButton(_btnOK, true, _posYes);
			EnableButton(_btnCancel, true, _posNo);
			break;
			
		case MessageType.YESNO:
			EnableButton(_btnYes, true, _posYes);
			EnableButton(_btnNo, true, _posNo);
			break;
			
		case MessageType.NONE:
			enableClose = false;
			break;
		}
		
		EnableButton(_btnClose, enableClose);
		ShowWaitingIcon(!enableClose);
	}
	
	protected void ShowWaitingIcon(bool show)
	{
		if (null == _iconWaiting)		return;
		
		// The icon is hidden by scaling it to zero rather than deactivating it.
		_iconWaiting.transform.localScale = show ? Vector3.one : Vector3.zero;
	}
	
	protected void EnableButton(UIButton btn, bool enable)
	{
		btn.controlIsEnabled = false;
		btn.controlIsEnabled = enable;

		// NOTE: 왜 두번 호출을 한지는 모르겠지만.
		btn.Hide(!enable);
	}
	
	protected void EnableButton(UIButton btn, bool enable, Vector3 position)
	{
		EnableButton(btn, enable);
		btn.transform.localPosition = position;
	}
	
	public void OnBtnOK()
	{
		// The popup is ended before the callback runs, so a callback that calls Begin again opens
		// a box after this one has been dismissed.
		GUIEventHandler.instance.EndPopup();

		if (_funcOK != null) {
			_funcOK();
		}
	}

	
	public void OnBtnCancel()
	{
		GUIEventHandler.instance.EndPopup();
		
		if (_funcCancel != null) {
			_funcCancel();
		}
	}
	
	public void OnBtnYes()
	{
		GUIEventHandler.instance.EndPopup();
		
		if (_funcYes != null) {
			_funcYes();
		}
	}
	
	public void OnBtnNo()
	{
		GUIEventHandler.instance.EndPopup();
		
		if (_funcNo != null) {
			_funcNo();
		}
	}

	public void OnBtnClose()
	{
		// Close acts as the negative answer: OK runs OK, CANCEL and OKCANCEL run Cancel, YESNO
		// runs No, and NONE does nothing.
		switch (_type) {
		case MessageType.OK:		OnBtnOK();		break;
		case MessageType.CANCEL:	OnBtnCancel();	break;
		case MessageType.OKCANCEL:	OnBtnCancel();	break;
		case MessageType.YESNO:		OnBtnNo();		break;
		case MessageType.NONE:							break;
		default:	break;
		}
	}
}
