/*
 * Sequence unit that triggers audience photo flashes when its sequence begins, with a count from
 * CommonAction.RandomValue over _CountMin and _CountMax, spaced by _TimeGap.
 */
using UnityEngine;

[AddComponentMenu("Sequence/Units/Photo Flash")]
public class SeqUnitPhotoFlash : SeqUnit
{
    public int _CountMin;
    public int _CountMax;
    public float _TimeGap;

    override public void BeginSeq()
    {
        AudienceManager audience = AudienceManager.instance;
        if (null == audience) { return; }

        audience.PhotoFlashes(CommonAction.RandomValue(_CountMin, _CountMax), _TimeGap);
    }
}
