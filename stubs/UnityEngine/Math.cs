// Stand-in for Unity's math types (Mathf, vectors, Quaternion, Color, Rect, Bounds, Ray, AnimationCurve), Random and Time.
using System.Collections.Generic;
using UnityEngine.Stub;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's Mathf, vector, Quaternion, Color, Rect, Ray, Bounds and AnimationCurve
	/// types, plus Random and Time, using plain float arithmetic over System.Math. Quaternion
	/// builds its rotations from Vector3 cross products and the Mathf helpers. Time serves its
	/// public getters from internal fields, and time and deltaTime switch to fixed-step values
	/// while inFixed is set.
	/// </summary>
	public static class Mathf
	{
		public const float PI = (float)System.Math.PI;
		public const float Deg2Rad = PI / 180f;
		internal const float Rad2Deg = 180f / PI;

		public static float Abs(float f) { return System.Math.Abs(f); }
		public static int Abs(int value) { return System.Math.Abs(value); }
		public static float Ceil(float f) { return (float)System.Math.Ceiling(f); }
		public static int CeilToInt(float f) { return (int)System.Math.Ceiling(f); }
		public static int FloorToInt(float f) { return (int)System.Math.Floor(f); }
		public static int RoundToInt(float f) { return (int)System.Math.Round(f, System.MidpointRounding.ToEven); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
		public static float Cos(float f) { return (float)System.Math.Cos(f); }
		public static float Sin(float f) { return (float)System.Math.Sin(f); }
		public static float Sqrt(float f) { return (float)System.Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)System.Math.Pow(f, p); }
		public static float Lerp(float from, float to, float t) { return from + (to - from) * Clamp01(t); }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Min(float a, float b) { return a < b ? a : b; }
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }

		public void Normalize()
		{
			float m = Mathf.Sqrt(x * x + y * y);
			if (m > 1e-5f) { x /= m; y /= m; } else { x = 0f; y = 0f; }
		}

		public float SqrMagnitude() { return x * x + y * y; }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static bool operator ==(Vector2 lhs, Vector2 rhs) { return (lhs - rhs).SqrMagnitude() < 1e-10f; }
		public static bool operator !=(Vector2 lhs, Vector2 rhs) { return !(lhs == rhs); }
		public override bool Equals(object other) { return other is Vector2 v && x == v.x && y == v.y; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		internal float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { Vector3 v = this; v.Normalize(); return v; } }

		public void Normalize()
		{
			float m = magnitude;
			if (m > 1e-5f) { x /= m; y /= m; z /= m; } else { x = 0f; y = 0f; z = 0f; }
		}

		internal static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		internal static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Cross(Vector3 lhs, Vector3 rhs)
		{
			return new Vector3(lhs.y * rhs.z - lhs.z * rhs.y, lhs.z * rhs.x - lhs.x * rhs.z, lhs.x * rhs.y - lhs.y * rhs.x);
		}
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 from, Vector3 to, float t) { t = Mathf.Clamp01(t); return from + (to - from) * t; }
		public static float Angle(Vector3 from, Vector3 to)
		{
			float d = Mathf.Clamp(Dot(from.normalized, to.normalized), -1f, 1f);
			return (float)System.Math.Acos(d) * Mathf.Rad2Deg;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		internal float x, y, z, w;

		internal Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		internal static Quaternion Mul(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		internal static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2f;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		// Unity order: Z, then X, then Y.
		public static Quaternion Euler(float x, float y, float z)
		{
			float hx = x * Mathf.Deg2Rad * 0.5f, hy = y * Mathf.Deg2Rad * 0.5f, hz = z * Mathf.Deg2Rad * 0.5f;
			Quaternion qx = new Quaternion(Mathf.Sin(hx), 0f, 0f, Mathf.Cos(hx));
			Quaternion qy = new Quaternion(0f, Mathf.Sin(hy), 0f, Mathf.Cos(hy));
			Quaternion qz = new Quaternion(0f, 0f, Mathf.Sin(hz), Mathf.Cos(hz));
			return Mul(Mul(qy, qx), qz);
		}

		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		public Vector3 eulerAngles
		{
			get
			{
				float m12 = 2f * (y * z - w * x);
				float ex, ey, ez;
				if (System.Math.Abs(m12) < 0.99999f)
				{
					ex = (float)System.Math.Asin(-m12);
					ey = (float)System.Math.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
					ez = (float)System.Math.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
				}
				else
				{
					ex = m12 < 0f ? Mathf.PI / 2f : -Mathf.PI / 2f;
					ey = (float)System.Math.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
					ez = 0f;
				}
				return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
			}
			set { this = Euler(value); }
		}

		static float Wrap(float a) { a %= 360f; return (a < 0f ? a + 360f : a) + 0f; }

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 a = fromDirection.normalized, b = toDirection.normalized;
			float d = Vector3.Dot(a, b);
			if (d < -0.999999f)
			{
				Vector3 axis = Vector3.Cross(new Vector3(1f, 0f, 0f), a);
				if (axis.sqrMagnitude < 1e-6f) { axis = Vector3.Cross(Vector3.up, a); }
				axis.Normalize();
				return new Quaternion(axis.x, axis.y, axis.z, 0f);
			}
			Vector3 c = Vector3.Cross(a, b);
			return Norm(new Quaternion(c.x, c.y, c.z, 1f + d));
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			Vector3 f = forward.normalized;
			if (f.sqrMagnitude < 1e-6f) { return identity; }
			Vector3 r = Vector3.Cross(Vector3.up, f);
			if (r.sqrMagnitude < 1e-6f) { return FromToRotation(Vector3.forward, f); }
			r.Normalize();
			Vector3 u = Vector3.Cross(f, r);
			// Matrix with columns r, u, f.
			float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
			float tr = m00 + m11 + m22;
			Quaternion q;
			if (tr > 0f)
			{
				float s = Mathf.Sqrt(tr + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = Mathf.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = Mathf.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = Mathf.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return Norm(q);
		}

		static Quaternion Norm(Quaternion q)
		{
			float m = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return m < 1e-9f ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		internal Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f, 1f); } }

		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return r;
					case 1: return g;
					case 2: return b;
					case 3: return a;
					default: throw new System.IndexOutOfRangeException("Invalid Color index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: r = value; break;
					case 1: g = value; break;
					case 2: b = value; break;
					case 3: a = value; break;
					default: throw new System.IndexOutOfRangeException("Invalid Color index!");
				}
			}
		}

		public static Color operator *(Color a, Color b) { return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a); }
		public static Color operator -(Color a, Color b) { return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }
		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float left, float top, float width, float height) { x = left; y = top; this.width = width; this.height = height; }

		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }
		public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
	}

	public struct Ray
	{
		internal Vector3 origin;
		internal Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	/// <summary>Axis-aligned box held as its corners (scene files give "min" and "max").</summary>
	public struct Bounds
	{
		public Vector3 min;
		public Vector3 max;

		public bool Contains(Vector3 point)
		{
			return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y && point.z >= min.z && point.z <= max.z;
		}

		public bool IntersectRay(Ray ray, out float distance)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
				float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
				float lo = i == 0 ? min.x : i == 1 ? min.y : min.z;
				float hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
				if (System.Math.Abs(d) < 1e-9f)
				{
					if (o < lo || o > hi) { distance = 0f; return false; }
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				tmin = System.Math.Max(tmin, t1);
				tmax = System.Math.Min(tmax, t2);
			}
			if (tmax < tmin || tmax < 0f) { distance = 0f; return false; }
			distance = tmin < 0f ? 0f : tmin;
			return true;
		}
	}

	/// <summary>Keys are (time, value[, inSlope, outSlope]); a segment whose ends both have
	/// slopes is a Hermite curve, otherwise a straight line. Clamped outside the keys.</summary>
	public class AnimationCurve
	{
		internal float[][] keys = new float[0][];

		public float Evaluate(float time)
		{
			if (keys.Length == 0) { return 0f; }
			if (time <= keys[0][0]) { return keys[0][1]; }
			float[] last = keys[keys.Length - 1];
			if (time >= last[0]) { return last[1]; }
			int i = 1;
			while (keys[i][0] < time) { i++; }
			float[] k0 = keys[i - 1], k1 = keys[i];
			float dt = k1[0] - k0[0];
			if (dt <= 0f) { return k1[1]; }
			float t = (time - k0[0]) / dt;
			if (k0.Length < 4 || k1.Length < 4) { return k0[1] + (k1[1] - k0[1]) * t; }
			float t2 = t * t, t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * k0[1] + (t3 - 2f * t2 + t) * dt * k0[3]
				+ (-2f * t3 + 3f * t2) * k1[1] + (t3 - t2) * dt * k1[2];
		}
	}

	public static class Random
	{
		internal static System.Random rng = new System.Random(Engine.RandomSeed);

		public static int seed { set { rng = new System.Random(value); } }
		/// <summary>
		/// Both value and the float Range draw from NextDouble, which is below 1, so this stub
		/// never returns exactly 1 or max. Unity's Random.value and float Random.Range can return
		/// either end of their range.
		/// </summary>
		public static float value { get { return (float)rng.NextDouble(); } }
		public static float Range(float min, float max) { return min + (max - min) * (float)rng.NextDouble(); }
		public static int Range(int min, int max)
		{
			if (min == max) { return min; }
			return min < max ? rng.Next(min, max) : max + 1 + rng.Next(0, min - max);
		}
	}

	public static class Time
	{
		internal const float Frame = 1f / 30f;
		internal static float now, fixedNow, real, scale = 1f, delta = Frame;
		internal static int frames;
		internal static bool inFixed;

		public static float time { get { return inFixed ? fixedNow : now; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : delta; } }
		/// <summary>
		/// Always 0.02 with no setter in this stub, unlike Unity, where fixedDeltaTime defaults to
		/// 0.02 but can be set. As a result, deltaTime inside a fixed step also stays at 0.02 here.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float realtimeSinceStartup { get { return real; } }
		public static int renderedFrameCount { get { return frames; } }
		public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
	}
}
