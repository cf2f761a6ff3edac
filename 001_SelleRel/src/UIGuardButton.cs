using UnityEngine;

/// <summary>
/// Guard held while pressed; touch gestures are suspended during the guard.
/// </summary>
[AddComponentMenu("Custom GUI/Guard Button")]
public class UIGuardButton : UIButton
{
    protected bool _pressed;

    public override void OnInput(POINTER_INFO ptr)
    {
        // Base input runs before the enabled check, so a disabled button still updates its own
        // visual state.
        base.OnInput(ptr);

        if (!m_controlIsEnabled) return;

        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.PRESS:
                _pressed = true;
                GameManager.instance.DoGuard();
                // Stops touch gestures while guarding and clears any partial gesture in progress.
                InputManager.instance.usingTouches = false;
                InputManager.instance.ResetTouches();
                break;

            case POINTER_INFO.INPUT_EVENT.RELEASE:
            // RELOAD_PRESS also ends the guard, just like a release.
            case POINTER_INFO.INPUT_EVENT.RELOAD_PRESS:
                _pressed = false;
                GameManager.instance.DoRelax();
                InputManager.instance.usingTouches = true;
                break;
        }
    }

    protected override void OnEnable()
    {
        // On multi-touch devices the button hides itself and its children.
        if (Input.multiTouchEnabled)
        {
            gameObject.SetActiveRecursively(false);
        }
        else
        {
            base.OnEnable();
        }
    }

    protected override void OnDisable()
    {
        // Disabling mid-press stops the per-frame guard, though it does not call DoRelax or
        // restore touches.
        _pressed = false;
    }

    void Update()
    {
        if (_pressed)
        {
            // The guard is reissued every frame while held.
            GameManager.instance.DoGuard();
        }
    }
}
