/*
 * Destroys its GameObject via CommonAction.SafeDestroy once more than _duration game-time seconds
 * have passed since Awake.
 */
using UnityEngine;

public class DestroyOnTime : MonoBehaviour {
	public float _duration;

	protected float _creationTime;

	void Awake() {
		_creationTime = Time.time;
	}

	void Update() {
		if( Time.time - _creationTime > _duration ) {
			CommonAction.SafeDestroy( gameObject );
		}
	}
}
