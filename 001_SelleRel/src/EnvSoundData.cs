/*
 * Serializable description of an environment sound, holding its name and the minimum and maximum
 * wait before it plays; it is usable only with a name and a positive maximum.
 */
using UnityEngine;

[System.Serializable]
public class EnvSoundData
{
	public string _SoundName;
	public float _PlayTermMin;
	public float _PlayTermMax;

	/// <summary>プロパティ： 音の名前</summary>
	public string soundName { get { return _SoundName; } }

	/// <summary>プロパティ： 再生までの時間・最少値</summary>
	public float playTermMin { get { return _PlayTermMin; } }
	/// <summary>プロパティ： 再生までの時間・最大値</summary>
	public float playTermMax { get { return _PlayTermMax; } }

	/// <summary>プロパティ： 使ってよい音かどうか</summary>
	public bool isAvailable { get { return !string.IsNullOrEmpty(soundName) && playTermMax > 0f; } }
}
