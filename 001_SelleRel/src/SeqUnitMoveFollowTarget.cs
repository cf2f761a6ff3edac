/*
 * Positions this bundle's target relative to another bundle's target: at that target's position
 * plus its rotated offset, pulled back along the mover's own forward by _distanceFromTarget. This
 * runs once at BeginSeq and, with _keepFollow, in every LateUpdate until EndSeq.
 */
using UnityEngine;

//-------------------------
[AddComponentMenu("Sequence/Units/Move Follow Target")]
public class SeqUnitMoveFollowTarget : SeqUnit
{
	public SeqBundle	_target; // 追っかけるターゲット
	public float		_distanceFromTarget; // ターゲットからの目標距離
	public Vector3		_targetOffsetPos = Vector3.zero; // ターゲット原点からのオフセット
	public bool			_keepFollow = true; // 目標を見続ける？

	//---- Member Functions -----------
	public override	void BeginSeq ()
	{
		if ( _target == null || _target.target == null || _seqBundle.target == null ) {
			return;
		}
		
		// Moves the bundle's own target.
		_srcTM = _seqBundle.target.transform;
		_targetTM = _target.target.transform;
		Follow();
		
		if ( _keepFollow ) {
			enabled = true;
		}
	}
	
	public override	void EndSeq ()
	{
		enabled = false;
	}
	
	void LateUpdate ()
	{
		Follow();
	}
	
	protected void Follow ()
	{
		Vector3 localTargetOffsetPos = _targetTM.rotation * _targetOffsetPos; // ターゲット原点からのオフセットをワールド座標へと変換
		Vector3 forward = _srcTM.rotation * Vector3.forward; // 自身の前方方向ベクトル
		// Example: a target at the origin, no offset, a mover facing +Z and a distance of 5 give a
		// position of (0, 0, -5).
		Vector3 pos = _targetTM.position + localTargetOffsetPos - ( forward * _distanceFromTarget ); // 目標位置
		_srcTM.position = pos;
	}

	protected Transform		_srcTM;
	protected Transform		_targetTM;
}
