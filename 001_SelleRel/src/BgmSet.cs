/*
 * A serializable named group of BGM clips, which SoundManager indexes by name; numSound reads zero
 * when the clip array is null.
 */
using UnityEngine;
using System;

[Serializable]
public class BgmSet 
{
	public string		_Name;					// 名前
	public string		_Tag;						// 検索などの補助用タグ
	public string		_Comment;				// コメント
	
	public AudioClip[]	_Sounds;				// ここから１つを選んで鳴らす
	
	public string name { get { return _Name; } }
	public int numSound { get { return _Sounds != null ? _Sounds.Length : 0; } }
	public AudioClip[] sounds { get { return _Sounds; } }
}
