// Stands in for the Colog analytics client (CologEventHandler): nothing is sent anywhere, the events are recorded.
using System.Collections.Generic;

public class CologEventHandler
{
	static CologEventHandler s_instance;
	public static CologEventHandler instance { get { return s_instance ?? (s_instance = new CologEventHandler()); } }

	/// <summary>Every call made, one line each, e.g. "Event LAUNCH {OS=iOS}".</summary>
	public readonly List<string> sent = new List<string>();

	public void Init(string serverHost, string gameID, string version) { sent.Add("Init " + serverHost + " " + gameID + " " + version); }
	public void Event(string eventName, Dictionary<string, string> parameters) { sent.Add("Event " + eventName + " " + FlurryAndroid.Format(parameters)); }
	public void BeginTimedEvent(string eventName, Dictionary<string, string> parameters) { sent.Add("BeginTimedEvent " + eventName + " " + FlurryAndroid.Format(parameters)); }
	public void EndTimedEvent(string eventName, Dictionary<string, string> parameters) { sent.Add("EndTimedEvent " + eventName + " " + FlurryAndroid.Format(parameters)); }
}
