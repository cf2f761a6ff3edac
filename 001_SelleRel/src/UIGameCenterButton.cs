using UnityEngine;
#if UNITY_EDITOR || UNITY_IOS
using UnityEngine.SocialPlatforms.GameCenter;
#endif

public class UIGameCenterButton : UIButton
{
    public enum eGameCenterAction
    {
        INVALID,
        SHOW_LEADERBOARD,
    }

    public eGameCenterAction action;
    // show_lb : leaderboardId
    public string param;

    public override void OnInput(POINTER_INFO ptr)
    {
        if (!m_controlIsEnabled)
            return;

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

        if ((repeat && m_ctrlState == UIButton.CONTROL_STATE.ACTIVE) || ptr.evt == whenToInvoke)
        {
            if (ptr.evt == whenToInvoke && soundOnClick != null)
            {
                soundOnClick.PlayOneShot(soundOnClick.clip);
            }

            OnDown();

            if (changeDelegate != null)
                changeDelegate(this);
        }
    }

    protected void OnDown()
    {
        if (GameCenterHelper.isAuthenticating)
        {
            UIMessageBox.instance.Begin(StringTable.StringId.GameCenter_AuthenticatingNow);
            return;  
        }

        if (!GameCenterHelper.isAuthenticated)
        {
            GameCenterHelper.Authenticate();
            return;
        }

        switch (action)
        {
#if UNITY_EDITOR || UNITY_IOS
            case eGameCenterAction.SHOW_LEADERBOARD:
                GameCenterHelper.ShowLeaderboard(param);
                break;
#endif
        }
    }
}
