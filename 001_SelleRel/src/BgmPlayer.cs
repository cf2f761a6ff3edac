/*
 * Requests the named BGM from the shared SoundManager on the first Update after Start, and again
 * after each re-enable; SoundManager ignores the repeat while that same set is still playing.
 */
using UnityEngine;

[AddComponentMenu("Audio/Bgm Player")]
public class BgmPlayer : MonoBehaviour
{
	public string	soundName;

	protected bool	started = false;
	protected bool	playing = false;

	protected void	Start()
	{
		started = true;
	}

	protected void	OnDisable()
	{
		// オブジェクトを非アクティブにした場合は BGM を止めずにそのまま鳴らしておく
		playing = false;
	}

	protected void	Update()
	{
		if ( false == started ) return;
		if ( playing ) return;

		Play();
	}

	protected void	Play()
	{
		if ( null != SoundManager.instance && false == string.IsNullOrEmpty( soundName ) ) {
			SoundManager.instance.PlayBgm( soundName );
		}
		playing = true;
	}

	protected void	Stop()
	{
		if ( null != SoundManager.instance ) {
			SoundManager.instance.StopBgm();
		}
		playing = false;
	}
}
