/*
 * Passes _index and this step's _duration to TimeScaleManager when the step begins.
 */
using UnityEngine;

// TimeScaleManager を使って、TimeScale を変化させる
[AddComponentMenu("Sequence/Units/Time Scale")]
public class SeqUnitTimeScale : SeqUnit
{
	public int _index;

	//---- Member Functions -----------
	public override	void BeginSeq ()
	{
		TimeScaleManager.instance.SetTimeScale( _index, _duration );
	}
}
