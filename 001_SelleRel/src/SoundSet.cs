/*
 * A named group of clips on one AudioSource: each Play picks a clip at random and applies volume
 * and loop, and Stop halts the source only if it still holds the clip last chosen here.
 */
using UnityEngine;
using System;

[Serializable]
public class SoundSet
{
	public string		_Name;					// 名前
	public string		_Tag;						// 検索などの補助用タグ
	public string		_Comment;				// コメント

	public AudioSource	_Source;				// 音を鳴らすソース
	public AudioClip[]	_Sounds;				// ここから１つを選んで鳴らす
	public bool			_Loop;					// ループ設定

	protected AudioClip	_current;// 現在再生中のSE
	public float		_Volume = 1.0f;// 音量を調整する為のもの

	public string name { get { return _Name; } }
	public int numSound { get { return _Sounds != null ? _Sounds.Length : 0; } }
	public AudioClip[] sounds { get { return _Sounds; } }

	public void Play()
	{
		Play( _Volume, _Loop );
	}

	public void Play( float volume )
	{
		Play( volume, _Loop );
	}

	public void Play( bool loop )
	{
		Play( _Volume, loop );
	}

	public void Play( float volume, bool loop )
	{
		if ( null == _Source || null == _Sounds || _Sounds.Length == 0 ) return;

		var index = UnityEngine.Random.Range( 0, _Sounds.Length );
		var sound = _Sounds[index];

		_Source.volume = volume;
		_Source.loop = loop;

		// 前回再生してからの間でシーンが切り替わるなどして Clip が一緒なこともあるので
		if ( _Source.clip != sound || false == _Source.isPlaying ) {
			_Source.clip = sound;
			_Source.Play();
		}

		_current = sound;
	}

	public void Stop()
	{
		// If another player has since put a different clip on the shared source, Stop leaves it
		// alone.
		if ( null == _Source || _Source.clip != _current ) return;
		_Source.Stop();
	}
}
