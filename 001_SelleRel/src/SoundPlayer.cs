/*
 * Plays or stops a SoundSet registered in SoundManager by name, at the moment SoundPlayerBase
 * selects; an unknown name does nothing.
 */
using UnityEngine;

// SoundManager に登録しておいた SE を再生する
[AddComponentMenu("Audio/Sound Player")]
public class SoundPlayer : SoundPlayerBase {
	public string _SoundName;

	override protected void PlaySound()
	{
		if ( null == SoundManager.instance ) {
			return;
		}

		switch ( _Play ) {
		case ePlayType.PLAY: SoundManager.instance.PlaySound( _SoundName ); break;
		case ePlayType.STOP: SoundManager.instance.StopSound( _SoundName ); break;
		}
	}
}
