/*
 * Hold-style button: a press makes it pressed and active. While it is held, Update sends
 * methodToInvoke to scriptWithMethodToInvoke every frame with ValueForMethod scaled by frame time.
 * A release, release-off or reload press ends the hold.
 */
using UnityEngine;

[AddComponentMenu("Custom GUI/Press Button")]
public class UIPressButton : UIButton
{
    public float ValueForMethod;

    protected bool _Pressed;

    public bool pressed
    {
        get { return _Pressed; }
    }

    void Update()
    {
        if (pressed && (null != scriptWithMethodToInvoke))
        {
            // Scaling by Time.deltaTime makes ValueForMethod a per-second rate, so 30 with a 0.02
            // second frame sends 0.6.
            float value = ValueForMethod * Time.deltaTime;
            scriptWithMethodToInvoke.SendMessage(methodToInvoke, value);
        }
    }

    public override void OnInput(POINTER_INFO ptr)
    {
        // base.OnInput is never called, so only the events handled below change state or play
        // sounds.
        if (!m_controlIsEnabled) { return; }

        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.PRESS:
                _Pressed = true;

                // The click sound plays on press, not on release.
                if (soundOnClick != null)
                {
                    soundOnClick.PlayOneShot(soundOnClick.clip);
                }                

                SetControlState(UIButton.CONTROL_STATE.ACTIVE);
                break;

            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
            case POINTER_INFO.INPUT_EVENT.RELOAD_PRESS:
                SetControlState(UIButton.CONTROL_STATE.NORMAL);
                _Pressed = false;
                break;
        }
    }
}
