/*
 * Sequence unit that, when its sequence begins, starts the audience's random animation using the
 * inspector's up and down tween types, Y offset, the two Y limits and the duration range.
 */
using UnityEngine;

[AddComponentMenu("Sequence/Units/Audience")]
public class SeqUnitAudience : SeqUnit
{
    public int _upTweenType;
    public int _downTweenType;
    public float _minYOffset;
    public float _maxY1;
    public float _maxY2;
    public float _animDurationMin;
    public float _animDurationMax;

    override public void BeginSeq()
    {
        AudienceManager.instance.StartRandomAnim(_upTweenType, _downTweenType, _minYOffset, _maxY1, _maxY2, _animDurationMin, _animDurationMax);
    }
}
