// Stand-in for Unity's player services: Application, Input, Screen, SystemInfo, Debug, PlayerPrefs, WWW, iPhone and Android bridges.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.Stub;

namespace UnityEngine.SocialPlatforms.GameCenter
{
	// Only named by a using directive; a namespace needs a type to exist.
	internal static class GameCenterNamespace { }
}

namespace UnityEngine
{
	/// <summary>
	/// Only the two platforms are listed here, unlike Unity, which has many more; code cast from
	/// another value gets an unnamed member.
	/// </summary>
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	public enum ThreadPriority { High = 4 }
	public enum SystemLanguage
	{
		Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9, English = 10, Estonian = 11,
		Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Hugarian = 18, Indonesian = 20, Italian = 21,
		Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28,
		Romanian = 29, Russian = 30, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37,
		Vietnamese = 39, Unknown = 40
	}
	public enum iPhoneGeneration
	{
		Unknown = 0, iPhone = 1, iPhone3G = 2, iPhone3GS = 3, iPodTouch1Gen = 4, iPodTouch2Gen = 5, iPodTouch3Gen = 6,
		iPad1Gen = 7, iPhone4 = 8, iPodTouch4Gen = 9, iPad2Gen = 10
	}
	public enum TouchPhase { Began = 0, Moved = 1, Ended = 3 }
	public enum KeyCode { Escape = 27, Menu = 319 }

	public class AsyncOperation
	{
		internal bool isDone;
	}

	public static class Application
	{
		static ThreadPriority priority;

		public static void LoadLevel(string name) { Engine.pendingLevel = name; Engine.pendingOp = null; }

		/// <summary>The level is built at the end of this frame; the operation is done from then on.</summary>
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			Engine.pendingLevel = levelName;
			return Engine.pendingOp = new AsyncOperation();
		}

		public static void OpenURL(string url) { Engine.OpenedUrl = url; }
		public static void Quit() { Engine.QuitRequested = true; }
		public static ThreadPriority backgroundLoadingPriority { set { priority = value; } }
		public static string dataPath { get { return Engine.ProjectDir; } }
		public static string persistentDataPath { get { return Engine.DataDir; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return Engine.Platform; } }
		public static SystemLanguage systemLanguage { get { return Engine.Language; } }
	}

	public struct Touch
	{
		internal int id;
		internal Vector2 pos, delta;
		internal TouchPhase ph;

		public int fingerId { get { return id; } }
		public Vector2 position { get { return pos; } }
		public Vector2 deltaPosition { get { return delta; } }
		public TouchPhase phase { get { return ph; } }
	}

	/// <summary>What the driver fed for this frame (Engine.Tap, Swipe, Touch2, Key); axes and buttons stay at rest.</summary>
	public static class Input
	{
		public static Touch[] touches { get { return (Touch[])Engine.frame.touches.Clone(); } }
		public static int touchCount { get { return Engine.frame.touches.Length; } }
		public static Touch GetTouch(int index) { return Engine.frame.touches[index]; }
		public static bool multiTouchEnabled { get { return true; } }
		public static Vector3 mousePosition { get { return Engine.mouse; } }
		/// <summary>
		/// Only button 0 can be down here, and only on a frame where the driver fed a press; Unity
		/// reports any mouse button.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.frame.mouseDown; }
		public static bool GetKeyDown(KeyCode key) { return Engine.frame.key == key; }
		public static float GetAxis(string axisName) { return 0f; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }
		public static void ResetInputAxes() { Engine.frame = new Engine.InputFrame(); }
	}

	public struct Resolution
	{
		internal int w, h;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public static class Screen
	{
		static int sleep;
		public static int width { get { return Engine.ScreenWidth; } }
		public static int height { get { return Engine.ScreenHeight; } }
		public static Resolution currentResolution { get { return new Resolution { w = Engine.ScreenWidth, h = Engine.ScreenHeight }; } }
		/// <summary>
		/// Only stored: nothing here reads it, so it has no effect, unlike Unity, where it keeps
		/// the screen from dimming.
		/// </summary>
		public static int sleepTimeout { set { sleep = value; } }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class SystemInfo
	{
		static bool android { get { return Engine.Platform == RuntimePlatform.Android; } }
		public static string deviceUniqueIdentifier { get { return Engine.DeviceId; } }
		/// <summary>
		/// Model and OS strings are fixed and chosen only by Engine.Platform, unlike Unity, which
		/// reports the device the player runs on.
		/// </summary>
		public static string deviceModel { get { return android ? "SHW-M250S" : "iPhone3,1"; } }
		public static string operatingSystem { get { return android ? "Android OS 2.3.3 / API-10" : "iPhone OS 5.0"; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log?.Invoke(message?.ToString() ?? "Null"); }
		public static void LogError(object message) { Engine.Log?.Invoke("Error: " + (message?.ToString() ?? "Null")); }
	}

	/// <summary>Kept in DataDir/prefs.json, written on every change.</summary>
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store = Read();
		static string file { get { return Path.Combine(Engine.DataDir, "prefs.json"); } }

		static Store Read()
		{
			try { return File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) ?? new Store() : new Store(); }
			catch (JsonException) { return new Store(); }
		}

		internal static void Load() { store = Read(); }
		public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(store)); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return store.ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static float GetFloat(string key) { return store.floats.TryGetValue(key, out float v) ? v : 0f; }
		public static string GetString(string key) { return store.strings.TryGetValue(key, out string v) ? v : ""; }
		public static void SetInt(string key, int value) { Remove(key); store.ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Remove(key); store.floats[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); store.strings[key] = value; Save(); }
		public static bool HasKey(string key) { return store.ints.ContainsKey(key) || store.floats.ContainsKey(key) || store.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(key); Save(); }
		public static void DeleteAll() { store = new Store(); Save(); }
		static void Remove(string key) { store.ints.Remove(key); store.floats.Remove(key); store.strings.Remove(key); }
	}

	/// <summary>A real HTTP GET on a background thread.</summary>
	public sealed class WWW : System.IDisposable
	{
		static readonly System.Net.Http.HttpClient http = new System.Net.Http.HttpClient();
		volatile bool done;
		byte[] data = new byte[0];
		string err;

		public WWW(string url)
		{
			System.Threading.Tasks.Task.Run(async () =>
			{
				try
				{
					using (System.Net.Http.HttpResponseMessage r = await http.GetAsync(url))
					{
						data = await r.Content.ReadAsByteArrayAsync();
						if (!r.IsSuccessStatusCode) { err = (int)r.StatusCode + " " + r.ReasonPhrase; }
					}
				}
				catch (System.Exception e) { err = e.Message; }
				done = true;
			});
		}

		public bool isDone { get { return done; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done ? data : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		/// <summary>
		/// Does nothing here, unlike Unity, where disposing a WWW aborts a download still under
		/// way; the background task here runs on to its end.
		/// </summary>
		public void Dispose() { }
	}

	public static class iPhoneSettings
	{
		public static iPhoneGeneration generation { get { return Engine.Generation; } }
	}

	public static class iPhoneUtils
	{
		public static void Vibrate() { Engine.Vibrations++; }
	}

	/// <summary>No Java here: calls are recorded in Engine.JavaCalls and answered by Engine.Java when the start sets it.</summary>
	public class AndroidJavaObject : System.IDisposable
	{
		internal string cls;

		internal object Do(string method, object[] args)
		{
			Engine.JavaCalls.Add(cls + "." + method + "(" + string.Join(", ", args) + ")");
			return Engine.Java?.Invoke(cls, method, args);
		}

		public void Call(string methodName, params object[] args) { Do(methodName, args); }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Do(methodName, args) is ReturnType r ? r : default(ReturnType); }
		public void CallStatic(string methodName, params object[] args) { Do(methodName, args); }
		/// <summary>
		/// Always gives the type's default, reading nothing and recording no call in
		/// Engine.JavaCalls, unlike Unity, which reads the Java static field.
		/// </summary>
		public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { cls = className; }
	}
}
