/*
 * Drives time-based tweens that move, rotate, scale or recolor an AnimTarget. The base Animator
 * records a start time from game time or real time when it is built. It turns elapsed time into a
 * progress value t from 0 to 1 after an optional delay, and hands t to Animate on each Update.
 * Each subclass holds a start value and a delta, runs every component through
 * MotionTweener.TweenMotion with the tween type and duration, and pushes the result to the
 * matching setter on the target. These are plain classes, so the owner must call Update itself and
 * can poll IsActive to tell when a tween has run out.
 */
using UnityEngine;

public class Animator {

	#region Member variables
	protected bool _isRealTime;
	
	protected AnimTarget _animTarget;	
	protected int 	_tweenType;
	protected float _duration;
	protected float _delay;
	protected float _startTime;
	#endregion
	#region Member functions
    public Animator(AnimTarget target, int tweenType, float duration, bool isRealTime) {
        _animTarget = target;
        _tweenType = tweenType;
        _duration = duration;
        _isRealTime = isRealTime;

        // The start time is fixed here from the clock chosen by isRealTime, so a Delay set later
        // still counts from construction.
        _startTime = curTime;
    }
	public AnimTarget AnimTarget {
		get { return _animTarget; }
	}

	public float Delay {
		get { return _delay; }
		set { _delay = value; }
	}
	
	/// <summary>
	/// Stays true until duration plus delay has elapsed; for example, duration 2 and delay 0.5
	/// started at time 10 stays active until curTime reaches 12.5.
	/// </summary>
	public bool IsActive {
		get {
			return (curTime - _startTime) < (_duration + _delay );
		}
	}

    /// <summary>
    /// Real time keeps running when Time.timeScale is 0, while Time.time does not.
    /// </summary>
    public float curTime {
        get { return _isRealTime ? Time.realtimeSinceStartup : Time.time; }
    }

    /// <summary>
    /// Progress after the delay, clamped to 0..1: with start 10, delay 0.5 and duration 2, curTime
    /// 11.5 gives (11.5 - 10 - 0.5) / 2 = 0.5, and any time past 12.5 stays at 1.
    /// </summary>
    public float t {
        get { return Mathf.Clamp01((curTime - _startTime - _delay) / _duration); }
    }

    public bool isRealTime {
        get {return _isRealTime;}
        // _startTime is not re-read here, so after a switch it is compared against the other
        // clock.
        set {
            _isRealTime = value;
        }
    }
	
	public virtual void Update() {
		Animate( t );
	}
	
	public virtual void Animate( float t ) {}

	public virtual void OnDestroy() {}
	#endregion
}

#region PositionAnimator
public class PositionAnimator : Animator {
	protected Vector3 _startPos;
	protected Vector3 _deltaPos;

	/// <summary>
	/// Reused on every Animate call; since Vector3 is a struct, SetAnimPos receives a copy of it.
	/// </summary>
	protected Vector3 _posResult = default( Vector3 );
	#region
	public PositionAnimator( AnimTarget target, int tweenType, float duration, Vector3 startPos, Vector3 deltaPos, bool isRealTime) : base( target, tweenType, duration , isRealTime) {
		_startPos = startPos;
		_deltaPos = deltaPos;
	}
	#endregion
	
	public override void Animate( float t ) {
		_posResult.x = MotionTweener.TweenMotion( _tweenType, t, _startPos.x, _deltaPos.x ,_duration );
		_posResult.y = MotionTweener.TweenMotion( _tweenType, t, _startPos.y, _deltaPos.y ,_duration );
		_posResult.z = MotionTweener.TweenMotion( _tweenType, t, _startPos.z, _deltaPos.z ,_duration );
		
		_animTarget.SetAnimPos( _posResult );
	}
	
	public override void OnDestroy () {}
}
#endregion

#region RotationAnimator

public class RotationAnimator : Animator {
	protected Vector3 _startRot;
	protected Vector3 _deltaRot;

	protected Vector3 _rotResult = default( Vector3 );
	#region
	public RotationAnimator( AnimTarget target, int tweenType, float duration, Vector3 startRot, Vector3 deltaRot, bool isRealTime) : base( target, tweenType, duration, isRealTime ) {
		_startRot = startRot;
		_deltaRot = deltaRot;
	}
	#endregion
	
	public override void Animate( float t ) {
		_rotResult.x = MotionTweener.TweenMotion( _tweenType, t, _startRot.x, _deltaRot.x ,_duration );
		_rotResult.y = MotionTweener.TweenMotion( _tweenType, t, _startRot.y, _deltaRot.y ,_duration );
		_rotResult.z = MotionTweener.TweenMotion( _tweenType, t, _startRot.z, _deltaRot.z ,_duration );
		
		_animTarget.SetAnimRot( _rotResult );
	}
	
	public override void OnDestroy () {}
}
#endregion

#region ScaleAnimator
public class ScaleAnimator : Animator {
	protected Vector3 _startScale;
	protected Vector3 _deltaScale;

	protected Vector3 _scaleResult = default( Vector3 );
	#region Member functions
	public ScaleAnimator( AnimTarget target, int tweenType, float duration, Vector3 startScale, Vector3 deltaScale, bool isRealTime) : base( target, tweenType, duration, isRealTime ) {
		_startScale = startScale;
		_deltaScale = deltaScale;
	}
	#endregion
	
	public override void Animate( float t ) {
		_scaleResult.x = MotionTweener.TweenMotion( _tweenType, t, _startScale.x, _deltaScale.x ,_duration );
		_scaleResult.y = MotionTweener.TweenMotion( _tweenType, t, _startScale.y, _deltaScale.y ,_duration );
		_scaleResult.z = MotionTweener.TweenMotion( _tweenType, t, _startScale.z, _deltaScale.z ,_duration );
		
		_animTarget.SetAnimScale( _scaleResult );
	}
	
	public override void OnDestroy () {}
}
#endregion

#region ColorAnimator

public class ColorAnimator : Animator {
	protected Color _startColor;
	protected Color _deltaColor;

	protected Color _colorResult = default( Color );
	#region
	public ColorAnimator( AnimTarget target, int tweenType, float duration, Color startColor, Color deltaColor, bool isRealTime) : base( target, tweenType, duration, isRealTime ) {
		_startColor = startColor;
		_deltaColor = deltaColor;
	}
	#endregion
	
	public override void Animate( float t ) {
		_colorResult.r = MotionTweener.TweenMotion( _tweenType, t, _startColor.r, _deltaColor.r ,_duration );
		_colorResult.g = MotionTweener.TweenMotion( _tweenType, t, _startColor.g, _deltaColor.g ,_duration );
		_colorResult.b = MotionTweener.TweenMotion( _tweenType, t, _startColor.b, _deltaColor.b ,_duration );
		// Alpha is tweened as well, so a delta with zero alpha keeps the starting transparency.
		_colorResult.a = MotionTweener.TweenMotion( _tweenType, t, _startColor.a, _deltaColor.a ,_duration );
		
		_animTarget.SetAnimColor( _colorResult );
	}
	
	public override void OnDestroy () {}
}
#endregion
