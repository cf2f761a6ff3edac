/*
 * Starts a fade in or out on the FadeOutEffect instance, lasting this step's _duration so that it
 * ends with the step; does nothing without an instance.
 */
using UnityEngine;

// フェード処理
[AddComponentMenu("Sequence/Units/FadeOut Effect")]
public class SeqUnitFadeOutEffect : SeqUnit
{
	public enum FadeType { IN, OUT };

	public FadeType _FadeType;

	//---- Member Functions -----------
	public override	void BeginSeq ()
	{
		if ( null == FadeOutEffect.instance ) {
			return;
		}
		
		switch ( _FadeType ) {
		case FadeType.IN: FadeOutEffect.instance.FadeIn( _duration ); break;
		case FadeType.OUT: FadeOutEffect.instance.FadeOut( _duration ); break;
		}
	}
}
