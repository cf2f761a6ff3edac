using UnityEngine;

/// <summary>
/// Special-punch button; other input is blocked while it is pressed.
/// </summary>
[AddComponentMenu("Custom GUI/Mega Punch Button")]
public class UIMegaPunchButton : UIButton
{
    public PackedSprite[] m_spriteIcon;

    protected bool m_bShow = true;

    public override void OnInput(POINTER_INFO ptr)
    {
        // Disabled buttons ignore a press, including base handling; a release still gives input
        // back, as the button can be hidden and disabled while it is held.
        if (!m_controlIsEnabled && ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) { return; }

        base.OnInput(ptr);

        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.PRESS:
                // Turns off all input manager input, not only touches, until release or
                // RELOAD_PRESS.
                InputManager.instance.inputEnabled = false;
                InputManager.instance.ResetTouches();
                break;

            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
            case POINTER_INFO.INPUT_EVENT.RELOAD_PRESS:
                InputManager.instance.inputEnabled = true;
                break;
        }
    }

    public void Show(bool show)
    {
        // Hiding also disables the control so that hidden presses cannot fire.
        gameObject.SetActiveRecursively(show);
        controlIsEnabled = show;

        if (!show) { return; }
        MegaPunchData data = GameManager.instance.player.megaPunchData;

        if (data == null) { return; }

        // The icons play the animation named after the player's special-punch data.
        foreach (PackedSprite sp in m_spriteIcon)
        {
            sp.Hide(false);
            sp.PlayAnim(data.name);
        }
    }
}
