/*
 * Sequence unit that, when its sequence begins, can vibrate the device and then shakes the game
 * camera using _ShakeTime and _ShakeRange.
 */
using UnityEngine;

[AddComponentMenu("Sequence/Units/Shake Game Camera")]
public class SeqUnitGameCameraShake : SeqUnit
{
    public float _ShakeTime;
    public float _ShakeRange;
    public bool _Vibrate = true;

    override public void BeginSeq()
    {   
        if (_Vibrate)
        {
            CommonAction.Vibrate();
        }

        // Vibration runs before this check, so it still happens when there is no game camera; only
        // the shake is skipped and logged.
        if (null == GameCamera.instance)
        {
            Debug.Log("There's no Game Camera");
            return;
        }

        GameCamera.instance.Shake(_ShakeTime, _ShakeRange);
    }
}
