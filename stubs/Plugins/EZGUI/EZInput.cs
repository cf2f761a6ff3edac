// Stands in for the touch screen under EZ GUI's UIManager: taps and keyboard text for the start program, and what the screen shows.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class EZInput
{
	/// <summary>Taps the control (or panel) on go as EZ GUI delivers a tap: PRESS, TAP, then RELEASE. False when go has none or it is not shown.</summary>
	public static bool Press(GameObject go)
	{
		Component control = go != null ? go.GetComponent(typeof(IUIObject)) : null;
		if (control == null || !IsShown(control)) return false;
		POINTER_INFO ptr = new POINTER_INFO();
		foreach (POINTER_INFO.INPUT_EVENT evt in new[] { POINTER_INFO.INPUT_EVENT.PRESS, POINTER_INFO.INPUT_EVENT.TAP, POINTER_INFO.INPUT_EVENT.RELEASE })
		{
			ptr.evt = evt;
			((IUIObject)control).OnInput(ptr);
		}
		return true;
	}

	/// <summary>The keyboard's text into the text field on go, committed. False when go has no shown, enabled text field.</summary>
	public static bool Type(GameObject go, string text)
	{
		UITextField field = go != null ? go.GetComponent<UITextField>() : null;
		if (field == null || !IsShown(field) || !field.controlIsEnabled) return false;
		field.Commit(text);
		return true;
	}

	/// <summary>Lines for what the screen shows, sorted by path: each shown panel, the text of each shown SpriteText and text field, the value of each shown progress bar.</summary>
	public static string Describe()
	{
		List<string> lines = new List<string>();
		foreach (GameObject root in UnityEngine.Stub.Engine.Objects)
		{
			foreach (UIPanelBase p in root.transform.GetComponentsInChildren<UIPanelBase>(true))
				if (IsShown(p)) lines.Add(Path(p.transform) + " [panel]");
			foreach (SpriteText t in root.transform.GetComponentsInChildren<SpriteText>(true))
				if (IsShown(t) && !t.IsHidden()) lines.Add(Path(t.transform) + " \"" + t.Text + "\"");
			foreach (UITextField f in root.transform.GetComponentsInChildren<UITextField>(true))
				if (IsShown(f)) lines.Add(Path(f.transform) + " [field] \"" + f.text + "\"");
			foreach (UIProgressBar b in root.transform.GetComponentsInChildren<UIProgressBar>(true))
				if (IsShown(b)) lines.Add(Path(b.transform) + " [bar] " + b.Value.ToString("0.00", CultureInfo.InvariantCulture));
		}
		lines.Sort(System.StringComparer.Ordinal);
		return string.Join("\n", lines);
	}

	/// <summary>Shown: the object and all above it (its panels among them) are active, and the sprite is not hidden.</summary>
	internal static bool IsShown(Component c)
	{
		if (c == null) return false;
		SpriteRoot sprite = c as SpriteRoot;
		if (sprite != null && sprite.IsHidden()) return false;
		for (Transform t = c.transform; t != null; t = t.parent)
		{
			if (!t.gameObject.active) return false;
		}
		return true;
	}

	static string Path(Transform t)
	{
		string path = t.name;
		for (t = t.parent; t != null; t = t.parent) path = t.name + "/" + path;
		return path;
	}
}
