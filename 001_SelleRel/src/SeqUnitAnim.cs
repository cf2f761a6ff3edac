/*
 * Cross-fades the bundle target's Animation into the named clip when the step begins, then sets
 * the clip's speed, optionally rewinds it and picks looping or one-shot wrap mode.
 */
using UnityEngine;

//-------------------------
[AddComponentMenu("Sequence/Units/Anim")]
public class SeqUnitAnim : SeqUnit
{
	public string	_animName;
	public bool		_animLoop;
	public float	_animSpeed	= 1.0f;
	public float	_fadeLength	= 0.2f;
	public bool		_rewind		= true;

	//---- Member Functions -----------

	public override	void BeginSeq ()
	{
		if ( null == _seqBundle || null == _seqBundle.target ) {
			Debug.Log( "No Target" );
			return;
		}

		Animation anim = _seqBundle.target.animation;
		if ( null == anim ) {
			return;
		}
		
		// Skipping the cross-fade while the clip already plays keeps a repeated step from
		// restarting the blend.
		if ( !anim.IsPlaying( _animName ) )
		{
			// アニメーションをクロスブレンド開始
			anim.CrossFade( _animName, _fadeLength );
		}

		AnimationState state = anim[_animName];
		state.speed = _animSpeed;
		
		// アニメーションの再生位置を0フレームに戻す。
		if ( _rewind ) {
			// Rewind with no name resets every clip on this Animation, not only _animName.
			anim.Rewind( );
		}

		// アニメーションのループ設定
		state.wrapMode = _animLoop ? WrapMode.Loop : WrapMode.Once;
	}
}
