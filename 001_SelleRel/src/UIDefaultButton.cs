using UnityEngine;

/// <summary>
/// Routes the configured method to the GUI event handler at runtime.
/// </summary>
public class UIDefaultButton : UIButton
{
    protected override void Start()
    {
        base.Start();

        // Active 되지 않은 오브젝트는 Start 가 불리지 않으므로 이를 체크
        if (Application.isPlaying && !string.IsNullOrEmpty(methodToInvoke))
        {
            // Replaces any target set in the inspector whenever a method name is present.
            scriptWithMethodToInvoke = GUIEventHandler.instance;
        }
    }
}
