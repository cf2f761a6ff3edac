/*
 * Plays, randomly picks or stops sounds on one of SoundManager's indexed AudioSources, as _Type
 * selects when the step begins; each branch does nothing if no SoundManager exists.
 */
using UnityEngine;

//--------------------------
// 指定のインデックスで SoundManager の SoundArray にある音源を再生する
[AddComponentMenu("Sequence/Units/Play Sound")]
public class SeqUnitPlaySound : SeqUnit
{
	public enum PlayStyle
	{
		PLAY,
		RANDOM,
		STOP,
	}

	public PlayStyle _Type;
	public int _AudioIndex;
	public int[] _SoundIndex;
	public bool[] _Loop;
	public float _Volume = 1.0f;

	public override	void BeginSeq ()
	{
		switch ( _Type ) {
		case PlayStyle.PLAY: Play(); break;
		case PlayStyle.RANDOM: Random(); break;
		case PlayStyle.STOP: Stop(); break;
		}
	}
	
	protected void Play ()
	{
		SoundManager manager = SoundManager.instance;
		if ( null == manager ) {
			return;
		}
		
		manager.SetAudioVolume( _AudioIndex, _Volume );

		// Every entry targets the same AudioSource, and each call reassigns its clip and restarts
		// it, so the last entry is the one left playing.
		for ( int i = 0; i < _SoundIndex.Length; ++i ) {
			manager.PlaySound( _AudioIndex, _SoundIndex[i], IsLoop( i ) );
		}
	}

	protected void Random ()
	{
		SoundManager manager = SoundManager.instance;
		if ( null == manager ) {
			return;
		}

		// _SoundIndex[0] and [1] are the bounds passed to CommonAction.RandomValue; with fewer
		// than two entries the step logs and plays nothing.
		if ( _SoundIndex.Length < 2 ) {
			Debug.Log( "Wrong Parameter" );
			return;
		}
		
		manager.SetAudioVolume( _AudioIndex, _Volume );
		manager.PlaySound( _AudioIndex, CommonAction.RandomValue( _SoundIndex[0], _SoundIndex[1] ), IsLoop( 0 ) );
	}

	protected void Stop ()
	{
		SoundManager manager = SoundManager.instance;
		if ( null == manager ) {
			return;
		}
		
		manager.StopSound( _AudioIndex );
	}

	/// <summary>
	/// Indexes _Loop by a position in _SoundIndex.
	/// </summary>
	protected bool IsLoop ( int index )
	{
		// Positions past the end of _Loop default to non-looping; for example, three sounds with a
		// one-entry _Loop can loop only the first.
		if ( index < _Loop.Length ) {
			return _Loop[index];
		}
		return false;
	}
}
