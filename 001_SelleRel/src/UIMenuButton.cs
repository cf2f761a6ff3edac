/*
 * A UIButton that drives its own control states from pointer events and fires its click actions.
 * It also shows the disabled state whenever the control is disabled, whatever index is requested.
 */
using UnityEngine;

public class UIMenuButton : UIButton
{
	public override void OnInput (POINTER_INFO ptr)
	{
		if (inputDelegate != null) {
			inputDelegate(ref ptr);
		}
		
		switch (ptr.evt) {
		case POINTER_INFO.INPUT_EVENT.MOVE:
			if (m_ctrlState != UIButton.CONTROL_STATE.OVER) {
				SetControlState(UIButton.CONTROL_STATE.OVER);
				
				if (soundOnOver != null) {soundOnOver.PlayOneShot(soundOnOver.clip);}
			}
			break;
			
		case POINTER_INFO.INPUT_EVENT.PRESS:
			SetControlState(UIButton.CONTROL_STATE.ACTIVE);
			break;
			
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.TAP:
			// Touch input has no hover, so a release or tap returns to NORMAL on a touchpad and to
			// OVER for other pointer types.
			SetControlState(UIManager.instance.pointerType != UIManager.POINTER_TYPE.TOUCHPAD ? UIButton.CONTROL_STATE.OVER : UIButton.CONTROL_STATE.NORMAL);
			break;
			
		case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
		case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
			SetControlState(UIButton.CONTROL_STATE.NORMAL);
			break;
		}
		
		// In repeat mode it fires on every input while ACTIVE; otherwise it fires only on the
		// configured whenToInvoke event.
		if (!(repeat && m_ctrlState == UIButton.CONTROL_STATE.ACTIVE
			  ||
			  !repeat && ptr.evt == whenToInvoke))		return;
		
		// OnClick event Notification
		if (ptr.evt == whenToInvoke && soundOnClick != null) {
			soundOnClick.PlayOneShot(soundOnClick.clip);
		}
		
		if (scriptWithMethodToInvoke != null) {
			scriptWithMethodToInvoke.Invoke(methodToInvoke, delay);
		}
		
		if (changeDelegate != null) {
			changeDelegate(this);
		}
	}
	
	public override void SetState (int index)
	{
		// Overrides any requested visual state with DISABLED while input is disabled.
		if (!controlIsEnabled) {
			index = (int)UIButton.CONTROL_STATE.DISABLED;
		}
		
		base.SetState (index);
	}
}
