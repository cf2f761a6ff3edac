using UnityEngine;

// N 個の中から選ばれた 1 個の SeqUnit を返す
[AddComponentMenu("Sequence/Units/Random Select")]
public class SeqUnitRandomSelect : SeqUnit
{
	// 候補の中からランダムに選んで返す
	public override SeqUnit nextSeqUnit { 
		get {
			// An empty candidate list ends the chain.
			if ( _nextSeqUnits.Length == 0 ) {
				return null;
			}
		
			// Example: three candidates give RandomValue(0, 2); assumes RandomValue includes the
			// upper bound.
			int cand = CommonAction.RandomValue( 0, _nextSeqUnits.Length - 1 );
			return _nextSeqUnits[cand];
		}
	}

	//---- Member Variables -----------
	public SeqUnit[] _nextSeqUnits; // 候補の SeqUnit Array

}
