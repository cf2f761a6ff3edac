/*
 * Calls the subclass's PlaySound at one chosen lifecycle moment, optionally after a delay: Do
 * either plays at once or, with _DelayTime set, records a start time that Update then waits for.
 */
using UnityEngine;

// 指定のタイミングで PlaySound を呼ぶ基底クラス
public class SoundPlayerBase : MonoBehaviour
{
	public enum ePlayTiming
	{
		ON_AWAKE,
		ON_START,
		ON_ENABLE,
		ON_DISABLE,
		ON_VISIBLE,
		ON_INVISIBLE,
	}

	public enum ePlayType
	{
		PLAY,
		STOP,
	}

	public ePlayTiming	_When;
	public ePlayType	_Play;
	public float		_DelayTime;

	protected bool		_done;
	protected bool		started;
	protected float		startTime = float.MaxValue;

	protected void Start()
	{
		started = true;
		if ( _When != ePlayTiming.ON_START ) return;
		Do();
	}

	protected void Awake()
	{
		if ( _When != ePlayTiming.ON_AWAKE ) return;
		Do();
	}

	protected void OnEnable()
	{
		// OnEnable runs before Start on first activation; the started check keeps enable and
		// disable triggers from firing on that initial pass.
		if ( false == started || _When != ePlayTiming.ON_ENABLE ) return;
		Do();
	}

	protected void OnDisable()
	{
		if ( false == started || _When != ePlayTiming.ON_DISABLE ) return;
		Do();
	}

	protected void Update()
	{
		if ( _done ) return;
		// startTime stays at float.MaxValue while no delay is pending, so this waits until Do
		// schedules one.
		if ( Time.time < startTime ) return;
		Do();
	}

	protected void OnBecameVisible()
	{
		if ( _When != ePlayTiming.ON_VISIBLE ) return;
		Do();
	}

	protected void OnBecameInvisible()
	{
		if ( _When != ePlayTiming.ON_INVISIBLE ) return;
		Do();
	}

	protected virtual void PlaySound()
	{
	}

	// 遅延指定があれば再生時刻を決めて Update で待つ
	protected void Do()
	{
		// The MaxValue check makes the first call schedule and the later call from Update play;
		// for example, a 2 s delay triggered at time 5 plays at 7.
		if ( _DelayTime > 0.0f && startTime == float.MaxValue ) {
			startTime = Time.time + _DelayTime;
			_done = false;
			return;
		}

		_done = true;
		startTime = float.MaxValue;
		PlaySound();
	}
}
