/*
 * Turns the bundle's target to face another bundle's target, once at BeginSeq and in every Update
 * while _keepFollow keeps the step enabled.
 */
using UnityEngine;

// Target を向く
[AddComponentMenu("Sequence/Units/Rotate Follow Target")]
public class SeqUnitRotateFollowTarget : SeqUnit
{
	public SeqBundle	_target; // 追っかけるターゲット
	public bool			_keepFollow = true; // 目標を見続ける？

	//---- Member Functions -----------
	public override	void BeginSeq ()
	{
		if ( _target == null || _target.target == null || _seqBundle.target == null ) {
			return;
		}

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
	
	void Update ()
	{
		Follow();
	}
	
	protected void Follow ()
	{
		Vector3 dir = _targetTM.position - _srcTM.position;
		dir.Normalize();
		Quaternion qua = Quaternion.FromToRotation( Vector3.forward, dir );
		
		Vector3 euler = qua.eulerAngles;
		// Zeroing the Euler z removes roll, leaving only the yaw and pitch of the
		// forward-to-direction rotation.
		euler.z = 0.0f;
		qua.eulerAngles = euler;
		
		_srcTM.rotation = qua;
	}

	protected Transform		_srcTM;
	protected Transform		_targetTM;
}
