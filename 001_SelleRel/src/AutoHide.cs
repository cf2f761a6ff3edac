/*
 * Start hides this object on every platform that is not listed in uses, either by destroying it,
 * by deactivating it with its children, or by deactivating it alone.
 */
using UnityEngine;

public class AutoHide : MonoBehaviour {

	public RuntimePlatform[] uses;
	public bool destroy = false;
	public bool includeChild = false;

	// Use this for initialization
	void Start () {
	
		// An empty uses array matches nothing, so the object is always hidden.
		foreach( RuntimePlatform platform in uses ) {
			if ( platform == Application.platform ) {
				return;
			}
		}
	
		if ( destroy ) {
			CommonAction.SafeDestroy( this.gameObject );
		} else if ( includeChild ) {
			this.transform.localScale = Vector3.zero;
			this.gameObject.SetActiveRecursively( false );
		} else {
			this.gameObject.active = false;
		}
	}
}
