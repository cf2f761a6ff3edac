// Stand-in for Unity's scene/prefab deserialisation and Instantiate: JSON scene and prefab files, and deep copies of object trees.
//
// Scene file <ProjectDir>/Scenes/<name>.json (then Scenes/<name>/*.json in name order) and prefab file <ProjectDir>/Resources/<path>.json:
//   { "objects": [ OBJECT, ... ] }                      (a prefab uses its first object)
//   OBJECT = { "name": "X", "tag": "Untagged", "layer": 0, "active": true, "parent": "/Root/Child" (a file's top object only),
//              or { "extend": "/Root/Child", "components": [...], "children": [...] } (a later file's top object only: once all files'
//              objects are made, sets fields on the components of that object, adding those it lacks, appends to their arrays and lists,
//              and adds children under it),
//              "position": [x,y,z], "rotation": [ex,ey,ez], "scale": [x,y,z],   (local; rotation in Euler degrees)
//              "components": [ { "type": "ClassName", "enabled": true, "fields": { "field": VALUE, ... } }, ... ],
//              "children": [ OBJECT, ... ] }
// "type" is a class name: global namespace first, then UnityEngine, then a full name. "Transform" sets fields
// on the object's own transform. "fields" names instance fields (public or not) or public settable properties.
// VALUE by the member's type: number, bool, string; enum by name ("A, B" for flags) or number;
// array / List<T> as a JSON array; a nested class or struct (e.g. Bounds {"min":[..],"max":[..]}) as an object of
// its fields; Vector2/Vector3 [x,y(,z)], Color [r,g,b(,a)], Rect [x,y,w,h], Quaternion [ex,ey,ez];
// AnimationCurve as keys [[time,value], [time,value,inSlope,outSlope], ...];
// a GameObject or component in the same file by path: "/Root/Child" (GameObject, or the component of the member's
// type on it), "/Root/Child:TypeName" (that component); objects of an earlier scene kept alive are found too;
// any other Object (texture, clip, material, prefab, TextAsset) by Resources path or name: a string (what
// Resources.Load gives, a blank placeholder for missing art), or an object {"name": "..", field: VALUE...}
// that builds a new one (e.g. an AnimationClip {"name":"Punch","len":0.5}).
// Objects are all built and their fields set first; then a scene's objects wake (Awake/OnEnable) in file order.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Stub;

namespace UnityEngine
{
	internal static class Loader
	{
		sealed class Ctx
		{
			internal readonly List<GameObject> roots = new List<GameObject>();
			internal readonly List<GameObject> all = new List<GameObject>();
			internal readonly List<(object target, JsonElement fields, bool append)> fields = new List<(object, JsonElement, bool)>();
		}

		internal static void LoadScene(string path)
		{
			Ctx ctx = Build(path);
			foreach (GameObject g in ctx.all)
			{
				g.asset = false;
				Engine.comps.AddRange(g.comps);
			}
			Engine.roots.AddRange(ctx.roots);
			foreach (GameObject r in ctx.roots) { Engine.SyncTree(r); }
		}

		internal static GameObject LoadPrefab(string path)
		{
			Ctx ctx = Build(path);
			return ctx.roots.Count > 0 ? ctx.roots[0] : null;
		}

		static Ctx Build(string path)
		{
			Ctx ctx = new Ctx();
			JsonDocumentOptions opt = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
			// A scene's objects may go on in the files of a folder of its name (Scenes/Game/*.json), one scene in all.
			string more = Path.ChangeExtension(path, null);
			List<string> files = new List<string> { path };
			if (Directory.Exists(more)) { string[] parts = Directory.GetFiles(more, "*.json"); System.Array.Sort(parts, System.StringComparer.Ordinal); files.AddRange(parts); }
			List<JsonDocument> docs = new List<JsonDocument>();
			List<JsonElement> extends = new List<JsonElement>();
			foreach (string file in files)
			{
				JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), opt);
				docs.Add(doc);
				foreach (JsonElement o in doc.RootElement.GetProperty("objects").EnumerateArray())
				{
					if (o.TryGetProperty("extend", out _)) { extends.Add(o); continue; }
					// "parent": "/Path" puts an object of a later file under one made before it.
					GameObject up = o.TryGetProperty("parent", out JsonElement pp) ? Ref(pp.GetString(), typeof(GameObject), ctx) as GameObject : null;
					ctx.roots.Add(Make(o, up != null ? up.tr : null, ctx));
					if (up != null) { ctx.roots.RemoveAt(ctx.roots.Count - 1); }
				}
			}
			foreach (JsonElement o in extends) { Extend(Ref(o.GetProperty("extend").GetString(), typeof(GameObject), ctx) as GameObject, o, ctx); }
			foreach ((object target, JsonElement fields, bool append) p in ctx.fields) { SetFields(p.target, p.fields, ctx, null, p.append); }
			foreach (JsonDocument doc in docs) { doc.Dispose(); }
			return ctx;
		}

		static GameObject Make(JsonElement e, Transform parent, Ctx ctx)
		{
			GameObject g = new GameObject(e.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject", true);
			ctx.all.Add(g);
			if (e.TryGetProperty("tag", out JsonElement v)) { g.tag = v.GetString(); }
			if (e.TryGetProperty("layer", out v)) { g._layer = v.GetInt32(); }
			if (e.TryGetProperty("active", out v)) { g.self = v.GetBoolean(); }
			if (e.TryGetProperty("position", out v)) { g.tr.pos = (Vector3)Convert(v, typeof(Vector3), ctx); }
			if (e.TryGetProperty("rotation", out v)) { g.tr.rot = (Quaternion)Convert(v, typeof(Quaternion), ctx); }
			if (e.TryGetProperty("scale", out v)) { g.tr.scale = (Vector3)Convert(v, typeof(Vector3), ctx); }
			if (parent != null) { g.tr.parentT = parent; parent.children.Add(g.tr); }
			if (e.TryGetProperty("components", out v))
			{
				foreach (JsonElement c in v.EnumerateArray())
				{
					string tn = c.GetProperty("type").GetString();
					System.Type t = FindType(tn);
					if (t == null || !typeof(Component).IsAssignableFrom(t)) { Debug.LogError("Unknown component type " + tn + " in " + g._name); continue; }
					Component comp = t == typeof(Transform) ? g.tr : g.Attach(t);
					if (c.TryGetProperty("enabled", out JsonElement en) && comp is Behaviour b) { b._enabled = en.GetBoolean(); }
					if (c.TryGetProperty("fields", out JsonElement f)) { ctx.fields.Add((comp, f, false)); }
				}
			}
			if (e.TryGetProperty("children", out v))
			{
				foreach (JsonElement c in v.EnumerateArray()) { Make(c, g.tr, ctx); }
			}
			return g;
		}

		static void Extend(GameObject g, JsonElement e, Ctx ctx)
		{
			if (e.TryGetProperty("components", out JsonElement v))
			{
				foreach (JsonElement c in v.EnumerateArray())
				{
					System.Type t = FindType(c.GetProperty("type").GetString());
					Component comp = g.comps.Find(x => x.GetType() == t) ?? g.Attach(t);
					if (c.TryGetProperty("fields", out JsonElement f)) { ctx.fields.Add((comp, f, true)); }
				}
			}
			if (e.TryGetProperty("children", out v))
			{
				foreach (JsonElement c in v.EnumerateArray()) { Make(c, g.tr, ctx); }
			}
		}

		static readonly Dictionary<string, System.Type> types = new Dictionary<string, System.Type>();
		static bool scanned;

		internal static System.Type FindType(string name)
		{
			if (types.TryGetValue(name, out System.Type t)) { return t; }
			t = Search(name);
			if (t == null && !scanned)
			{
				scanned = true;
				foreach (string dll in Directory.GetFiles(System.AppContext.BaseDirectory, "*.dll"))
				{
					string f = Path.GetFileName(dll);
					if (f.StartsWith("System.") || f.StartsWith("Microsoft.") || f.StartsWith("xunit")) { continue; }
					try { Assembly.LoadFrom(dll); } catch (System.Exception) { }
				}
				t = Search(name);
			}
			if (t != null) { types[name] = t; }
			return t;
		}

		static System.Type Search(string name)
		{
			Assembly[] asms = System.AppDomain.CurrentDomain.GetAssemblies();
			foreach (string full in new[] { name, "UnityEngine." + name })
			{
				foreach (Assembly a in asms)
				{
					System.Type t = a.GetType(full, false);
					if (t != null) { return t; }
				}
			}
			return null;
		}

		static void SetFields(object target, JsonElement fields, Ctx ctx, string skip = null, bool append = false)
		{
			foreach (JsonProperty p in fields.EnumerateObject())
			{
				if (p.Name == skip) { continue; }
				System.Type t = target.GetType();
				FieldInfo f = null;
				for (System.Type x = t; f == null && x != null; x = x.BaseType)
				{
					f = x.GetField(p.Name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				}
				if (f == null) { }
				// A nested class already there takes the fields it is given, so later files can add to what an earlier one set.
				else if (p.Value.ValueKind == JsonValueKind.Object && f.FieldType.IsClass && !typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(target) is object nested) { SetFields(nested, p.Value, ctx, null, append); continue; }
				// An extending file adds to the arrays and lists already there.
				else if (append && f.GetValue(target) is IList old && old.Count > 0 && p.Value.ValueKind == JsonValueKind.Array)
				{
					IList more = (IList)Convert(p.Value, f.FieldType, ctx);
					if (old is System.Array a)
					{
						System.Array both = System.Array.CreateInstance(a.GetType().GetElementType(), a.Length + more.Count);
						a.CopyTo(both, 0);
						more.CopyTo(both, a.Length);
						f.SetValue(target, both);
					}
					else { foreach (object x in more) { old.Add(x); } }
					continue;
				}
				else { f.SetValue(target, Convert(p.Value, f.FieldType, ctx)); continue; }
				PropertyInfo pi = t.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
				if (pi != null && pi.CanWrite) { pi.SetValue(target, Convert(p.Value, pi.PropertyType, ctx)); continue; }
				Debug.LogError("No field " + p.Name + " on " + t.Name);
			}
		}

		static float F(JsonElement a, int i, float def)
		{
			return i < a.GetArrayLength() ? a[i].GetSingle() : def;
		}

		static object Convert(JsonElement v, System.Type t, Ctx ctx)
		{
			if (v.ValueKind == JsonValueKind.Null) { return t.IsValueType ? System.Activator.CreateInstance(t) : null; }
			if (t == typeof(string)) { return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText(); }
			if (t == typeof(bool)) { return v.ValueKind == JsonValueKind.Number ? v.GetInt32() != 0 : v.GetBoolean(); }
			if (t.IsEnum) { return v.ValueKind == JsonValueKind.String ? System.Enum.Parse(t, v.GetString(), true) : System.Enum.ToObject(t, v.GetInt64()); }
			if (t.IsPrimitive) { return System.Convert.ChangeType(v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), System.Globalization.CultureInfo.InvariantCulture) : v.GetDouble(), t); }
			if (t == typeof(Vector2)) { return new Vector2(F(v, 0, 0f), F(v, 1, 0f)); }
			if (t == typeof(Vector3)) { return new Vector3(F(v, 0, 0f), F(v, 1, 0f), F(v, 2, 0f)); }
			if (t == typeof(Quaternion)) { return Quaternion.Euler(F(v, 0, 0f), F(v, 1, 0f), F(v, 2, 0f)); }
			if (t == typeof(Color)) { return new Color(F(v, 0, 0f), F(v, 1, 0f), F(v, 2, 0f), F(v, 3, 1f)); }
			if (t == typeof(Rect)) { return new Rect(F(v, 0, 0f), F(v, 1, 0f), F(v, 2, 0f), F(v, 3, 0f)); }
			if (t == typeof(AnimationCurve))
			{
				AnimationCurve c = new AnimationCurve();
				List<float[]> keys = new List<float[]>();
				foreach (JsonElement k in v.EnumerateArray())
				{
					float[] key = new float[k.GetArrayLength()];
					for (int i = 0; i < key.Length; i++) { key[i] = k[i].GetSingle(); }
					keys.Add(key);
				}
				c.keys = keys.ToArray();
				return c;
			}
			if (t.IsArray)
			{
				System.Array a = System.Array.CreateInstance(t.GetElementType(), v.GetArrayLength());
				int i = 0;
				foreach (JsonElement x in v.EnumerateArray()) { a.SetValue(Convert(x, t.GetElementType(), ctx), i++); }
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)System.Activator.CreateInstance(t);
				foreach (JsonElement x in v.EnumerateArray()) { l.Add(Convert(x, t.GetGenericArguments()[0], ctx)); }
				return l;
			}
			if (typeof(Object).IsAssignableFrom(t) && v.ValueKind == JsonValueKind.String)
			{
				string s = v.GetString();
				return s.StartsWith("/") ? Ref(s, t, ctx) : t == typeof(Shader) ? Shader.Find(s) : Resources.Load(s, t);
			}
			if (t == typeof(object))
			{
				return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Number ? (object)v.GetDouble() : v.ValueKind == JsonValueKind.True;
			}
			if (v.ValueKind != JsonValueKind.Object) { throw new System.FormatException("Cannot read " + v.GetRawText() + " as " + t.Name); }
			object o = System.Activator.CreateInstance(t, true);
			if (o is Object uo && v.TryGetProperty("name", out JsonElement n)) { uo._name = n.GetString(); }
			SetFields(o, v, ctx, o is Object ? "name" : null);
			return o;
		}

		static object Ref(string path, System.Type t, Ctx ctx)
		{
			int colon = path.IndexOf(':');
			string objPath = colon < 0 ? path : path.Substring(0, colon);
			string[] parts = objPath.TrimStart('/').Split(new[] { '/' }, 2);
			GameObject g = null;
			GameObject root = ctx.roots.Find(r => r._name == parts[0]);
			if (root != null) { Transform tr = parts.Length > 1 ? root.tr.Find(parts[1]) : root.tr; g = tr != null ? tr.go : null; }
			if (g == null) { g = Engine.FindPath(objPath, true); }
			if (g == null) { Debug.LogError("No object " + path); return null; }
			if (colon >= 0)
			{
				string tn = path.Substring(colon + 1);
				Component c = g.comps.Find(x => x.GetType().Name == tn || x.GetType().FullName == tn);
				if (c == null) { Debug.LogError("No component " + path); }
				return c;
			}
			return t == typeof(GameObject) || t == typeof(Object) ? (object)g : g.GetComponent(t);
		}
	}

	/// <summary>Instantiate: copies a GameObject tree with its components; references inside the tree go to the copies.</summary>
	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) { throw new System.ArgumentException("The Object you want to instantiate is null."); }
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if (src == null)
			{
				Object o = original.CloneAsset();
				o.destroyed = false;
				o._name = original._name + "(Clone)";
				return o;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEq.Instance);
			List<Component> pairs = new List<Component>();
			List<GameObject> made = new List<GameObject>();
			GameObject copy = CopyTree(src, null, map, pairs, made);
			copy._name = src._name + "(Clone)";
			copy.tr.pos = position ?? src.tr.position;
			copy.tr.rot = rotation ?? src.tr.rotation;
			foreach (Component a in pairs) { CopyFields(a, map[a], a.GetType(), typeof(Component), map, 0); }
			foreach (GameObject g in made)
			{
				g.asset = false;
				Engine.comps.AddRange(g.comps);
			}
			Engine.roots.Add(copy);
			Engine.SyncTree(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject s, Transform parent, Dictionary<Object, Object> map, List<Component> pairs, List<GameObject> made)
		{
			GameObject g = new GameObject(s._name, true);
			made.Add(g);
			g.tag = s.tag; g._layer = s._layer; g.self = s.self;
			g.tr.pos = s.tr.pos; g.tr.rot = s.tr.rot; g.tr.scale = s.tr.scale;
			if (parent != null) { g.tr.parentT = parent; parent.children.Add(g.tr); }
			map[s] = g;
			map[s.tr] = g.tr;
			foreach (Component c in s.comps)
			{
				if (c is Transform) { continue; }
				map[c] = g.Attach(c.GetType());
				pairs.Add(c);
			}
			foreach (Transform t in s.tr.children) { CopyTree(t.go, g.tr, map, pairs, made); }
			return g;
		}

		/// <summary>Copies the fields Unity serializes (public or not, not readonly or [NonSerialized]) of the class chain below STOP.</summary>
		static void CopyFields(object from, object to, System.Type type, System.Type stop, Dictionary<Object, Object> map, int depth)
		{
			for (System.Type x = type; x != null && x != stop && x != typeof(object); x = x.BaseType)
			{
				if (x == typeof(MonoBehaviour)) { continue; }
				foreach (FieldInfo f in x.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(System.NonSerializedAttribute), false) || f.Name.StartsWith("<") || !Serializable(f.FieldType)) { continue; }
					f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
				}
			}
		}

		static bool Serializable(System.Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(AnimationCurve) || typeof(Object).IsAssignableFrom(t)) { return true; }
			if (t.IsArray) { return t.GetArrayRank() == 1 && Serializable(t.GetElementType()); }
			if (t.IsGenericType) { return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]); }
			if (t.IsValueType && t.Namespace == "UnityEngine") { return true; }
			return t.IsDefined(typeof(System.SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && !typeof(System.Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) { return null; }
			if (v is Object o) { return map.TryGetValue(o, out Object m) ? m : o; }
			if (v is System.Array a)
			{
				System.Array r = System.Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { r.SetValue(CopyValue(a.GetValue(i), map, depth), i); }
				return r;
			}
			System.Type t = v.GetType();
			if (v is IList l && t.IsGenericType)
			{
				IList r = (IList)System.Activator.CreateInstance(t);
				foreach (object x in l) { r.Add(CopyValue(x, map, depth)); }
				return r;
			}
			if (t.IsClass && !(v is string) && !(v is AnimationCurve) && depth < 8)
			{
				object r;
				try { r = System.Activator.CreateInstance(t, true); }
				catch (System.MissingMethodException) { r = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
				CopyFields(v, r, t, typeof(object), map, depth + 1);
				return r;
			}
			return v;
		}

		sealed class ReferenceEq : IEqualityComparer<Object>
		{
			internal static readonly ReferenceEq Instance = new ReferenceEq();
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}
	}
}
