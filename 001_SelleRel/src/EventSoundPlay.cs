/*
 * Describes a named sound event that plays sounds, plays a random sound, or stops sounds through
 * SoundManager. Do dispatches on _Type. Each SoundPlayInfo gives an audio channel index, a volume
 * applied before playing, a loop flag and sound indices.
 */
using UnityEngine;

[System.Serializable]
public class SoundPlayInfo {
	public int _AudioIndex;
	
	public int[]	_SoundIndex;
	public bool	_Loop;
	public float _Volume = 1.0f;
}

[System.Serializable]
public class EventSoundPlay {
	public string _name;
	public string _comment;
	
	public enum PlayStyle	{
		PLAY,
		RANDOM,
		STOP,
	}
	public PlayStyle _Type;
	public SoundPlayInfo[] _Sounds;
	
	public string 	name { get { return _name; } }
	public string	comment { get { return _comment; } }
	
	
	public void Do() {
		switch(_Type) {
		case EventSoundPlay.PlayStyle.PLAY:
			Play();
			break;
		case EventSoundPlay.PlayStyle.RANDOM:
			Random();
			break;
		case EventSoundPlay.PlayStyle.STOP:
			Stop();
			break;
		}
	}
	
	public void Play() {
		// Each of the three actions does nothing when no SoundManager exists.
		SoundManager sm = SoundManager.instance;
		if(null == sm) {
			return;
		}
		foreach(var info in _Sounds) {
			// PLAY uses only the first sound index, and entries with no indices are skipped.
			if(info._SoundIndex.Length == 0) { continue; }

			int audioIndex = info._AudioIndex;
			sm.SetAudioVolume(audioIndex, info._Volume);
			
			sm.PlaySound(audioIndex, info._SoundIndex[0], info._Loop);
		}
	}

	public void Random() {
		SoundManager sm = SoundManager.instance;
		if(null == sm) {
			return;
		}
		foreach(var info in _Sounds) {
			// RANDOM treats the first two indices as the bounds of the pick, so entries with fewer
			// than two are skipped.
			if(info._SoundIndex.Length < 2) { continue; }
			
			int audioIndex = info._AudioIndex;
			int soundIndex = CommonAction.RandomValue(info._SoundIndex[0], info._SoundIndex[1]);
			
			sm.SetAudioVolume(audioIndex, info._Volume);
			sm.PlaySound(audioIndex, soundIndex, info._Loop);
		}
	}

	public void Stop() {
		SoundManager sm = SoundManager.instance;
		if(null == sm) {
			return;
		}
		foreach(var info in _Sounds) {
			sm.StopSound(info._AudioIndex);
		}
	}
}
