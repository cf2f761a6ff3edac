// The start: plays the engine's part. Loads the first scene, then runs frames on typed input,
// one thing a player or the phone does a line (see README.md).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.Stub;

public static class Program
{
	public const string FirstScene = "CheckARM";

	public static int Main(string[] args)
	{
		int photo = Array.IndexOf(args, "--photo");
		if (0 <= photo && photo + 1 < args.Length) PhotoLibrary.Photo = args[photo + 1];
		int language = Array.IndexOf(args, "--language");
		if (0 <= language && language + 1 < args.Length) Engine.Language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[language + 1]);
		// An "Android" argument anywhere but first selects the Android platform; otherwise the
		// iPhone player runs.
		Start(Array.IndexOf(args, "Android") > 0 ? RuntimePlatform.Android : RuntimePlatform.IPhonePlayer);
		string line;
		// Reading stops at the end of input or once the engine asks to quit. Each answer already
		// ends its own lines, so it is written as is.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			Console.Write(Execute(line));
		}
		return 0;
	}

	public static void Start(RuntimePlatform platform)
	{
		Engine.Reset();
		Engine.Platform = platform;
		Engine.LoadScene(FirstScene);
		// One second of frames runs before the first typed line is read.
		Engine.Run(1f);
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// Runs one typed line and answers what the screen shows, where the line asks for it.
	public static string Execute(string line)
	{
		string[] w = line.Trim().Split(' ');
		switch (w[0])
		{
		case "press":
			GameObject button = GameObject.Find(w[1]);
			if (button == null || !EZInput.Press(button))
				return "not shown: " + w[1] + "\n";
			break;
		case "type":
			GameObject field = GameObject.Find(w[1]);
			string typed = line.Trim();
			// The text is whatever follows "type <name> ". For example, "type Name Bob" gives
			// 6+4=10, so the text is "Bob". Math.Min turns "type Name" (length 9) into an empty
			// text instead of throwing.
			if (field == null || !EZInput.Type(field, typed.Substring(Math.Min(typed.Length, 6 + w[1].Length))))
				return "not shown: " + w[1] + "\n";
			break;
		case "hold":
			if (!EZPointer.Hold(GameObject.Find(w[1]), F(w[2]))) return "not shown: " + w[1] + "\n";
			break;
		case "drag":
			if (!EZPointer.Drag(GameObject.Find(w[1]), F(w[2]), F(w[3]), F(w[4]), F(w[5]))) return "not shown: " + w[1] + "\n";
			break;
		case "touch": Engine.Tap(F(w[1]), F(w[2])); break;
		case "swipe": Engine.Swipe(F(w[1]), F(w[2]), F(w[3]), F(w[4])); break;
		case "touch2": Engine.Touch2(); break;
		case "key": Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
		// A wait runs only its own time and skips the 0.2 s that follows other actions.
		case "wait": Engine.Run(F(w[1])); return string.Empty;
		case "show": return EZInput.Describe() + "\n";
		case "": return string.Empty;
		default: return "unknown command: " + w[0] + "\n";
		}
		// Each action gets 0.2 s of frames, so its effect shows before the next line runs.
		Engine.Run(0.2f);
		return string.Empty;
	}
}
