/*
 * Draws a full-screen texture whose alpha follows a curve over time. FadeIn or FadeOut picks a
 * curve and a duration and enables the component. Update evaluates the curve at elapsed time over
 * duration, and OnGUI draws with that colour. The static instance field holds the last instance
 * that ran Awake.
 */
using UnityEngine;

public class FadeOutEffect : MonoBehaviour {
	static public FadeOutEffect instance = null;

	public Texture				_Texture;			// フェード用テクスチャー
	public TimeScaleCurve		_CurveIn;
	public TimeScaleCurve		_CurveOut;

	protected AnimationCurve 	_FadeCurve;
	protected float 			_Alpha = 0.0f;
	protected float 			_BeginTime = 0.0f;
	protected float 			_EndTime = 0.0f;
	protected float				_TotalTime = 0.0f;
	protected Color				_Color = new Color();

	void Awake() {
		instance = this;
	}

	void Update () {
		// A fade-in disables the component once its end time has passed, while a fade-out stays
		// enabled and keeps evaluating with t above 1.
		if (Time.time > _EndTime && isFadeIn) {
			enabled = false;
		}

		if (null != fadeCurve) {
			// t runs from 0 to 1 over the fade; for example, 0.5 s into a 2 s fade gives 0.25.
			float t = (Time.time - _BeginTime) / _TotalTime; 
			_Color.a = fadeCurve.Evaluate(t);
		}
	}

	public AnimationCurve curveIn 	{ get { return (null != _CurveIn) 	? _CurveIn._curve : null; } }
	public AnimationCurve curveOut 	{ get { return (null != _CurveOut) 	? _CurveOut._curve : null; } }
	public AnimationCurve fadeCurve { get { return _FadeCurve; } }

	public bool isFadeIn	{ get { return (curveIn == fadeCurve) ? true : false; } }

	public void FadeIn(float time) {
		_FadeCurve	= instance.curveIn;
		_TotalTime	= time;
		_BeginTime	= Time.time;
		_EndTime	= _BeginTime + _TotalTime;
		enabled		= true;
	}

	public void FadeOut(float time) {
		_FadeCurve	= instance.curveOut;
		_TotalTime	= time;
		_BeginTime	= Time.time;
		_EndTime	= _BeginTime + _TotalTime;
		enabled		= true;
	}

	void OnGUI()
	{
		if (null == _Texture)
			return;

		GUI.color = _Color;
		GUI.DrawTexture(new Rect(0, 0, (float)Screen.width, (float)Screen.height), _Texture);
	}
}
