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
        // visual state; a guard pressed before the button was disabled still ends on its release.
        base.OnInput(ptr);

        if (!m_controlIsEnabled && !_pressed) return;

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
            case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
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
        // Disabling mid-press ends the guard as a release does: the per-frame guard stops, the
        // player relaxes and touches come back.
        if (_pressed)
        {
            GameManager.instance.DoRelax();
            InputManager.instance.usingTouches = true;
        }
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
