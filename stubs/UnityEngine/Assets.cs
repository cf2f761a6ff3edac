// Stand-in for Unity's assets: textures with real pixels (PNG via BigGustave), materials, shaders, text assets and Resources loading.
using System.Collections.Generic;
using System.IO;
using BigGustave;
using UnityEngine.Stub;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum TextureWrapMode { Repeat = 0 }

	public class Texture : Object
	{
		internal int w, h;
		internal TextureWrapMode wrap;

		public int width { get { return w; } }
		public int height { get { return h; } }
		public TextureWrapMode wrapMode { set { wrap = value; } }
	}

	/// <summary>Pixels are held row by row from the bottom-left corner, as Unity does.</summary>
	public class Texture2D : Texture
	{
		internal Color[] px;
		internal TextureFormat fmt;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			w = width; h = height; fmt = format;
			px = new Color[w * h];
			if (format == TextureFormat.RGB24) { for (int i = 0; i < px.Length; i++) { px[i].a = 1f; } }
		}

		public TextureFormat format { get { return fmt; } }

		public Color GetPixel(int x, int y)
		{
			if (w == 0 || h == 0) { return new Color(); }
			// Coordinates out of range are always clamped to the edge, whatever wrapMode holds,
			// while Unity repeats them under Repeat, its default wrap mode.
			return px[Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= w || y >= h) { return; }
			if (fmt == TextureFormat.RGB24) { color.a = 1f; }
			px[y * w + x] = color;
		}

		public Color[] GetPixels() { return (Color[])px.Clone(); }

		public void SetPixels(Color[] colors)
		{
			if (colors.Length != px.Length) { Debug.LogError("SetPixels: size of data to be filled was larger than the texture."); return; }
			for (int i = 0; i < px.Length; i++) { SetPixel(i % w, i / w, colors[i]); }
		}

		/// <summary>
		/// This is empty because the pixels live only in px and there is nothing to upload. Passing
		/// makeNoLongerReadable as true still leaves GetPixel working, unlike Unity.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		/// <summary>Copies from the render texture a camera is rendering into (in OnPostRender); the screen is never drawn, so
		/// anywhere else the pixels stay as they are.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture rt = RenderTexture.active;
			if (rt == null) { return; }
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y;
					if (sx < rt.w && sy < rt.h) { SetPixel(destX + x, destY + y, rt.px[sy * rt.w + sx]); }
				}
			}
		}

		/// <summary>The texel at uv, repeated outside 0..1 (nearest).</summary>
		internal Color Sample(float u, float v)
		{
			int x = (int)System.Math.Floor((u - System.Math.Floor(u)) * w), y = (int)System.Math.Floor((v - System.Math.Floor(v)) * h);
			return px[System.Math.Min(y, h - 1) * w + System.Math.Min(x, w - 1)];
		}

		static byte B(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f); }

		public byte[] EncodeToPNG()
		{
			bool alpha = fmt != TextureFormat.RGB24;
			PngBuilder b = PngBuilder.Create(System.Math.Max(w, 1), System.Math.Max(h, 1), alpha);
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					Color c = px[y * w + x];
					b.SetPixel(new Pixel(B(c.r), B(c.g), B(c.b), alpha ? B(c.a) : (byte)255, false), x, h - 1 - y);
				}
			}
			using (MemoryStream ms = new MemoryStream())
			{
				b.Save(ms);
				return ms.ToArray();
			}
		}

		public bool LoadImage(byte[] data)
		{
			Png png;
			// BigGustave reads only PNG, so JPG data, which Unity's LoadImage accepts, gives false
			// here and leaves the texture as it was.
			try { png = Png.Open(data); }
			catch (System.Exception) { return false; }
			w = png.Width; h = png.Height;
			px = new Color[w * h];
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					Pixel p = png.GetPixel(x, h - 1 - y);
					px[y * w + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, png.HasAlphaChannel ? p.A / 255f : 1f);
				}
			}
			fmt = png.HasAlphaChannel ? TextureFormat.ARGB32 : TextureFormat.RGB24;
			return true;
		}

		/// <summary>Shelf packing in the given order; this texture becomes the atlas. Returns each texture's UV rect.</summary>
		public Rect[] PackTextures(Texture2D[] textures, int padding)
		{
			int maxW = 1; long area = 0;
			foreach (Texture2D t in textures) { maxW = System.Math.Max(maxW, t.w + padding); area += (long)(t.w + padding) * (t.h + padding); }
			// No maximum atlas size applies, so no texture is scaled down to fit, unlike Unity's
			// PackTextures, which caps the atlas at 2048 by default.
			int W = Pow2(System.Math.Max(maxW, (int)System.Math.Ceiling(System.Math.Sqrt(area))));
			int[] xs = new int[textures.Length], ys = new int[textures.Length];
			int cx = 0, cy = 0, row = 0;
			for (int i = 0; i < textures.Length; i++)
			{
				Texture2D t = textures[i];
				if (cx + t.w > W) { cx = 0; cy += row; row = 0; }
				xs[i] = cx; ys[i] = cy;
				cx += t.w + padding;
				row = System.Math.Max(row, t.h + padding);
			}
			int H = Pow2(System.Math.Max(1, cy + row));
			w = W; h = H; px = new Color[W * H];
			Rect[] rects = new Rect[textures.Length];
			for (int i = 0; i < textures.Length; i++)
			{
				Texture2D t = textures[i];
				for (int y = 0; y < t.h; y++)
				{
					System.Array.Copy(t.px, y * t.w, px, (ys[i] + y) * W + xs[i], t.w);
				}
				rects[i] = new Rect((float)xs[i] / W, (float)ys[i] / H, (float)t.w / W, (float)t.h / H);
			}
			return rects;
		}

		static int Pow2(int n) { int p = 1; while (p < n) { p <<= 1; } return p; }

		internal override Object CloneAsset()
		{
			Texture2D t = (Texture2D)base.CloneAsset();
			t.px = (Color[])px.Clone();
			return t;
		}
	}

	/// <summary>What a camera renders into: each textured renderer of its culling mask, as a quad filling its view, turned by
	/// the renderer's roll against the camera, its material's texture scale and offset applied (the face camera's view of the photo).</summary>
	public class RenderTexture : Texture
	{
		internal Color[] px = new Color[0];
		/// <summary>The target of the camera now rendering, read by Texture2D.ReadPixels.</summary>
		internal static RenderTexture active;

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture { w = width, h = height, px = new Color[width * height] }; }
		public static void ReleaseTemporary(RenderTexture temp) { }

		internal void Draw(Camera cam)
		{
			px = new Color[w * h];
			for (int i = 0; i < px.Length; i++) { px[i].a = 1f; }
			foreach (Component c in Engine.comps)
			{
				if (!(c is Renderer r) || !r._enabled || !r.go.live || (cam.mask & (1 << r.go._layer)) == 0) { continue; }
				if (!(r.mat != null && r.mat.mainTexture is Texture2D t && t.w > 0 && t.h > 0)) { continue; }
				Vector3 right = Quaternion.Mul(Quaternion.Inverse(cam.transform.rotation), r.transform.rotation) * new Vector3(1f, 0f, 0f);
				float roll = (float)System.Math.Atan2(right.y, right.x), cos = Mathf.Cos(roll), sin = Mathf.Sin(roll);
				Vector2 offset = r.mat.mainTextureOffset, scale = r.mat.mainTextureScale;
				for (int y = 0; y < h; y++)
				{
					for (int x = 0; x < w; x++)
					{
						float vx = (x + 0.5f) / w - 0.5f, vy = (y + 0.5f) / h - 0.5f;
						float qx = cos * vx + sin * vy, qy = -sin * vx + cos * vy;
						Color col = t.Sample(offset.x + scale.x * (qx + 0.5f), offset.y + scale.y * (qy + 0.5f));
						col.a = 1f;
						px[y * w + x] = col;
					}
				}
			}
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			string key = "shader:" + name;
			// Any name gives a shader, which is made and cached on first use, while Unity's
			// Shader.Find gives null for a shader it does not have.
			if (!(Resources.cache.TryGetValue(key, out Object s) && s)) { s = new Shader { _name = name }; Resources.cache[key] = s; }
			return (Shader)s;
		}
	}

	public class Material : Object
	{
		internal Shader _shader;
		internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
		internal Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		internal Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		internal Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Shader shader { get { return _shader ?? (_shader = Shader.Find("Diffuse")); } }

		public Color GetColor(string propertyName) { colors.TryGetValue(propertyName, out Color c); return c; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Texture GetTexture(string propertyName) { textures.TryGetValue(propertyName, out Texture t); return t; }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset
		{
			get { offsets.TryGetValue("_MainTex", out Vector2 v); return v; }
			set { offsets["_MainTex"] = value; }
		}
		public Vector2 mainTextureScale
		{
			get { return scales.TryGetValue("_MainTex", out Vector2 v) ? v : new Vector2(1f, 1f); }
			set { scales["_MainTex"] = value; }
		}

		internal override Object CloneAsset()
		{
			Material m = (Material)base.CloneAsset();
			m.colors = new Dictionary<string, Color>(colors);
			m.textures = new Dictionary<string, Texture>(textures);
			m.offsets = new Dictionary<string, Vector2>(offsets);
			m.scales = new Dictionary<string, Vector2>(scales);
			return m;
		}
	}

	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];
		public byte[] bytes { get { return data; } }
		public string text { get { using (StreamReader r = new StreamReader(new MemoryStream(data), System.Text.Encoding.UTF8, true)) { return r.ReadToEnd(); } } }
	}

	/// <summary>Assets under ProjectDir/Resources: .json prefab, .png texture, .bytes/.txt/.xml text; missing art is a blank placeholder.</summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, System.Type systemTypeInstance)
		{
			System.Type type = systemTypeInstance ?? typeof(Object);
			string key = path + "|" + type.FullName;
			if (cache.TryGetValue(key, out Object o) && o) { return o; }
			o = null;
			string b = Path.Combine(Engine.ProjectDir, "Resources", path);
			if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(b + ".json")) { o = Loader.LoadPrefab(b + ".json"); }
			else if (type.IsAssignableFrom(typeof(Texture2D)) && File.Exists(b + ".png"))
			{
				Texture2D t = new Texture2D(1, 1);
				t.LoadImage(File.ReadAllBytes(b + ".png"));
				o = t;
			}
			else if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				foreach (string ext in new[] { ".bytes", ".txt", ".xml" })
				{
					if (File.Exists(b + ext)) { o = new TextAsset { data = File.ReadAllBytes(b + ext) }; break; }
				}
			}
			// A file path outside the project (a photo) names no resource: nothing, as in Unity.
			if (o == null && type != typeof(Object) && Art(type) && !Path.IsPathRooted(path))
			{
				// Unity returns null for any missing resource. Here a missing prefab, texture,
				// audio or animation clip, material or mesh that is asked for by type comes back
				// as an empty placeholder, which is cached like a loaded asset.
				o = type == typeof(GameObject) ? new GameObject("", true)
					: type == typeof(Texture) || type == typeof(Texture2D) ? new Texture2D(1, 1)
					: (Object)System.Activator.CreateInstance(type, true);
			}
			if (o != null)
			{
				o._name = Path.GetFileName(path);
				cache[key] = o;
			}
			return o;
		}

		static bool Art(System.Type t)
		{
			return t == typeof(GameObject) || typeof(Texture).IsAssignableFrom(t) || typeof(AudioClip).IsAssignableFrom(t)
				|| typeof(AnimationClip).IsAssignableFrom(t) || typeof(Material).IsAssignableFrom(t) || typeof(Mesh).IsAssignableFrom(t);
		}

		public static Object[] FindObjectsOfTypeAll(System.Type type)
		{
			List<Object> list = new List<Object>();
			foreach (Object o in Engine.all) { if (!o.destroyed && type.IsInstanceOfType(o)) { list.Add(o); } }
			return list.ToArray();
		}

		/// <summary>
		/// This frees nothing and nothing leaves the Resources cache, while Unity unloads assets
		/// that nothing references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}
}
