/*
 * Plays or stops the AudioSource assigned here, at the moment SoundPlayerBase selects; each PLAY
 * picks one clip at random and reapplies this component's volume and loop.
 */
using UnityEngine;

/// Prefab に登録している SE を再生するのではなく、スクリプトで指定した AudioSource を使う。
/// PlaySound している側で終了時に MonoBehavior の Destroy さえすれば AudioSource も使い捨てにできる。
[AddComponentMenu("Audio/Custom Sound Player")]
public class CustomSoundPlayer : SoundPlayerBase
{
	public AudioSource _CustomSource;
	public AudioClip[] _CustomSounds;
	public bool _Loop;
	public float _Volume = 1.0f;

	protected override void PlaySound()
	{
		if ( null == _CustomSource ) {
			return;
		}

		switch ( _Play ) {
		case ePlayType.PLAY:
		{
			if( null == _CustomSounds || 0 == _CustomSounds.Length )	return;
			// The integer Range excludes its upper bound, so with 3 clips the index is 0, 1 or 2.
			var index = UnityEngine.Random.Range( 0, _CustomSounds.Length );
			_CustomSource.clip		= _CustomSounds[ index ];
			_CustomSource.volume	= _Volume;
			_CustomSource.loop		= _Loop;
			_CustomSource.Play();
		}
			break;
		case ePlayType.STOP:
			_CustomSource.Stop();
			break;
		}
	}
}
