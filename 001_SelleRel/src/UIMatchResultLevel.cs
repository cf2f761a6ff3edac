/*
 * Animates the experience bar on the match result screen from the previous exp ratio to the
 * current one, and swaps the level text when a level-up happened. Start queues one segment, or two
 * on level-up (previous ratio to full, then empty to current). Update waits out Delay, dequeues
 * each segment, stamps its start time and lerps the bar over its duration. When the queue runs dry
 * it tells the GUI handler the score animation ended, stops the looping scoring sound and disables
 * itself. The bar itself is found lazily in Update, not in Start.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Updater/Match Result - Level")]
public class UIMatchResultLevel : MonoBehaviour
{
	/// <summary>
	/// One bar segment; begin is set from Time.time when the segment is dequeued, not when it is
	/// queued.
	/// </summary>
	public class AnimParam
	{
		public float from;
		public float to;
		public float begin;
		public float duration;
	}
	
	public float			Delay = 0f;
	public float			Speed = 1f;
	public float			MaxDuration = 2f;
	protected SpriteText[]	_txtLevel;
	protected UIProgressBar	_barExp;
	
	protected Queue<AnimParam>	_anims = new Queue<AnimParam>();
	protected AnimParam	_curAnim = null;
	protected float		_delayTime = 0f;
	
	protected bool		isLevelUp = false;
	protected int		curLV = 1;
	protected int		prevLV = 1;

	protected bool		_playing = false;
	
	protected GameObject _effectUp;
	
	protected float prevExpRatio;
	
	
	private void SetLevelText(string str)
	{
		if (_txtLevel == null)		return;
		
		foreach (SpriteText t in _txtLevel) {
			t.Text = str;
		}
	}
	
	private void Start()
	{
		isLevelUp = GameManager.instance.isLevelUp;
		curLV = GameManager.instance.curLV;
		prevLV = GameManager.instance.prevLV;
		
		prevExpRatio = GameManager.instance.prevExpRatio;

		Transform     tr = transform.FindChild ("SP2_Levelup");
		_effectUp = null != tr ? tr.gameObject : null;
		if (null != _effectUp) {
			_effectUp.SetActiveRecursively (false);
		}
		
		tr = transform.FindChild("SpriteText_Data_Level");
		if (null != tr) {
			_txtLevel = tr.GetComponentsInChildren<SpriteText>();
			SetLevelText(prevLV.ToString());
		}
		
		if (isLevelUp) {
			AnimParam anim = new AnimParam();
			anim.from = GameManager.instance.prevExpRatio;
			anim.to = 1f;
			// Duration is distance divided by Speed and clamped to [0, MaxDuration]; from 0.3 to 1
			// at Speed 1 gives 0.7 s, while at Speed 0.25 the 2.8 s result is clamped to 2 s.
			anim.duration = Mathf.Clamp((anim.to - anim.from) / Speed, 0f, MaxDuration);
			_anims.Enqueue(anim);
			
			anim = new AnimParam();
			anim.from = 0f;
			anim.to = GameManager.instance.curExpRatio;
			anim.duration = Mathf.Clamp((anim.to - anim.from) / Speed, 0f, MaxDuration);
			_anims.Enqueue(anim);
		}
		else {
			AnimParam anim = new AnimParam();
			anim.from = GameManager.instance.prevExpRatio;
			anim.to = GameManager.instance.curExpRatio;
			anim.duration = Mathf.Clamp((anim.to - anim.from) / Speed, 0f, MaxDuration);
			_anims.Enqueue(anim);
		}
		
		_curAnim = null;
		_delayTime = Delay;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Retried every frame until a bar exists, then seeded with the previous ratio so the first
		// drawn value matches the animation start.
		if (null == _barExp) {
			_barExp = gameObject.GetComponentInChildren<UIProgressBar>();
			if (null != _barExp) {
				_barExp.Value = GameManager.instance.prevExpRatio;
			}
		}
	
		if (_delayTime > 0f) {
			_delayTime = Mathf.Max(0f, _delayTime - Time.deltaTime);
			if (_delayTime > 0f)		return;
		}
		
		if (_curAnim == null) {
			if (_anims.Count == 0) {
				OnFinished();
				return;
			}
			
			OnNextAnim();
		}
		
		float factor;
		// A zero duration (no exp gained, or a negative distance clamped to 0) jumps the factor to
		// 1 and ends the segment on its first frame.
		if (_curAnim.duration > 0f) {
			factor = Mathf.Clamp01((Time.time - _curAnim.begin) / _curAnim.duration);
		}
		else {
			factor = 1f;
		}
		
		// Sound starts while any segment is in progress; PlayScoringSound ignores repeated
		// requests for the same state.
		if (1f > factor) {
			PlayScoringSound(true);
			_barExp.Value = Mathf.Lerp(_curAnim.from, _curAnim.to, factor);
		}
		else {
			OnAnimEnd();
		}
	}
	
	private void OnFinished()
	{
		GUIEventHandler.instance.Invoke("OnResultScoreAnimEnd", 0f);		
		PlayScoringSound(false);
		this.enabled = false;
	}
	
	private void PlayScoringSound(bool play)
	{
		// _playing records the loop state, so the sound manager is called only when the state
		// changes.
		if (play == _playing)	return;

		if (play) {
			SoundManager.instance.PlaySound(SoundManager.SCORING_SOUND_NAME, true);
		}
		else {
			SoundManager.instance.StopSound(SoundManager.SCORING_SOUND_NAME);
		}
		
		_playing = play;
	}

	private void OnNextAnim()
	{
		_curAnim = _anims.Dequeue();
		_curAnim.begin = Time.time;
	}
	
	private void OnAnimEnd()
	{
		// Snaps to the exact target, because the last lerp frame stops short of factor 1.
		_barExp.Value = _curAnim.to;
		
		// OnLevelUp runs once, at the end of the first step, when the bar is full.
		if (isLevelUp) {
			OnLevelUp();
			isLevelUp = false;
		}
		
		// Clearing the segment lets the next Update dequeue the following one or finish.
		_curAnim = null;
	}
	
	private void OnLevelUp()
	{
		SetLevelText(curLV.ToString());		
		
		if (null != _effectUp) {
			_effectUp.SetActiveRecursively(true);
		}
		GameManager.eventHandler.OnMatchResultLevelUp();
	}
	
	private void OnDisable()
	{
		// scene 에서 나가면서 OnDisable로 사라지기 때문에 여기서 이렇게 처리해주어야 한다
		SoundManager.instance.StopSound(SoundManager.SCORING_SOUND_NAME);
	}
}
