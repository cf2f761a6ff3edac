/*
 * Button that, on the invoke event, opens a shop item panel for _ItemType and passes _Effect to
 * it. It sets the control state from the pointer event before calling the base handler.
 */
using UnityEngine;

public class UIShowShopPanelButton : UIButton
{
    public UIShopItemPanel _Panel;
    public ShopItemInfo.ItemType _ItemType;
    public GameObject _Effect;

    public override void OnInput(POINTER_INFO ptr)
    {
        if (!m_controlIsEnabled)
            return;

        // The delegate receives ptr by reference and can change the event before the switch below
        // reads it.
        if (inputDelegate != null)
            inputDelegate(ref ptr);

        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.MOVE:
                if (m_ctrlState != UIButton.CONTROL_STATE.OVER)
                {
                    SetControlState(UIButton.CONTROL_STATE.OVER);
                    if (soundOnOver != null)
                    {
                        soundOnOver.PlayOneShot(soundOnOver.clip);
                    }
                }
                break;

            case POINTER_INFO.INPUT_EVENT.PRESS:
            case POINTER_INFO.INPUT_EVENT.RELOAD_PRESS:
                SetControlState(UIButton.CONTROL_STATE.ACTIVE);
                break;

            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.REPEAT_PRESS:
                // Sprite hover state is used with hover, so it should not call back state.
                if (UIManager.instance.pointerType != UIManager.POINTER_TYPE.CROSS)
                    SetControlState(UIButton.CONTROL_STATE.OVER);
                else
                    SetControlState(UIButton.CONTROL_STATE.NORMAL);
                break;

            case POINTER_INFO.INPUT_EVENT.TAP:
                SetControlState(UIButton.CONTROL_STATE.NORMAL);
                break;
        }

        base.OnInput(ptr);

        // With repeat on, Show is called again on every input while the button stays active.
        if ((repeat && m_ctrlState == UIButton.CONTROL_STATE.ACTIVE) || ptr.evt == whenToInvoke)
        {
            if (ptr.evt == whenToInvoke && soundOnClick != null)
            {
                soundOnClick.PlayOneShot(soundOnClick.clip);
            }

            // With no panel assigned, the click still plays its sound and notifies changeDelegate.
            if (null != _Panel)
            {
                _Panel.Show(_ItemType, _Effect);
            }

            if (changeDelegate != null)
                changeDelegate(this);
        }
    }
}
