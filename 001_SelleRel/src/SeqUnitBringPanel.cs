/*
 * Sequence unit that brings in the panel named in the inspector when its sequence begins, and
 * skips this when no UIPanelManager exists.
 */
using UnityEngine;

[AddComponentMenu("Sequence/Units/Bring Panel")]
public class SeqUnitBringPanel : SeqUnit
{
    public string panelName;

    public override void BeginSeq()
    {
        if (null == UIPanelManager.instance) { return; }
        UIPanelManager.instance.BringIn(panelName);
    }
}
