/*
 * Tweens localScale from _startScale to the scale the object had at Start, over _duration seconds
 * of game time. The curve is picked by _tweenType through MotionTweener, which must already be
 * initialised.
 */
using UnityEngine;

public class ScaleTweener : MonoBehaviour {

	public Vector3 _startScale;
	public float _duration;

	public int _tweenType;

	protected float _startTime;
	protected Transform _TM;
	protected Vector3 _deltaScale;

	// Use this for initialization
	void Start () {
		_startTime = Time.time;
		_TM = transform;

		Vector3 curScale = _TM.localScale;
		_deltaScale = curScale - _startScale;
	}
	
	// Update is called once per frame
	void Update () {
		float elapsedTime = Time.time - _startTime;
		if( elapsedTime > _duration ) {
			return ;
		}

		// Normalised to 0..1 as the curves expect; for example, 0.25 s of a 0.5 s duration gives
		// t=0.5.
		elapsedTime = elapsedTime / _duration;
		
		Vector3 curScale = _TM.localScale;
		curScale.x = MotionTweener.TweenMotion( _tweenType, elapsedTime, _startScale.x, _deltaScale.x, _duration );
		curScale.y = MotionTweener.TweenMotion( _tweenType, elapsedTime, _startScale.y, _deltaScale.y, _duration );
		curScale.z = MotionTweener.TweenMotion( _tweenType, elapsedTime, _startScale.z, _deltaScale.z, _duration );
		_TM.localScale = curScale;
	}
}
