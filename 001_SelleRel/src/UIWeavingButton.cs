/*
 * Button that, when pressed, turns off InputManager's touch use and clears current touches, then
 * turns touch use back on at release, release-off or reload press.
 */
using UnityEngine;

[AddComponentMenu("Custom GUI/Weaving Button")]
public class UIWeavingButton : UIButton
{
    public override void OnInput(POINTER_INFO ptr)
    {
        base.OnInput(ptr);

        // Base handling runs first, so the button's visual state updates even when it is disabled;
        // a disabled button leaves InputManager alone.
        if (!m_controlIsEnabled) return;

        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.PRESS:
                InputManager.instance.usingTouches = false;
                InputManager.instance.ResetTouches();
                break;

            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
            case POINTER_INFO.INPUT_EVENT.RELOAD_PRESS:
                InputManager.instance.usingTouches = true;
                break;
        }
    }
}
