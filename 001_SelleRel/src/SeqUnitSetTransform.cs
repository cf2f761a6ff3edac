/*
 * Writes a fixed local position, Euler rotation and scale onto the bundle's target when the step
 * begins, each only if its flag is set; without a bundle or a target it logs and does nothing.
 */
using UnityEngine;

//-------------------------
// Transform を指定した値に変更する
[AddComponentMenu("Sequence/Units/Set Transform")]
public class SeqUnitSetTransform : SeqUnit
{
	public bool _setPosition;
	public bool _setRotation;
	public bool _setScale;

	public Vector3 _position;
	public Vector3 _rotation;
	public Vector3 _scale;

	//---- Member Functions -----------
	public override	void BeginSeq ()
	{
		if ( null == _seqBundle || null == _seqBundle.target ) {
			Debug.Log( "No Target" );
			return;
		}
		
		Transform tm = _seqBundle.target.transform;

		if ( _setPosition ) {
			tm.localPosition = _position;
		}

		if ( _setRotation ) {
			tm.localRotation = Quaternion.Euler( _rotation );
		}

		if ( _setScale ) {
			tm.localScale = _scale;
		}
	}
}
