using UnityEngine;

/// <summary>
/// Scene object that frees unused assets and managed memory between matches; instance is null until
/// its Awake has run.
/// </summary>
public class GarbageCollector : MonoBehaviour
{
	protected static GarbageCollector _instance = null;
	public static GarbageCollector instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	/// <summary>
	/// Unloads assets nothing refers to any more, then runs a full managed collection.
	/// </summary>
	public void Collect()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}
