/*
 * Singleton that owns one BGM AudioSource and a pool of indexed AudioSources, plus name lookups
 * for BGM sets and sound sets built in Awake. BGM plays as a shuffle: PlayNextBgm picks a random
 * clip from the current set and records when it ends, and Update calls it again at that time until
 * StopBgm. Effects play either by source and clip index or through a named SoundSet; unknown names
 * and indexes at or beyond the array lengths are ignored. PlayNextBgm and index-based PlaySound
 * return early when the matching Option flag is off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so callers find it only after this component has awoken; a later SoundManager
	/// replaces it.
	/// </summary>
	public static SoundManager	instance;

	//---- 再生オーディオソース -----
	public AudioSource	_bgmAudioObj;	// BGM 再生用のAudioSource
	public AudioSource[]	_audioObjs;	// 音源データ保持用のAudioSource

	//---- 設定データ -----
	public BgmSet[]		_bgm;

	public AudioClip[]	_soundArray;
	public SoundSet[]	_soundSet;

	//---- Member Function -----------
	void	Awake ()
	{
		instance	= this;

		// 高速化のためにDictionaryに登録する
		foreach ( var bgmSet in _bgm ) {
			// Dictionary.Add throws on a name that is a duplicate under the dictionaries'
			// comparer, so each set name must be distinct.
			_searchBgm.Add( bgmSet.name, bgmSet );
		}

		foreach ( var soundSet in _soundSet ) {
			_searchName.Add( soundSet.name, soundSet );
		}
	}

	void	Start()
	{
		// DontDestroy の子供にくっついているので、どんな CriticalLevel からでも鳴らせるように
		// ここで Listener からの影響を ignore しておく
		_bgmAudioObj.ignoreListenerVolume = true;

		PlayNextBgm();
	}


	void	Update ()
	{
		// 曲の再生時間が終わったら次の曲をかける
		if ( false == _isBGMStopped && Time.realtimeSinceStartup > _bgmChangeTime ) {
			PlayNextBgm();
		}
	}

	//--------
	public	void	StopBgm()
	{
		_bgmAudioObj.Stop();
		_isBGMStopped = true;
	}

	public	void	PlayBgm( string name )
	{
		BgmSet next = null;
		if ( false == _searchBgm.TryGetValue( name, out next ) ) return;
		// Asking for the current set while it plays does nothing, so the playing track keeps going.
		if ( next == currentBgm && false == _isBGMStopped ) return;
		currentBgm = next;
		PlayNextBgm();
	}

	// 次の曲を再生する
	public	void	PlayNextBgm()
	{
		// While BGM is off, _isBGMStopped keeps its value, so once the change time has passed
		// Update keeps retrying every frame.
		if( Option.instance.bgmON == false )	return;

		if ( currentBgm == null || currentBgm.numSound == 0 ) return;

		// Play()するだけで前の曲は止まるので、ここではStopを呼ばない

		// 曲を選んで再生する
		var index = UnityEngine.Random.Range( 0, currentBgm.numSound );
		_bgmAudioObj.clip = currentBgm.sounds[index];
		_bgmAudioObj.Play();
		_isBGMStopped = false;
		
		// 次に鳴らすまで時間
		_bgmChangeTime = Time.realtimeSinceStartup + _bgmAudioObj.clip.length;
	}

	public	void	SetBgmPitch ( float pitch )
	{
		_bgmAudioObj.pitch = pitch;
	}

	// 指定のインデックスで SoundArray にある音源を再生する
	public	void	PlaySound( int audioIndex, int soundIndex )
	{
		PlaySound( audioIndex, soundIndex, false );
	}

	public	void	PlaySound( int audioIndex, int soundIndex, bool bLoop )
	{
		if( Option.instance.soundON == false )	return;

		// A call whose index reaches an array's length plays nothing.
		if ( audioIndex < _audioObjs.Length && soundIndex < _soundArray.Length ) {
			AudioSource audio = _audioObjs[ audioIndex ];
			audio.clip = _soundArray[ soundIndex ];
			audio.loop = bLoop;
			audio.Play();
		}
	}

	public	void	StopSound( int audioIndex )
	{
		if ( audioIndex < _audioObjs.Length ) {
			AudioSource audio = _audioObjs[ audioIndex ];
			audio.Stop();
		}
	}

	public	void	SetAudioVolume( int audioIndex, float vol )
	{
		if ( audioIndex < _audioObjs.Length ) {
			AudioSource audio = _audioObjs[ audioIndex ];
			audio.volume = vol;
		}
	}

	//------------------

	protected	SoundSet	FindSoundByName( string name )
	{
		// Returns null for unknown names, which every named PlaySound and StopSound overload
		// treats as a no-op.
		if ( false == _searchName.ContainsKey( name ) ) return null;
		return _searchName[name];
	}

	//----
	public	void	PlaySound( string name )
	{
		var sound = FindSoundByName( name );
		if ( null == sound ) return;
		sound.Play();
	}

	public	void	PlaySound( string name, bool loop )
	{
		var sound = FindSoundByName( name );
		if ( null == sound ) return;
		sound.Play( loop );
	}

	public	void	PlaySound( string name, float volume )
	{
		var sound = FindSoundByName( name );
		if ( null == sound ) return;
		sound.Play( volume );
	}

	public	void	PlaySound( string name, float volume, bool loop )
	{
		var sound = FindSoundByName( name );
		if ( null == sound ) return;
		sound.Play( volume, loop );
	}

	public	void	StopSound( string name )
	{
		var sound = FindSoundByName( name );
		if ( null == sound ) return;
		sound.Stop();
	}

	//---- Static Member Variables -------
	[NonSerialized]
	public static string SCORING_SOUND_NAME = "Scoring";
	[NonSerialized]
	public static string ROUND_END_SOUND_NAME = "RoundEnd";

	/// <summary>
	/// Stays true until a clip actually plays, so Update never calls PlayNextBgm while nothing is
	/// scheduled.
	/// </summary>
	protected bool		_isBGMStopped = true;			// BGM の再生を止めているか
	protected float 	_bgmChangeTime; 					// BGM を切り替えるまでの時間
	protected BgmSet	currentBgm		= null;	// 現在再生中のBGM
	/// <summary>
	/// Both lookups share the same comparer type, so BGM names and sound names follow one matching
	/// rule.
	/// </summary>
	protected Dictionary<string, SoundSet>	_searchName	= new Dictionary<string, SoundSet>( new StringComparerIgnoreCase() );
	protected Dictionary<string, BgmSet>	_searchBgm	= new Dictionary<string, BgmSet>( new StringComparerIgnoreCase() );
}
