// Stand-in for Unity's built-in components: renderers, meshes, physics, camera, audio, animation, GUI text.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Stub;

namespace UnityEngine
{
	public enum FogMode { Linear = 1 }
	public enum WrapMode { Once = 1, Loop = 2 }
	public enum ScaleMode { StretchToFill = 0 }

	public class Renderer : Component
	{
		internal bool _enabled = true, instanced;
		internal Material mat;

		public bool enabled { set { _enabled = value; } }
		/// <summary>
		/// Unity counts a renderer as visible only while some camera sees it, but here any enabled
		/// renderer on a live object counts.
		/// </summary>
		public bool isVisible { get { return _enabled && go.live; } }
		public Material sharedMaterial { get { return mat; } set { mat = value; instanced = false; } }
		public Material material
		{
			get
			{
				if (mat != null && !instanced)
				{
					Material m = (Material)mat.CloneAsset();
					m._name = mat._name + " (Instance)";
					mat = m;
					instanced = true;
				}
				return mat;
			}
			set { mat = value; instanced = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		internal Transform[] _bones = new Transform[0];
		internal Mesh mesh;
		internal bool offscreen;

		public Transform[] bones { get { return _bones; } set { _bones = value; } }
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
		public bool updateWhenOffscreen { set { offscreen = value; } }
	}

	/// <summary>Only the vertex count and the uv set are kept.</summary>
	public class Mesh : Object
	{
		internal int verts;
		internal Vector2[] _uv = new Vector2[0];

		public int vertexCount { get { return verts; } }
		public Vector2[] uv
		{
			get { Vector2[] r = new Vector2[verts]; System.Array.Copy(_uv, r, System.Math.Min(verts, _uv.Length)); return r; }
			set
			{
				if (verts != 0 && value.Length != verts) { Debug.LogError("Mesh.uv is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array."); return; }
				_uv = (Vector2[])value.Clone();
				verts = value.Length;
			}
		}

		public void RecalculateBounds() { }

		/// <summary>
		/// Only the uv sets are joined, and mergeSubMeshes, useMatrices and each subMeshIndex are
		/// ignored.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			List<Vector2> uvs = new List<Vector2>();
			foreach (CombineInstance c in combine)
			{
				if (c.m != null) { uvs.AddRange(c.m.uv); }
			}
			verts = uvs.Count;
			_uv = uvs.ToArray();
		}

		internal override Object CloneAsset()
		{
			Mesh m = (Mesh)base.CloneAsset();
			m._uv = (Vector2[])_uv.Clone();
			return m;
		}
	}

	public struct CombineInstance
	{
		internal Mesh m;
		internal int sub;
		public Mesh mesh { set { m = value; } }
		public int subMeshIndex { set { sub = value; } }
	}

	public class MeshFilter : Component
	{
		internal Mesh _mesh;
		public Mesh mesh { get { return _mesh ?? (_mesh = new Mesh()); } }
	}

	public class Collider : Component
	{
		internal bool trigger;
		public bool isTrigger { set { trigger = value; } }
	}

	public class MeshCollider : Collider
	{
		internal Mesh mesh;
		public Mesh sharedMesh { set { mesh = value; } }
	}

	public class Rigidbody : Component
	{
		internal Vector3 vel, angVel;
		public Vector3 velocity { set { vel = value; } }
		public Vector3 angularVelocity { set { angVel = value; } }
	}

	public class Camera : Behaviour
	{
		internal int mask = -1;
		internal float fov = 60f, ortho = 5f;
		internal Rect _rect = new Rect(0f, 0f, 1f, 1f);
		internal RenderTexture target;

		public int cullingMask { get { return mask; } set { mask = value; } }
		public float fieldOfView { get { return fov; } set { fov = value; } }
		public float orthographicSize { set { ortho = value; } }
		public Rect rect { set { _rect = value; } }
		public RenderTexture targetTexture { get { return target; } set { target = value; } }

		/// <summary>The first enabled camera on a live object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Component c in Engine.comps)
				{
					if (c is Camera cam && !cam.destroyed && cam._enabled && cam.go.live && cam.go.tag == "MainCamera") { return cam; }
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		/// <summary>The camera's scripts get OnPreRender and OnPostRender; only a target texture is drawn (RenderTexture).</summary>
		public void Render() { Engine.Render(this); }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 p = Quaternion.Inverse(t.rotation) * (position - t.position);
			float h = (float)System.Math.Tan(fov * Mathf.Deg2Rad / 2f) * p.z;
			float aspect = Engine.ScreenWidth * _rect.width / System.Math.Max(1f, Engine.ScreenHeight * _rect.height);
			if (System.Math.Abs(h) < 1e-6f) { return new Vector3(0.5f, 0.5f, p.z); }
			return new Vector3(0.5f + p.x / (2f * h * aspect), 0.5f + p.y / (2f * h), p.z);
		}
	}

	public sealed class RenderSettings : Object
	{
		internal static bool _fog;
		internal static Color color;
		internal static float start, end = 300f;
		internal static FogMode mode;

		public static bool fog { get { return _fog; } set { _fog = value; } }
		public static Color fogColor { set { color = value; } }
		public static float fogStartDistance { set { start = value; } }
		public static float fogEndDistance { set { end = value; } }
		public static FogMode fogMode { set { mode = value; } }

		internal static void Clear() { _fog = false; color = new Color(); start = 0f; end = 300f; mode = FogMode.Linear; AudioListener.vol = 1f; }
	}

	public class AudioClip : Object
	{
		internal float len;
		public float length { get { return len; } }
	}

	/// <summary>Plays nothing: a sound "plays" from Play until its clip's length has passed (looped ones until Stop).</summary>
	public class AudioSource : Behaviour
	{
		internal AudioClip _clip;
		internal bool _loop, ignoreVolume, playing;
		internal float vol = 1f, _pitch = 1f, started;
		internal readonly List<AudioClip> shots = new List<AudioClip>();

		public AudioClip clip { get { return _clip; } set { _clip = value; } }
		public bool loop { set { _loop = value; } }
		public float volume { set { vol = value; } }
		public float pitch { set { _pitch = value; } }
		public bool ignoreListenerVolume { set { ignoreVolume = value; } }
		/// <summary>
		/// _pitch is not used, so a clip that Unity plays in half its length at pitch 2 counts as
		/// playing here for its whole length.
		/// </summary>
		public bool isPlaying { get { return playing && _clip != null && (_loop || Time.real <= started + _clip.len); } }

		public void Play() { playing = true; started = Time.real; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) { shots.Add(clip); }
	}

	public class AudioListener : Behaviour
	{
		internal static float vol = 1f;
		public static float volume { set { vol = value; } }
	}

	public class AnimationClip : Object
	{
		internal float len;
		internal WrapMode wrap;
		public float length { get { return len; } }
	}

	public sealed class AnimationState
	{
		internal AnimationClip clip;
		internal float _time, _speed = 1f;
		internal WrapMode wrap;
		internal bool playing;

		public float speed { get { return _speed; } set { _speed = value; } }
		public float time { set { _time = value; } }
		public WrapMode wrapMode { set { wrap = value; } }
		public float normalizedTime
		{
			get { return clip.len > 0f ? _time / clip.len : 0f; }
			set { _time = value * clip.len; }
		}
	}

	/// <summary>Named clips (from the scene's "clips" list, or a blank placeholder of any name the game plays);
	/// a playing clip's time advances each frame and a non-looping one stops at its end.</summary>
	public sealed class Animation : Behaviour, IEnumerable
	{
		internal AnimationClip _clip;
		internal List<AnimationClip> clips = new List<AnimationClip>();
		internal WrapMode wrap;
		Dictionary<string, AnimationState> states;

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (states == null)
				{
					states = new Dictionary<string, AnimationState>();
					if (_clip != null) { Add(_clip); }
					foreach (AnimationClip c in clips) { if (c != null && !states.ContainsKey(c._name)) { Add(c); } }
				}
				return states;
			}
		}

		AnimationState Add(AnimationClip c)
		{
			AnimationState s = new AnimationState { clip = c, wrap = c.wrap != 0 ? c.wrap : wrap };
			states[c._name] = s;
			return s;
		}

		AnimationState State(string name)
		{
			if (States.TryGetValue(name, out AnimationState s)) { return s; }
			return Add(new AnimationClip { _name = name });
		}

		public AnimationClip clip { get { return _clip; } }
		public AnimationState this[string name] { get { return State(name); } }
		public AnimationClip GetClip(string name) { return State(name).clip; }
		public bool IsPlaying(string name) { return States.TryGetValue(name, out AnimationState s) && s.playing; }

		/// <summary>
		/// A name with no clip gets a blank placeholder and true, while Unity's Play returns false
		/// for an animation it cannot find.
		/// </summary>
		public bool Play(string animation)
		{
			AnimationState s = State(animation);
			foreach (AnimationState o in States.Values) { if (o != s) { o.playing = false; o._time = 0f; } }
			s.playing = true;
			return true;
		}

		/// <summary>
		/// There is no fade: the named clip starts at once, and all the others stop and rewind, as
		/// in Play.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void Rewind() { foreach (AnimationState s in States.Values) { s._time = 0f; } }
		public void Rewind(string name) { State(name)._time = 0f; }
		public void Stop() { foreach (AnimationState s in States.Values) { s.playing = false; s._time = 0f; } }

		internal void Advance(float dt)
		{
			foreach (AnimationState s in States.Values)
			{
				if (!s.playing) { continue; }
				s._time += dt * s._speed;
				if (s.wrap != WrapMode.Loop && s._time >= s.clip.len) { s.playing = false; s._time = 0f; }
			}
		}

		public IEnumerator GetEnumerator() { return new List<AnimationState>(States.Values).GetEnumerator(); }
	}

	public static class GUI
	{
		internal static Color _color = Color.white;
		public static Color color { set { _color = value; } }
		/// <summary>
		/// These calls draw nothing, and GUI.color is only stored.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
		public static void Label(Rect position, string text) { }
	}

	public class GUIElement : Behaviour { }

	public class GUIText : GUIElement
	{
		internal string _text = "";
		/// <summary>The getter is for the start's screen print-out; the game only sets it.</summary>
		public string text { get { return _text; } set { _text = value; } }
	}

	public class TextMesh : Component
	{
		internal string _text = "";
		public string text { get { return _text; } set { _text = value; } }
	}
}
