/*
 * Describes one authored tween and turns it into an Animator for an AnimTarget. CreateAnimator
 * reads the target's base position, rotation or scale and works out a start value and a change
 * from _deltaValue1 and _animType1. It then builds the matching animator with _tweenType,
 * _duration and the real-time flag. Colour tweens instead run from _color1 to _color2. The
 * animator's Delay is then set from _startDelay.
 */
using UnityEngine;

[System.Serializable]
public class AnimParam {
	public string _name;
	public int _tweenType;
	public AnimType _animType;
	public AnimType1 _animType1 = AnimType1.ANIM_TO_DELTAVALUE1;
	public float _startDelay;
	public float _duration;
	public Vector3 _deltaValue1;
	public Color _color1;
	public Color _color2;
		
	public enum AnimType {
		POSITION,
		ROTATION,
		SCALE,
		MATERIAL_COLOR
	}

	public enum AnimType1 {
		ANIM_FROM_DELTAVALUE1,
		ANIM_TO_DELTAVALUE1,
		ANIM_COLOR1_TO_COLOR2
	}

	public string name {
		get {
			return _name;
		}
	}

	public Animator CreateAnimator( AnimTarget animTarget ) {
		return CreateAnimator( animTarget, false );
	}
	/// <summary>
	/// Any _animType1 other than ANIM_TO_DELTAVALUE1 takes the from branch. Example: with base
	/// (0,1,0) and _deltaValue1 (0,2,0), to-mode starts at (0,1,0) with change (0,2,0), and
	/// from-mode starts at (0,3,0) with change (0,-2,0).
	/// </summary>
	public Animator CreateAnimator( AnimTarget animTarget, bool isRealTime ) {
		Animator animator = null;
		if( _animType == AnimType.POSITION ) {
			 Vector3 basePos = animTarget.GetBasePos();

			 Vector3 startValue = basePos + _deltaValue1;
			 // Holds the end value; the change passed on is end minus start.
			 Vector3 deltaValue = basePos;
			 if( _animType1 == AnimType1.ANIM_TO_DELTAVALUE1 ) {
				 startValue = basePos;
				 deltaValue = basePos + _deltaValue1;
			 }

			 animator = new PositionAnimator( animTarget, _tweenType, _duration, startValue, deltaValue - startValue, isRealTime );
			}
		else if( _animType == AnimType.ROTATION ) {
			 Vector3 baseRot = animTarget.GetBaseRot();

			 Vector3 startValue = baseRot + _deltaValue1;
			 Vector3 deltaValue = baseRot;
			 if( _animType1 == AnimType1.ANIM_TO_DELTAVALUE1 ) {
				 startValue = baseRot;
				 deltaValue = baseRot + _deltaValue1;
			 }

			 animator = new RotationAnimator( animTarget, _tweenType, _duration, startValue,	deltaValue - startValue, isRealTime );
			}
		else if( _animType == AnimType.SCALE ) {
			 Vector3 baseScale = animTarget.GetBaseScale();

			 Vector3 startValue = baseScale + _deltaValue1;
			 Vector3 deltaValue = baseScale;
			 if( _animType1 == AnimType1.ANIM_TO_DELTAVALUE1 ) {
				 startValue = baseScale;
				 deltaValue = baseScale + _deltaValue1;
			 }

			 animator = new ScaleAnimator( animTarget, _tweenType, _duration, startValue,	deltaValue - startValue, isRealTime );
			}
		else if( _animType == AnimType.MATERIAL_COLOR ) {
			animator = new ColorAnimator( animTarget,  _tweenType, _duration, _color1, _color2 - _color1, isRealTime );
		}
		animator.Delay = _startDelay;

		return animator;
	}

}
