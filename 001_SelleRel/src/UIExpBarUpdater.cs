/*
 * Animates the UIProgressBar on the same object toward the current experience ratio at _Speed per
 * second, capped at _MaxDuration, looping the scoring sound while it moves. An enable after Start
 * fills from 0, RefreshImmediately jumps with no animation, and LevelUp runs from the current
 * value to 1 and returns how long that takes.
 */
using UnityEngine;

[AddComponentMenu("Updater/Exp Bar")]
public class UIExpBarUpdater : MonoBehaviour
{
	public float _Speed=10.0f;
	public float _MaxDuration=2.0f;
	
	protected UIProgressBar _bar=null;
	protected float _from=0.0f;
	protected float _to;
	protected float _beginTime;
	protected float _duration=0.0f;
	
	protected bool m_started;
	protected float _endTime=0.0f;
	protected bool _animating=false;
	
	public float duration {
		get { return _duration; }
	}
	
	void Start(){
		if(m_started) { return; }
		m_started=true;
	}
	void Awake(){
		_bar=GetComponent<UIProgressBar>();
	}
	
	void Update() {
		if(!_animating) { return; }
		
		// _duration is above 0 whenever _animating is set, so the divisor here is never zero.
		float t=Mathf.Clamp01((Time.time-_beginTime)/_duration);
		_bar.Value=Mathf.Lerp(_from, _to, t);
		if(Time.time>=_endTime) {
			SoundManager.instance.StopSound(SoundManager.SCORING_SOUND_NAME);
			_animating=false;
		}
	}
	
	void OnEnable(){
		if(!m_started) { return; }
		Refresh();
	}
	
	void Refresh()
	{
		Refresh(0.0f, GameManager.instance.curExpRatio);
	}
	public void RefreshImmediately()
	{
		float ratio=GameManager.instance.curExpRatio;
		Refresh(ratio, ratio);
	}
	void Refresh(float from, float to)
	{
		_from=from;
		_to=to;
		// A gap of 0.5 at speed 10 takes 0.05s; equal ends give 0, so the bar is set at once and
		// the sound stops.
		_duration=Mathf.Min(_MaxDuration, Mathf.Abs(_to-_from)/_Speed);
		_animating=(0.0f < _duration) ? true : false;
		if(_animating) {
			_beginTime=Time.time;
			_endTime=_beginTime+_duration;
			SoundManager.instance.PlaySound(SoundManager.SCORING_SOUND_NAME, true);
		}
		else {
			SoundManager.instance.StopSound(SoundManager.SCORING_SOUND_NAME);
			if(null!=_bar) {
				_bar.Value=to;
			}
		}
	}
	
	public void Reset()
	{
		if(null!=_bar) { _bar.Value=0.0f; }
		_animating=false;
		SoundManager.instance.StopSound(SoundManager.SCORING_SOUND_NAME);
	}

	public float LevelUp()
	{
		Refresh(_bar.Value, 1.0f);
		return _duration;
	}
}
