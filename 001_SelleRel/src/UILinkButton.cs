/*
 * Button that forwards all pointer input to another UIButton without handling it itself; with no
 * target set, input is dropped.
 */
using UnityEngine;

public class UILinkButton : UIButton
{
    public UIButton _TargetButton;

    public UIButton targetButton
    {
        get { return _TargetButton; }
    }

    public override void OnInput(POINTER_INFO ptr)
    {
        if (null == targetButton)
        {
            return;
        }

        targetButton.OnInput(ptr);
    }
}
