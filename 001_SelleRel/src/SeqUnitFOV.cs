/*
 * Tweens the main camera's field of view from its value at BeginSeq to _destFOV over
 * _interpolationTime, writing it each frame while enabled.
 */
using UnityEngine;

//-------------------------
[AddComponentMenu("Sequence/Units/FOV")]
public class SeqUnitFOV : SeqUnit
{
	public float	_destFOV;
	public float	_interpolationTime;
	public int		_tweenType;

	//---- Member Functions -----------
	// FOV を Interpolation する
	public override	void BeginSeq ()
	{
		_beginTime = Time.realtimeSinceStartup;		
		_startFOV = Camera.main.fieldOfView;

		// divided by zero
		if ( _interpolationTime == 0.0f ) {
			_interpolationTime = 0.0000000001f;
		}

		enabled = true;
	}

	public override	void EndSeq ()
	{
		enabled = false;
	}

	void Update ()
	{
		// IMPOSSIBLE marks a finished tween, which stops further writes until the next BeginSeq.
		if ( _startFOV != IMPOSSIBLE ) {
			float sf = _startFOV;
			// For example, 0.5 s into a 2 s interpolation gives a ratio of 0.25; past the end the
			// ratio is clamped to 1 for one final write.
			float ratio = ( Time.realtimeSinceStartup - _beginTime ) / _interpolationTime;

			if ( ratio > 1.0f ) {
				ratio = 1.0f;
				_startFOV = IMPOSSIBLE;
			}

			Camera.main.fieldOfView = MotionTweener.TweenMotion( _tweenType, ratio, sf, _destFOV - sf, _interpolationTime );
		}
	}

	//---- Member Variables -----------
	protected const float IMPOSSIBLE = -1.0f;

	protected float _beginTime;
	protected float _startFOV = IMPOSSIBLE;
}
