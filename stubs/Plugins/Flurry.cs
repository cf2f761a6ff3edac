// Stands in for the Flurry analytics Android plugin (FlurryAndroid): nothing is sent anywhere, the calls are recorded.
using System.Collections.Generic;
using System.Linq;

public class FlurryAndroid
{
	/// <summary>Every call made, one line each, e.g. "logEvent Skill {name=Jab} timed=False".</summary>
	public static readonly List<string> sent = new List<string>();

	public static void onStartSession(string apiKey) { sent.Add("onStartSession " + apiKey); }
	public static void onEndSession() { sent.Add("onEndSession"); }
	public static void logEvent(string eventName, bool isTimed) { sent.Add("logEvent " + eventName + " timed=" + isTimed); }

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		sent.Add("logEvent " + eventName + " " + Format(parameters) + " timed=" + isTimed);
	}

	public static void endTimedEvent(string eventName) { sent.Add("endTimedEvent " + eventName); }

	internal static string Format(Dictionary<string, string> parameters)
	{
		return "{" + (parameters == null ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value))) + "}";
	}
}
