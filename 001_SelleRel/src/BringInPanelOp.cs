/*
 * Scheduled operation that brings in a UI panel through UIPanelManager, given either a panel
 * reference or a panel name; it does nothing when no manager instance exists.
 */
using UnityEngine;

public class BringInPanelOp : Scheduler.IOperation
{
    protected UIPanel _panel;
    protected string _panelName;

    public BringInPanelOp(string panelName)
    {
        _panelName = panelName;
    }

    public BringInPanelOp(UIPanel panel)
    {
        _panel = panel;
    }

    public override void Do()
    {
        if (null == UIPanelManager.instance) { return; }
        // The panel reference takes priority, and the name is used only when no panel is set and
        // the name is non-empty.
        if (_panel)
        {
            UIPanelManager.instance.BringIn(_panel);
        }
        else if (_panelName.Length > 0)
        {
            UIPanelManager.instance.BringIn(_panelName);
        }
    }
}
