using UnityEngine;

/// <summary>
/// Period operation that moves the main camera's field of view linearly by deltaValue from
/// startValue, scaled by the base class's _t; OnEnd sets the exact end value. For example, start
/// 60, delta 10 and _t 0.5 give 65, and OnEnd sets 70.
/// </summary>
public class ChangeFOV : Scheduler.IPeriodOperation
{
    protected float _startValue;
    protected float _deltaValue;    

    public ChangeFOV(float startValue, float deltaValue)
    {
        _startValue = startValue;
        _deltaValue = deltaValue;
    }

    public override void Do()
    {
        Camera.main.fieldOfView = _startValue + _deltaValue * _t;
    }

    public override void OnEnd()
    {
        Camera.main.fieldOfView = _startValue + _deltaValue;
    }
}
