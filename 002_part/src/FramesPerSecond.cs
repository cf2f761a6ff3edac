using System;
using UnityEngine;

[Serializable]
public class FramesPerSecond : MonoBehaviour
{
	// How often should the number be updated?
	public float updateInterval;

	private float accum;
	private int frames;
	private float timeleft;

	public FramesPerSecond()
	{
		updateInterval = 0.5f;
	}

	public virtual void Start()
	{
		if (!GetComponent<GUIText>())
		{
			print("FramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;
	}

	public virtual void Update()
	{
		timeleft -= Time.deltaTime;
		// Each frame adds its instantaneous rate scaled by timeScale, e.g. a 0.02 s frame at
		// timeScale 1 adds 50.
		accum += (Time.timeScale / Time.deltaTime);
		++frames;

		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0 )
		{
			// Shows the mean of the per-frame rates over the interval, to two decimals, then
			// starts a new interval.
			GetComponent<GUIText>().text = (accum / frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0;
			frames = 0;
		}
	}
}
