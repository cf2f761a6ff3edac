using UnityEngine;

/// <summary>
/// Stat upgrade button that collapses to zero scale when no upgrade is possible.
/// </summary>
public class UIStatusButton : UIButton
{
    public StatUpgradeInfo.Type _UpgradeType;

    protected Vector3 orgScale;

    public StatUpgradeInfo.Type upgradeType
    {
        get { return _UpgradeType; }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if (m_started)
        {
            UpdateScale();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    protected override void Awake()
    {
        base.Awake();

        // The authored scale is captured in Awake, before any collapse, so it can be restored.
        orgScale = transform.localScale;
    }

    void UpdateScale()
    {
        Vector3 scale = orgScale;

        int leftStatusPoint = GameEventHandler.GetLeftStatusPoint();

        // Collapses when no points are left or the status limit is reached; stats ordered before
        // TOTAL_COUNT also collapse at the point cap.
        if (leftStatusPoint == 0 || GameManager.instance.isStatusLimit)
        {
            scale = Vector3.zero;
        }
        else if ((int)upgradeType < (int)StatUpgradeInfo.Type.TOTAL_COUNT)
        {
            int curValue = GameManager.instance.player.upgrades.GetValue(upgradeType);
            if (curValue >= Constants.instance._statusPointMax)
            {
                scale = Vector3.zero;
            }
        }

        transform.localScale = scale;
    }

    public void Upgrade()
    {
        // Only types ordered before TOTAL_COUNT are upgradable here, one point at a time.
        if ((int)upgradeType < (int)StatUpgradeInfo.Type.TOTAL_COUNT)
        {
            GameManager.instance.UpgradeLevelStatus(upgradeType, 1);
        }
    }

    void OnPurchaseLevelUpSuccess()
    {
        UpdateScale();
    }

    void OnStatusUpgrade()
    {
        UpdateScale();
    }
}
