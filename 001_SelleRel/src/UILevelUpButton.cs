/*
 * Button enabled only while the saved level is below Constants.maxLevel; the check runs on each
 * enable after start and on the purchase-success handler.
 */
using UnityEngine;

public class UILevelUpButton : UIButton
{
    protected override void OnEnable()
    {
        base.OnEnable();

        if (m_started)
        {
            UpdateButtonState();
        }
    }

    void UpdateButtonState()
    {
        // Without Constants the enabled state is left as it was.
        if (null == Constants.instance) { return; }

        int curLv = SaveData.GetLevel();
        int maxLv = Constants.instance.maxLevel;

        controlIsEnabled = (curLv < maxLv);
    }

    void OnPurchaseLevelUpSuccess()
    {
        UpdateButtonState();
    }
}
