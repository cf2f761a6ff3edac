/*
 * Drives the global Time.timeScale. Awake indexes the preset curves by name. SetTimeScale or
 * Restore records a begin and end time and enables the component, and Update then applies the
 * curve, or a linear ramp back to 1, each frame until Reset returns the scale to 1. Pause sets the
 * scale to 0 and disables the component; while paused, Reset, Restore and the float SetTimeScale
 * do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TimeScaleCurve
{
	public string name { get{ return _Name; } }
	public string _Name;
	public string _Comment;

	public AnimationCurve _curve;
}

public class TimeScaleManager : MonoBehaviour
{
	public static TimeScaleManager instance = null;

	public  TimeScaleCurve[] _presets;
	public  int      _testPresetIndex = 0;
	public  float    _restoreTime = 0.1f;
	protected float _beginTime;
	protected float _endTime;
	protected float _beginValue;
	protected float _endValue;
	protected bool _backupEnabled = false;
	protected bool _isPaused = false;
	protected AnimationCurve _curCurve = null;
	protected Dictionary<string, TimeScaleCurve> _search = new Dictionary<string, TimeScaleCurve>();

	public bool paused{ get{ return _isPaused; } }

	void Start ()
	{
		
	}

	void Awake()
	{
		instance = this;
		
		foreach( TimeScaleCurve it in _presets ) {
			// Presets with empty names can be reached only by index, and a duplicate name makes
			// Add throw.
			if ( 0 < it.name.Length ) {
				_search.Add( it.name, it );
			}
		}
	}

	public void Pause( bool bPause ) 
	{
		if ( bPause ) {
			Time.timeScale = 0;

			_backupEnabled = this.enabled;
			this.enabled = false;
		} else {
			Time.timeScale = 1.0f;
			_backupEnabled = this.enabled;
			this.enabled = true;
		}

		_isPaused = bPause;
	}

	void Reset()
	{
		if ( paused ) {
			return;
		}
		_curCurve = null;

		_beginTime = 0.0f;
		_endTime = 0.0f;
		
		Time.timeScale = 1.0f;
		this.enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Time.time > _endTime) {
			Reset();
			return;
		}

		// Gives progress from 0 to 1 across the window: with begin 10, end 10.5 and time 10.25, tm
		// is 0.5, so a Restore from 0.2 ramps to 0.6.
		float tm = (Time.time - _beginTime) / (_endTime - _beginTime);
		float value = 1.0f;

		if ( null == _curCurve ) {
			value = Mathf.Lerp( _beginValue, _endValue, tm );
		} else {
			value = _curCurve.Evaluate( tm );
		}

		// A negative curve value is skipped, so the previous scale stays in force.
		if ( 0.0f <= value ) {
			Time.timeScale = value;
		}
	}

	public void SetTimeScale( float scale )
	{
		if ( paused ) {
			return;
		}
		Time.timeScale = scale;
		this.enabled = false;
	}

	public void Restore() 
	{
		Restore( _restoreTime );
	}

	public void Restore( float duration )
	{
		if ( paused ) {
			return;
		}

		if ( 0.0f == duration ) {
			Reset();
			return;
		}

		_beginTime = Time.time;
		_endTime = _beginTime + duration;
		_beginValue = Time.timeScale;
		_endValue = 1.0f;
		_curCurve = null;
		this.enabled = true;
	}

	public void SetTimeScale( string name, float time )
	{
		if ( ! _search.ContainsKey( name ) ) {
			return;
		}
		SetTimeScale(	_search[name], time );
	}

	public void SetTimeScale( int index, float time )
	{
		if ( _presets.Length <= index ) {
			return;
		}
		SetTimeScale( _presets[index], time );
	}

	protected void SetTimeScale( TimeScaleCurve curve, float time )
	{
		// A duration of zero or less ends any running effect at once instead of starting one.
		if ( time <= 0.0f ) {
			Reset();
			return;
		}
		_curCurve = curve._curve;
		
		_beginTime = Time.time;
		_endTime = _beginTime + time;

		if ( ! paused ) {
			this.enabled = true;
			// Calling Update directly applies the curve's first value this frame rather than on
			// the next one.
			Update();
		}
	}
}
