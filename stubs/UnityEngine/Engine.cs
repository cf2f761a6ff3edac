// Stand-in for the Unity player loop: the driver that runs frames, lifecycle messages, destroys, scene loads and fed input.
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine.Stub
{
	public static class Engine
	{
		// ---- settings ----
		static string projectDir, dataDir;
		public static string ProjectDir { get { return projectDir ?? (projectDir = FindProject()); } set { projectDir = value; } }
		public static string DataDir
		{
			get
			{
				string d = dataDir ?? System.Environment.GetEnvironmentVariable("SELLEREL_DATA");
				if (string.IsNullOrEmpty(d)) { d = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".sellerel"); }
				Directory.CreateDirectory(d);
				return d;
			}
			set { dataDir = value; }
		}
		public static RuntimePlatform Platform = RuntimePlatform.IPhonePlayer;
		public static SystemLanguage Language = SystemLanguage.English;
		public static string DeviceId = "5e1a0c0ffee0000000000000000000000000beef";
		public static iPhoneGeneration Generation = iPhoneGeneration.iPhone4;
		public static int ScreenWidth = 480, ScreenHeight = 320;
		public static System.Action<string> Log = System.Environment.GetEnvironmentVariable("SELLEREL_LOG") == "1" ? (System.Action<string>)(s => System.Console.Error.WriteLine(s)) : null;

		// ---- what the game did ----
		public static bool QuitRequested;
		public static string OpenedUrl;
		public static int Vibrations;
		public static readonly List<string> JavaCalls = new List<string>();
		/// <summary>Optional Java side for AndroidJavaObject calls: (class, method, args) -> result.</summary>
		public static System.Func<string, string, object[], object> Java;
		/// <summary>Exceptions thrown by game code the engine called (Unity logs them and goes on).</summary>
		public static readonly List<System.Exception> Exceptions = new List<System.Exception>();
		public static string LoadedLevel;

		internal const int RandomSeed = 1;

		// ---- world ----
		internal static readonly HashSet<Object> all = new HashSet<Object>();
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Component> comps = new List<Component>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		internal static string pendingLevel;
		internal static AsyncOperation pendingOp;

		internal struct Pending
		{
			internal MonoBehaviour b; internal string name; internal float due;
			internal Pending(MonoBehaviour b, string name, float due) { this.b = b; this.name = name; this.due = due; }
		}

		/// <summary>Scene root objects (active or not) that are not destroyed.</summary>
		public static IEnumerable<GameObject> Objects { get { return roots.FindAll(g => !g.destroyed); } }

		/// <summary>Object by path ("/Root/Child", or "Name/Child" anywhere), inactive ones too.</summary>
		public static GameObject Find(string path) { return FindPath(path, true); }

		public static void Reset()
		{
			foreach (Object o in all) { o.destroyed = true; }
			all.Clear(); roots.Clear(); comps.Clear(); destroyQueue.Clear(); invokes.Clear();
			inputQueue.Clear(); frame = new InputFrame(); mouse = Vector3.zero;
			Time.now = Time.fixedNow = Time.real = 0f; Time.scale = 1f; Time.delta = Time.Frame; Time.frames = 0;
			// The generator is System.Random restarted from the same fixed seed on every reset, so
			// the sequence repeats exactly from run to run and differs from Unity's, which is
			// seeded afresh at each start.
			Random.rng = new System.Random(RandomSeed);
			PlayerPrefs.Load();
			QuitRequested = false; OpenedUrl = null; Vibrations = 0; LoadedLevel = null;
			pendingLevel = null; pendingOp = null;
			JavaCalls.Clear(); Exceptions.Clear();
			Resources.cache.Clear();
			RenderSettings.Clear();
		}

		/// <summary>Drops every scene object not kept with DontDestroyOnLoad and builds Scenes/NAME.json.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject g in roots.ToArray()) { if (!g.keep) { DestroyNow(g); } }
			string path = Path.Combine(ProjectDir, "Scenes", name + ".json");
			if (!File.Exists(path)) { Debug.LogError("Level '" + name + "' (" + path + ") couldn't be loaded"); return; }
			LoadedLevel = name;
			Loader.LoadScene(path);
		}

		public static void Run(float seconds)
		{
			int n = System.Math.Max(1, (int)System.Math.Ceiling(seconds / Time.Frame - 1e-3));
			for (int i = 0; i < n && !QuitRequested; i++) { Step(); }
		}

		/// <summary>One frame: Start, FixedUpdate, Update, Invokes, animation, LateUpdate, rendering, destroys, level load.</summary>
		public static void Step()
		{
			frame = inputQueue.Count > 0 ? inputQueue.Dequeue() : new InputFrame();
			if (frame.touches.Length > 0) { Vector2 p = frame.touches[0].pos; mouse = new Vector3(p.x, p.y, 0f); }
			// Every frame advances game time by exactly Time.Frame times the time scale, and real
			// time by Time.Frame unscaled, whereas Unity measures both from the wall clock.
			Time.delta = Time.Frame * Time.scale;

			foreach (Component c in comps.ToArray())
			{
				if (c is MonoBehaviour b && b.running && !b.started && !b.destroyed) { b.started = true; Call(b, "Start", null, false); }
			}
			Time.inFixed = true;
			while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + Time.delta + 1e-5f)
			{
				Time.fixedNow += Time.fixedDeltaTime;
				Each("FixedUpdate");
			}
			Time.inFixed = false;
			Each("Update");
			RunInvokes();
			foreach (Component c in comps.ToArray())
			{
				if (c is Animation a && a._enabled && a.go.live) { a.Advance(Time.delta); }
			}
			Each("LateUpdate");
			foreach (Component c in comps.ToArray())
			{
				if (c is Camera cam && cam._enabled && cam.go.live) { Render(cam); }
			}
			// OnGUI is called once per frame here with no event handling, unlike Unity, which
			// calls it at least twice per frame (layout and repaint) and again for input events.
			Each("OnGUI");

			while (destroyQueue.Count > 0)
			{
				Object[] q = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in q) { DestroyNow(o); }
			}
			comps.RemoveAll(c => c.destroyed);
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				AsyncOperation op = pendingOp;
				pendingLevel = null; pendingOp = null;
				LoadScene(level);
				if (op != null) { op.isDone = true; }
			}
			Time.now += Time.delta;
			Time.real += Time.Frame;
			Time.frames++;
		}

		static void Each(string method)
		{
			foreach (Component c in comps.ToArray())
			{
				if (c is MonoBehaviour b && b.running && b.started && !b.destroyed) { Call(b, method, null, false); }
			}
		}

		static void RunInvokes()
		{
			List<Pending> due = invokes.FindAll(p => p.due <= Time.now);
			if (due.Count == 0) { return; }
			invokes.RemoveAll(p => p.due <= Time.now);
			due.Sort((a, b) => a.due.CompareTo(b.due));
			foreach (Pending p in due)
			{
				if (!p.b) { continue; }
				if (!Call(p.b, p.name, null, false)) { Debug.LogError("Trying to Invoke method: " + p.b.GetType().Name + "." + p.name + " couldn't be called."); }
			}
		}

		internal static void Render(Camera cam)
		{
			foreach (Component c in cam.go.comps.ToArray()) { if (c is MonoBehaviour b && b.running) { Call(b, "OnPreRender", null, false); } }
			RenderTexture target = cam.target;
			if (target != null) { target.Draw(cam); }
			RenderTexture.active = target;
			foreach (Component c in cam.go.comps.ToArray()) { if (c is MonoBehaviour b && b.running) { Call(b, "OnPostRender", null, false); } }
			RenderTexture.active = null;
		}

		// ---- lifecycle ----
		internal static void Sync(MonoBehaviour b)
		{
			if (b.destroyed || b.go == null) { return; }
			if (!b.awoken && b.go.live) { b.awoken = true; Call(b, "Awake", null, false); }
			bool run = b.awoken && b._enabled && !b.destroyed && b.go.live;
			if (run && !b.running) { b.running = true; Call(b, "OnEnable", null, false); }
			else if (!run && b.running) { b.running = false; Call(b, "OnDisable", null, false); }
		}

		internal static void SyncTree(GameObject g)
		{
			if (g.asset || g.destroyed) { return; }
			foreach (Component c in g.comps.ToArray()) { if (c is MonoBehaviour b) { Sync(b); } }
			foreach (Transform t in g.tr.children.ToArray()) { SyncTree(t.go); }
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) { return; }
			if (o is GameObject g)
			{
				List<GameObject> tree = new List<GameObject>();
				Subtree(g, tree);
				foreach (GameObject x in tree)
				{
					foreach (Component c in x.comps.ToArray()) { if (c is MonoBehaviour b && b.running) { b.running = false; Call(b, "OnDisable", null, false); } }
				}
				foreach (GameObject x in tree)
				{
					foreach (Component c in x.comps.ToArray()) { if (c is MonoBehaviour b && b.awoken) { Call(b, "OnDestroy", null, false); } }
				}
				if (g.tr.parentT != null) { g.tr.parentT.children.Remove(g.tr); } else { roots.Remove(g); }
				foreach (GameObject x in tree)
				{
					x.destroyed = true;
					all.Remove(x);
					foreach (Component c in x.comps) { c.destroyed = true; all.Remove(c); }
				}
			}
			else if (o is Component c)
			{
				if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
				if (c is MonoBehaviour b)
				{
					if (b.running) { b.running = false; Call(b, "OnDisable", null, false); }
					if (b.awoken) { Call(b, "OnDestroy", null, false); }
				}
				c.go.comps.Remove(c);
				c.destroyed = true;
				all.Remove(c);
			}
			else
			{
				o.destroyed = true;
				all.Remove(o);
			}
		}

		static void Subtree(GameObject g, List<GameObject> list)
		{
			list.Add(g);
			foreach (Transform t in g.tr.children) { Subtree(t.go, list); }
		}

		// ---- messages ----
		static readonly Dictionary<(System.Type, string, bool), MethodInfo> methods = new Dictionary<(System.Type, string, bool), MethodInfo>();

		static MethodInfo Method(System.Type t, string name, bool withArg)
		{
			var key = (t, name, withArg);
			if (methods.TryGetValue(key, out MethodInfo found)) { return found; }
			for (System.Type x = t; found == null && x != null && x != typeof(MonoBehaviour); x = x.BaseType)
			{
				foreach (MethodInfo m in x.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == (withArg ? 1 : 0)) { found = m; break; }
				}
			}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls NAME on the behaviour (public or not, one optional argument); false when it has none.</summary>
		internal static bool Call(MonoBehaviour b, string name, object arg, bool hasArg)
		{
			System.Type t = b.GetType();
			MethodInfo m = hasArg ? Method(t, name, true) ?? Method(t, name, false) : Method(t, name, false);
			if (m == null) { return false; }
			try { m.Invoke(b, m.GetParameters().Length == 1 ? new object[] { arg } : null); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
			catch (System.ArgumentException e) { Report(e); }
			return true;
		}

		internal static void Report(System.Exception e)
		{
			Exceptions.Add(e);
			Log?.Invoke("Exception: " + e);
		}

		static bool SendTo(GameObject g, string name, object value, bool hasArg)
		{
			bool any = false;
			if (!g.live) { return false; }
			foreach (Component c in g.comps.ToArray())
			{
				if (c is MonoBehaviour b && !b.destroyed) { any |= Call(b, name, value, hasArg); }
			}
			return any;
		}

		internal static void Send(GameObject g, string name, object value, bool hasArg, SendMessageOptions options)
		{
			if (!SendTo(g, name, value, hasArg) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		internal static void Broadcast(GameObject g, string name, object value, bool hasArg, SendMessageOptions options)
		{
			bool any = false;
			List<GameObject> tree = new List<GameObject>();
			Subtree(g, tree);
			foreach (GameObject x in tree) { any |= SendTo(x, name, value, hasArg); }
			if (!any && options == SendMessageOptions.RequireReceiver) { Debug.LogError("BroadcastMessage " + name + " has no receiver!"); }
		}

		// ---- finding ----
		internal static IEnumerable<GameObject> AllObjects(bool inactive)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject r in roots.ToArray()) { Walk(r, inactive, list); }
			return list;
		}

		static void Walk(GameObject g, bool inactive, List<GameObject> list)
		{
			if (g.destroyed || (!inactive && !g.self)) { return; }
			list.Add(g);
			foreach (Transform t in g.tr.children) { Walk(t.go, inactive, list); }
		}

		internal static GameObject FindPath(string path, bool inactive)
		{
			bool rooted = path.StartsWith("/");
			string[] parts = path.TrimStart('/').Split(new[] { '/' }, 2);
			IEnumerable<GameObject> starts = rooted ? roots.FindAll(r => !r.destroyed && (inactive || r.self)) : AllObjects(inactive);
			foreach (GameObject g in starts)
			{
				if (g._name != parts[0]) { continue; }
				Transform t = parts.Length > 1 ? g.tr.Find(parts[1]) : g.tr;
				if (t != null && (inactive || t.go.live)) { return t.go; }
			}
			return null;
		}

		static string FindProject()
		{
			foreach (string start in new[] { System.AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					if (Directory.Exists(Path.Combine(d.FullName, "001_SelleRel"))) { return Path.Combine(d.FullName, "001_SelleRel"); }
				}
			}
			return Path.Combine(Directory.GetCurrentDirectory(), "001_SelleRel");
		}

		// ---- input ----
		internal sealed class InputFrame
		{
			internal Touch[] touches = new Touch[0];
			internal bool mouseDown;
			internal KeyCode? key;
		}

		internal static InputFrame frame = new InputFrame();
		internal static Vector3 mouse;
		static readonly Queue<InputFrame> inputQueue = new Queue<InputFrame>();

		static void Feed(bool mouseDown, params Touch[] touches)
		{
			inputQueue.Enqueue(new InputFrame { touches = touches, mouseDown = mouseDown });
		}

		static Touch T(int id, float x, float y, TouchPhase phase, float dx = 0f, float dy = 0f)
		{
			return new Touch { id = id, pos = new Vector2(x, y), delta = new Vector2(dx, dy), ph = phase };
		}

		/// <summary>A finger down at (x, y) on the next frame (also mouse button 0) and up on the one after.</summary>
		public static void Tap(float x, float y)
		{
			Feed(true, T(0, x, y, TouchPhase.Began));
			Feed(false, T(0, x, y, TouchPhase.Ended));
		}

		/// <summary>Began at (x1, y1), three Moved frames, Ended at (x2, y2).</summary>
		public static void Swipe(float x1, float y1, float x2, float y2)
		{
			float dx = (x2 - x1) / 3f, dy = (y2 - y1) / 3f;
			Feed(true, T(0, x1, y1, TouchPhase.Began));
			for (int i = 1; i <= 3; i++) { Feed(false, T(0, x1 + dx * i, y1 + dy * i, TouchPhase.Moved, dx, dy)); }
			Feed(false, T(0, x2, y2, TouchPhase.Ended));
		}

		/// <summary>Two fingers down on the next frame, both up on the one after.</summary>
		public static void Touch2()
		{
			float cx = ScreenWidth / 2f, cy = ScreenHeight / 2f;
			Feed(true, T(0, cx - 40f, cy, TouchPhase.Began), T(1, cx + 40f, cy, TouchPhase.Began));
			Feed(false, T(0, cx - 40f, cy, TouchPhase.Ended), T(1, cx + 40f, cy, TouchPhase.Ended));
		}

		/// <summary>GetKeyDown(k) is true for one frame.</summary>
		public static void Key(KeyCode k) { inputQueue.Enqueue(new InputFrame { key = k }); }
	}
}
