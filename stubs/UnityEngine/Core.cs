// Stand-in for Unity's object model: Object, GameObject, Component, Transform, Behaviour, MonoBehaviour and the script attributes.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Stub;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class AddComponentMenu : System.Attribute { public AddComponentMenu(string menuName) { } }
	public sealed class ContextMenu : System.Attribute { public ContextMenu(string name) { } }
	public sealed class ExecuteInEditMode : System.Attribute { }
	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : System.Attribute
	{
		internal System.Type type;
		public RequireComponent(System.Type requiredComponent) { type = requiredComponent; }
	}

	public class Object
	{
		internal string _name = "";
		internal bool destroyed;

		public Object() { Engine.all.Add(this); }

		public string name
		{
			get { return this is Component c && c.go != null ? c.go._name : _name; }
			set { if (this is Component c && c.go != null) { c.go._name = value; } else { _name = value; } }
		}

		public static implicit operator bool(Object exists) { return !ReferenceEquals(exists, null) && !exists.destroyed; }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = !x, yn = !y;
			return xn || yn ? xn && yn : ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object other) { return other is Object o ? ReferenceEquals(this, o) : other == null && !this; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { if (obj) { Engine.destroyQueue.Add(obj); } }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.go;
			if (g != null) { g.tr.Root().go.keep = true; }
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }

		/// <summary>Copy of an asset object (Material, Texture...); scene objects go through Cloner.</summary>
		internal virtual Object CloneAsset()
		{
			Object o = (Object)MemberwiseClone();
			Engine.all.Add(o);
			return o;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool self = true, asset, keep;
		internal string tag = "Untagged";
		internal int _layer;

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool asset)
		{
			_name = name;
			this.asset = asset;
			tr = new Transform();
			tr.go = this;
			comps.Add(tr);
			if (!asset) { Engine.roots.Add(this); }
		}

		/// <summary>Live: in the scene (not an asset or being built), and it and all its parents active.</summary>
		internal bool live { get { return !asset && !destroyed && activeH; } }
		internal bool activeH { get { return self && (tr.parentT == null || tr.parentT.go.activeH); } }

		public Transform transform { get { return tr; } }
		public int layer { get { return _layer; } }
		public bool active
		{
			get { return self; }
			set { if (self != value) { self = value; Engine.SyncTree(this); } }
		}

		public void SetActiveRecursively(bool state)
		{
			SetAll(this, state);
			Engine.SyncTree(this);
		}

		static void SetAll(GameObject g, bool state)
		{
			g.self = state;
			foreach (Transform c in g.tr.children) { SetAll(c.go, state); }
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(System.Type componentType)
		{
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(rc.type) == null) { AddComponent(rc.type); }
			}
			Component c = Attach(componentType);
			if (c is MonoBehaviour b) { Engine.Sync(b); }
			return c;
		}

		internal Component Attach(System.Type t)
		{
			Component c = (Component)System.Activator.CreateInstance(t, true);
			c.go = this;
			comps.Add(c);
			if (!asset) { Engine.comps.Add(c); }
			return c;
		}

		public Component GetComponent(System.Type type)
		{
			foreach (Component c in comps) { if (type.IsInstanceOfType(c)) { return c; } }
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponents(System.Type type) { return comps.FindAll(c => type.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }

		public T GetComponentInChildren<T>() { T[] a = GetComponentsInChildren<T>(); return a.Length > 0 ? a[0] : default(T); }
		public Component[] GetComponentsInChildren(System.Type type) { return GetComponentsInChildren(type, false); }
		public T[] GetComponentsInChildren<T>() { return Cast<T>(GetComponentsInChildren(typeof(T), false)); }
		internal T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }

		public Component[] GetComponentsInChildren(System.Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			if (includeInactive || activeH) { Collect(this, type, includeInactive, list); }
			return list.ToArray();
		}

		static void Collect(GameObject g, System.Type type, bool inactive, List<Component> list)
		{
			foreach (Component c in g.comps) { if (type.IsInstanceOfType(c)) { list.Add(c); } }
			foreach (Transform t in g.tr.children) { if (inactive || t.go.self) { Collect(t.go, type, inactive, list); } }
		}

		internal static T[] Cast<T>(Component[] a)
		{
			T[] r = new T[a.Length];
			for (int i = 0; i < a.Length; i++) { r[i] = (T)(object)a[i]; }
			return r;
		}

		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, false, options); }
		internal void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, true, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Engine.Broadcast(this, methodName, null, false, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Engine.Broadcast(this, methodName, parameter, true, options); }

		public static GameObject Find(string name) { return Engine.FindPath(name, false); }

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			// A tag that was never defined matches nothing here and gives an empty array, unlike
			// Unity, which throws a UnityException for an undefined tag.
			foreach (GameObject g in Engine.AllObjects(false)) { if (g.tag == tag) { list.Add(g); } }
			return list.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.tr; } }
		public Animation animation { get { return go.GetComponent<Animation>(); } }
		public Collider collider { get { return go.GetComponent<Collider>(); } }
		public GUIText guiText { get { return go.GetComponent<GUIText>(); } }
		public Renderer renderer { get { return go.GetComponent<Renderer>(); } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component[] GetComponents(System.Type type) { return go.GetComponents(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) { return; }
				_enabled = value;
				if (this is MonoBehaviour b) { Engine.Sync(b); }
			}
		}
	}

	/// <summary>The engine calls Awake, OnEnable, Start, Update... by reflection; this class declares none of them.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, running, started;

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Pending(this, methodName, Time.now + time)); }
		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 pos, scale = Vector3.one;
		internal Quaternion rot = Quaternion.identity;

		internal Transform Root() { Transform t = this; while (t.parentT != null) { t = t.parentT; } return t; }

		public Transform parent
		{
			get { return parentT; }
			set
			{
				if (parentT == value) { return; }
				// Only the world position and rotation are saved and put back across the
				// reparenting, so localScale stays as it was and the world size changes under a
				// scaled parent, unlike Unity, which also adjusts the local scale to keep the
				// world scale.
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentT != null) { parentT.children.Remove(this); } else { Engine.roots.Remove(go); }
				parentT = value;
				if (value != null) { value.children.Add(this); } else if (!go.asset) { Engine.roots.Add(go); }
				position = p;
				rotation = r;
				Engine.SyncTree(go);
			}
		}

		public Vector3 localPosition { get { return pos; } set { pos = value; } }
		public Quaternion localRotation { get { return rot; } set { rot = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		public Vector3 localEulerAngles { set { rot = Quaternion.Euler(value); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public Vector3 position
		{
			get { return parentT == null ? pos : parentT.ToWorld(pos); }
			set { pos = parentT == null ? value : parentT.ToLocal(value); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? rot : Quaternion.Mul(parentT.rotation, rot); }
			set { rot = parentT == null ? value : Quaternion.Mul(Quaternion.Inverse(parentT.rotation), value); }
		}

		Vector3 ToWorld(Vector3 p)
		{
			Vector3 w = rot * Vector3.Scale(scale, p) + pos;
			return parentT == null ? w : parentT.ToWorld(w);
		}

		Vector3 ToLocal(Vector3 w)
		{
			Vector3 p = Quaternion.Inverse(rot) * ((parentT == null ? w : parentT.ToLocal(w)) - pos);
			return new Vector3(scale.x != 0f ? p.x / scale.x : 0f, scale.y != 0f ? p.y / scale.y : 0f, scale.z != 0f ? p.z / scale.z : 0f);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) { rot = Quaternion.Mul(rot, Quaternion.Euler(xAngle, yAngle, zAngle)); }

		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }
		public Transform FindChild(string name) { return Find(name); }

		/// <summary>Path of child names ("A/B"), inactive children included.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) { continue; }
				Transform next = null;
				foreach (Transform c in t.children) { if (c.go._name == part) { next = c; break; } }
				if (next == null) { return null; }
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
