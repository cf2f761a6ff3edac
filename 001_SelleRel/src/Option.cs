/*
 * Keeps the BGM, sound and vibration switches in PlayerPrefs, each defaulting to on, and exposes
 * the last instance to run Awake through a static field. Every setter saves all three flags and
 * then applies its own. Load applies only the sound setting, which mutes or unmutes all audio
 * through AudioListener.volume.
 */
using UnityEngine;

public class Option : MonoBehaviour {
	public static Option instance;

	protected bool _bgmON;
	protected bool _soundON;
	protected bool _vibrationON;

	public bool bgmON {
		get {
			return _bgmON;
		}
		set {
			_bgmON = value;
			Save();
			ApplyBgmOption();
		}
	}
	public bool soundON {
		get {
			return _soundON;
		}
		set {
			_soundON = value;
			Save();
			ApplySoundOption();
		}
	}

	public bool vibrationON {
		get {
			return _vibrationON;
		}
		set {
			_vibrationON = value;
			Save();
		}
	}

	public void Load() {
		_bgmON = PlayerPrefs.GetInt( "BGM_ON", 1 ) == 1;
		_soundON = PlayerPrefs.GetInt( "Sound_ON", 1 ) == 1;
		_vibrationON = PlayerPrefs.GetInt( "Vib_ON", 1 ) == 1;

		ApplySoundOption();
	}
	public void ApplyBgmOption() {
		// Without a SoundManager the BGM change is only saved, not applied.
		if( null == SoundManager.instance ) {
			return;
		}

		if( _bgmON ) {
			SoundManager.instance.PlayNextBgm();
		} else {
			SoundManager.instance.StopBgm();
		}
	}
	public void ApplySoundOption() {
		if( _soundON ) {
			AudioListener.volume = 1;
		} else {
			AudioListener.volume = 0;
		}
	}
	public void Save() {
		PlayerPrefs.SetInt( "BGM_ON", _bgmON ? 1 : 0 );
		PlayerPrefs.SetInt( "Sound_ON", _soundON ? 1 : 0 );
		PlayerPrefs.SetInt( "Vib_ON", _vibrationON ? 1 : 0 );
	}

	void Awake() {
 		instance = this;

		Load();
	}
}
