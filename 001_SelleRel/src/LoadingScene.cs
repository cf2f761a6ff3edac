/*
 * Prepares shared state (the tween table and SaveData.CheckUnique) and keeps the screen awake. It
 * then starts loading _sceneToLoad in the background at high priority when the name is not empty.
 * HideByTag shrinks tagged objects to zero scale.
 */
using UnityEngine;

public class LoadingScene : MonoBehaviour {
	public string _sceneToLoad;

	protected AsyncOperation _async;

	void Awake() {
		MotionTweener.Init();
		// The screen stays on.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		SaveData.CheckUnique();
	}
	// Use this for initialization
	void Start () {
		Application.backgroundLoadingPriority = ThreadPriority.High;

		if( _sceneToLoad.Length > 0 ) {
			_async = Application.LoadLevelAsync( _sceneToLoad );
		}
	}

	void HideByTag( string tag ) {
		GameObject[] objs = GameObject.FindGameObjectsWithTag( tag );

		foreach( GameObject obj in objs ) {
			obj.transform.localScale = Vector3.zero;
		}
	}
}
