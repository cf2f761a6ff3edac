/*
 * Shakes the bundle's target around its position at BeginSeq, flipping the offset's sign each
 * frame and scaling it by _shakeDamping, then snaps back once the offset is small.
 */
using UnityEngine;

//-------------------------
[AddComponentMenu("Sequence/Units/Shake")]
public class SeqUnitShake : SeqUnit
{
	public Vector3	_shakeVector; // 振り幅
	public float	_shakeDamping; // 振幅の減衰割合（1.0 で減衰なし）
	public float	_minShakeDist = 0.0001f; // これミリ以下の振幅になったらシェイク終了

	//---- Member Functions -----------
	public override	void BeginSeq ()
	{
		_targetTM = _seqBundle.target.transform;
		_orgPos = _targetTM.position;
		_curShakeVec = _shakeVector;

		enabled = true;
	}
	
	public override	void EndSeq ()
	{
		enabled = false;
	}

	void Update ()
	{
		Vector3 shake = _targetTM.position;
		shake = _orgPos + _curShakeVec;
		_targetTM.position = shake;
		// With damping 0.5 and a 1 unit shake, the offsets run 1, -0.5, 0.25 and so on; at damping
		// 1 only EndSeq stops it.
		_curShakeVec = -_curShakeVec * _shakeDamping; // 逆向きにして減衰
		
		if ( _curShakeVec.sqrMagnitude < ( _minShakeDist * _minShakeDist ) ) {
			shake = _orgPos;
			_targetTM.position = shake;
			enabled = false;
		}
	}

	protected Transform	_targetTM;
	protected Vector3	_orgPos;
	protected Vector3	_curShakeVec = Vector3.zero;
}
