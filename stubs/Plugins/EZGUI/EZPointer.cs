// Stands in for a finger kept on an EZ GUI control: the control gets PRESS, the frames run while the finger stays
// (held still, or dragged across the screen), then RELEASE.
using UnityEngine;
using UnityEngine.Stub;

public static class EZPointer
{
	/// <summary>Holds the control on go for the seconds given. False when go has none or it is not shown.</summary>
	public static bool Hold(GameObject go, float seconds)
	{
		return Keep(go, () => Engine.Run(seconds));
	}

	/// <summary>Puts a finger on the control on go and drags it from (x1, y1) to (x2, y2) (Engine.Swipe). False when not shown.</summary>
	public static bool Drag(GameObject go, float x1, float y1, float x2, float y2)
	{
		return Keep(go, () => { Engine.Swipe(x1, y1, x2, y2); Engine.Run(5f / 30f); });
	}

	static bool Keep(GameObject go, System.Action frames)
	{
		Component control = go != null ? go.GetComponent(typeof(IUIObject)) : null;
		if (control == null || !EZInput.IsShown(control)) return false;
		Send(control, POINTER_INFO.INPUT_EVENT.PRESS);
		frames();
		Send(control, POINTER_INFO.INPUT_EVENT.RELEASE);
		return true;
	}

	static void Send(Component control, POINTER_INFO.INPUT_EVENT evt)
	{
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = evt;
		((IUIObject)control).OnInput(ptr);
	}
}
