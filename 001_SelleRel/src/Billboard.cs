/*
 * Each frame sets the object's world rotation from the main camera: PLANE keeps only the camera's
 * yaw so the object stands upright, and LOOKAT aims the object's forward axis at the camera
 * position. Awake caches both transforms and applies the first turn.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {
	public enum BillboardType {
		PLANE,          // カメラ平面と平行に表示
		LOOKAT,         // カメラの方向を向く
	}
	public BillboardType	_Type;
	
	protected Transform 	_TM;
	protected Transform		_target;
	protected Quaternion	_origin;

	// Use this for initialization
	protected virtual void Awake() {
		_TM = transform;
		_origin = transform.localRotation;
		_target = Camera.main.transform;
		
		Update();
	}

	void Update() {
		Quaternion rotation = Quaternion.identity;
			
		switch (_Type) {
		case BillboardType.PLANE:
			rotation = Quaternion.Euler(0, _target.eulerAngles.y, 0);
		break;
		case BillboardType.LOOKAT:
			rotation = Quaternion.LookRotation(_target.position - _TM.position);
		break;
		}

		_TM.rotation = rotation;
	}
}
