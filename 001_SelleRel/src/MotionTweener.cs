/*
 * Holds easing curves and a table that picks one by index: 0 is Linear, 1 to 10 are ease-in curves
 * and 11 to 20 the matching ease-out curves. Init fills the table once, and this must happen
 * before TweenMotion is called. Each table curve takes t as a fraction from 0 to 1 and returns
 * startValue plus deltaValue shaped by the curve, so t=0 gives the start and t=1 the end. The
 * InOut variants are not in the table and take t from 0 to 2.
 */
using UnityEngine;

public class MotionTweener {
	protected static bool _inited = false;
	public static void Init() {
		if( _inited ) {
			return;
		}
		_tweenFuncs[ 0 ] = Linear;
		_tweenFuncs[ 1 ] = Elastic_EaseIn;
		_tweenFuncs[ 2 ] = Back_EaseIn;
		_tweenFuncs[ 3 ] = Quadratic_EaseIn;
		_tweenFuncs[ 4 ] = Exponential_EaseIn;
		_tweenFuncs[ 5 ] = Cubic_EaseIn;
		_tweenFuncs[ 6 ] = Circular_EaseIn;
		_tweenFuncs[ 7 ] = Bounce_EaseIn;
		_tweenFuncs[ 8 ] = Sinusoidal_EaseIn;
		_tweenFuncs[ 9 ] = Quintic_EaseIn;
		_tweenFuncs[ 10 ] = Quartic_EaseIn;

		_tweenFuncs[ 11 ] = Elastic_EaseOut;
		_tweenFuncs[ 12 ] = Back_EaseOut;
		_tweenFuncs[ 13 ] = Quadratic_EaseOut;
		_tweenFuncs[ 14 ] = Exponential_EaseOut;
		_tweenFuncs[ 15 ] = Cubic_EaseOut;
		_tweenFuncs[ 16 ] = Circular_EaseOut;
		_tweenFuncs[ 17 ] = Bounce_EaseOut;
		_tweenFuncs[ 18 ] = Sinusoidal_EaseOut;
		_tweenFuncs[ 19 ] = Quintic_EaseOut;
		_tweenFuncs[ 20 ] = Quartic_EaseOut;

		_inited = true;
	}

	protected delegate float Tween(float t, float startValue, float deltaValue, float duration);

	protected static Tween[] _tweenFuncs = new Tween[21];

	public static float TweenMotion( int tweenType, float t, float startValue, float deltaValue, float duration ) {
		// Only values above 20 are clamped, to Quartic_EaseOut.
		if( tweenType > 20 ) {
			tweenType = 20;
		}
		return _tweenFuncs[ tweenType ]( t , startValue, deltaValue, duration );
	}


	/// <summary>
	/// Example: t=0.25, start 10 and delta 4 give 11.
	/// </summary>
	public static float Linear( float t, float startValue, float deltaValue, float duration ) {
		return deltaValue * t + startValue;
	}
		
	public static float Elastic_EaseIn( float t, float startValue, float deltaValue, float duration ) {
		if( t == 0 ) {
			return startValue;
		}
		if( t == 1.0f ) {
			return startValue + deltaValue;
		}

		// Period p and phase s both scale with duration, so duration cancels out. For the shifted
		// t, the sine argument is (t-0.075)*2π/0.3, which gives about 3.3 waves. At t=1 the
		// shifted t is 0 and the sine is -1, so x equals deltaValue, matching the end guard.
		float p = duration * 0.3f;
		float s = p / 4.0f;

		float c = deltaValue;
		float b = startValue ;

		float x;

		t -= 1.0f;
		x = -(c*Mathf.Pow(2.0f,10*t) * Mathf.Sin((t*duration-s)*(2*Mathf.PI)/p));
		
		return x + b;
	}
		
	public static float Elastic_EaseOut( float t, float startValue, float deltaValue, float duration ) {
		if( t == 0 ) {
			return startValue;
		}
		if( t == 1.0f ) {
			return startValue + deltaValue;
		}

		// Same wave as Elastic_EaseIn but decaying as 2^(-10t); at t=0 the sine is -1, so the
		// formula alone also gives startValue.
		float p = duration * 0.3f;

		float s = p / 4f;

		float a = deltaValue;
		return (a * Mathf.Pow (2f, -10f * t) * Mathf.Sin((t * duration -s) * (2f * Mathf.PI) / p) + deltaValue + startValue);
	}
		
	public static float Elastic_EaseInOut( float t, float startValue, float deltaValue, float duration ) {
		if( t == 0 ) {
			return startValue;
		}
		if( t == 2 ) {
			return startValue + deltaValue;
		}
		float p = duration * 0.45f;
		float c = deltaValue;
		float s =  p / 4f;

		
		if (t < 1) {
			t -= 1f;
			return -0.5f * (c * Mathf.Pow (2f, 10f * t) * Mathf.Sin((t * duration - s) * (2f * Mathf.PI) / p)) + startValue;
			
			
			
		}
		else
		{
			t-=1;
			return c * Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * duration - s) * (2 * Mathf.PI) / p) * 0.5f + deltaValue + startValue;
		}
			
	}

	public static float Back_EaseIn( float t, float startValue, float deltaValue, float duration ) {
		// s sets the overshoot. The curve first dips below the start, to about start - 0.088*delta
		// at t=0.5, then ends at start + delta at t=1.
		const float s = 1.70158f;
		float c = deltaValue;
		float b = startValue;

		return c * t * t * ((s + 1) * t - s) + b;
	}

	public static float Back_EaseOut( float t, float startValue, float deltaValue, float duration ) {
		const float s = 1.70158f;
		float c = deltaValue;
		float b = startValue;
		// Shifting t to t-1 mirrors Back_EaseIn, so the value overshoots past the end before
		// settling on it at t=1.
		t--;
		return c * (t * t * ((s + 1) * t + s) + 1) + b;
	}

	public static float Back_EaseInOut( float t, float startValue, float deltaValue, float duration ) {
		float s = 1.70158f;
		
		float c = deltaValue;
		float b = startValue;
			
		if( t < 1 ) {
			s = s * 1.525f;
			return c / 2 * (t * t * ((s + 1) * t - s)) + b;
		}

		t -= 2;
		s = s * 1.525f;
		return c / 2 * (t * t * ((s + 1) * t + s) + 2) + b;
	}

	public static float Quadratic_EaseIn( float t, float startValue, float deltaValue, float duration ) {
		float c = deltaValue;
		float b = startValue;

		return c * t * t + b;
	}

	public static float Quadratic_EaseOut( float t, float startValue, float deltaValue, float duration ) {
		float c = deltaValue;
		float b = startValue;

		// Example: t=0.5 gives -c*0.5*(-1.5) = 0.75 of deltaValue.
		return -c * t * (t-2) + b;
	}

	public static float Exponential_EaseIn( float t, float startValue, float deltaValue, float duration ) {
		// The guard makes t=0 exact, since the formula alone would give 2^-10, about 0.001 of
		// deltaValue.
		if( t == 0 ) {
			return startValue;
		}
		float c = deltaValue;
		float b = startValue;

		return c * Mathf.Pow( 2, 10 * (t-1) ) + b;
	}

	public static float Exponential_EaseOut( float t, float startValue, float deltaValue, float duration ) {
		float c = deltaValue;
		float b = startValue;

		if( t == 1.0f ) {
			return b + c;
		}
		
		return c * ( -Mathf.Pow( 2, -10 * t ) + 1 ) + b;
	}

	public static float Cubic_EaseIn( float t, float startValue, float deltaValue, float duration ) {
		float c = deltaValue;
		float b = startValue;

		return c * t * t * t + b;
	}

	public static float Cubic_EaseOut( float t, float startValue, float deltaValue, float duration ) {
		float c = deltaValue;
		float b = startValue;

		// Example: t=0.5 becomes -0.5, giving -0.125+1 = 0.875 of deltaValue, against 0.125 for
		// Cubic_EaseIn.
		t -= 1f;
		return c * (t * t * t + 1f) + b;
	}

	public static float Circular_EaseIn( float t, float startValue, float deltaValue, float duration ) {
		float c = deltaValue;
		float b = startValue;

		// t must stay within 0 to 1 for the square root; t=0.6 gives -(0.8-1) = 0.2 of deltaValue.
		return -c  * (Mathf.Sqrt(1 -  t * t) - 1) + b;
	}

	public static float Circular_EaseOut( float t, float startValue, float deltaValue, float duration ) {
		float c = deltaValue;
		float b = startValue;

		t -= 1;
		return c * Mathf.Sqrt(1 - t * t) + b;
	}

	public static float Bounce_EaseIn( float t, float startValue, float deltaValue, float duration ) {
		float c = deltaValue;
		float b = startValue;
		float d = duration;

		return c - Bounce_EaseOut(1 - t, 0, c, d) + b;
	}

	public static float Bounce_EaseOut( float t, float startValue, float deltaValue, float duration ) {
		float c = deltaValue;
		float b = startValue;

		// Uses four parabolas split at 1/2.75, 2/2.75 and 2.5/2.75. Because 7.5625 is 2.75
		// squared, the first one reaches deltaValue exactly at t=1/2.75. Each later one dips to
		// 0.75, 0.9375 and 0.984375 of deltaValue at its middle and meets deltaValue at both of
		// its ends.
		float f = 1/2.75f;
		
		if (t < f) {
			return c * (7.5625f * t * t) + b;
		} else if (t < (2 * f)) {
			t -= (1.5f / 2.75f);
			return c * (7.5625f * (t * t) + 0.75f) + b;
		} else if (t < (2.5f * f)) {
			t -= (2.25f / 2.75f);
			return c * (7.5625f * (t * t) + 0.9375f) + b;
		} else {
			t -= (2.625f / 2.75f);
			return c * (7.5625f * (t * t) + 0.984375f) + b;
		}
	}

	public static float Sinusoidal_EaseIn( float t, float startValue, float deltaValue, float duration ) {
		float c = deltaValue;
		float b = startValue;

		// Example: t=0.5 gives 1-cos(π/4), about 0.293 of deltaValue, while the out curve gives
		// sin(π/4), about 0.707.
		return -c * Mathf.Cos(t / 1 * (Mathf.PI / 2)) + c + b;
	}

	public static float Sinusoidal_EaseOut( float t, float startValue, float deltaValue, float duration ) {
		float c = deltaValue;
		float b = startValue;

		return c * Mathf.Sin(t / 1 * (Mathf.PI / 2)) + b;
	}

	public static float Quintic_EaseIn( float t, float startValue, float deltaValue, float duration ) {
		float c = deltaValue;
		float b = startValue;

		return c * t * t * t * t * t + b;
	}

	public static float Quintic_EaseOut( float t, float startValue, float deltaValue, float duration ) {
		float c = deltaValue;
		float b = startValue;

		t -= 1f;

		return c * (t * t * t * t * t + 1) + b;
	}

	public static float Quartic_EaseIn( float t, float startValue, float deltaValue, float duration ) {
		float c = deltaValue;
		float b = startValue;

		return c * t * t * t * t + b;
	}

	public static float Quartic_EaseOut( float t, float startValue, float deltaValue, float duration ) {
		float c = deltaValue;
		float b = startValue;
		t -= 1;
		
		return -c * ((t)*t*t*t - 1) + b;
	}
}
