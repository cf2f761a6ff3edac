/*
 * A scheduled period operation whose Do destroys the target GameObject through
 * CommonAction.SafeDestroy.
 */
using UnityEngine;

public class AutoDestroyOp : Scheduler.IPeriodOperation
{
    protected GameObject _target;

    public AutoDestroyOp(GameObject target)
    {
        _target = target;
    }

    public override void Do()
    {
        CommonAction.SafeDestroy(_target);
    }
}
