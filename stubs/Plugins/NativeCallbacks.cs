// Stands in for the phone's native side of the plugins: their answers reach the game in a later frame, after the call that asked has returned.
using System.Collections.Generic;
using UnityEngine;

public class NativeCallbacks : MonoBehaviour
{
	static NativeCallbacks s_runner;
	static readonly List<System.Action> pending = new List<System.Action>();

	/// <summary>Runs the answer in the runner's next Update.</summary>
	public static void Post(System.Action answer)
	{
		if (s_runner == null)
		{
			GameObject go = new GameObject("NativeCallbacks");
			DontDestroyOnLoad(go);
			s_runner = go.AddComponent<NativeCallbacks>();
			pending.Clear();
		}
		pending.Add(answer);
	}

	void Update()
	{
		System.Action[] now = pending.ToArray();
		pending.Clear();
		foreach (System.Action a in now) a();
	}
}
