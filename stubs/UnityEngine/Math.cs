// Stand-in for the Unity engine (not Unity's code): vectors, quaternions, colours and geometry, left-handed as in Unity.
using System;

namespace UnityEngine {

	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;
		public const float Rad2Deg = 180f / (float)Math.PI;
		public const float Deg2Rad = (float)Math.PI / 180f;
		public static float Abs (float f) { return Math.Abs (f); }
		public static int Abs (int i) { return Math.Abs (i); }
		public static float Clamp (float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp (int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01 (float v) { return Clamp (v, 0, 1); }
		public static int FloorToInt (float f) { return (int)Math.Floor (f); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01 (t); }
		public static float Max (float a, float b) { return a > b ? a : b; }
		public static int Max (int a, int b) { return a > b ? a : b; }
		public static float Min (float a, float b) { return a < b ? a : b; }
		public static int Min (int a, int b) { return a < b ? a : b; }
		public static float Sign (float f) { return f >= 0 ? 1 : -1; }
		public static float Sin (float f) { return (float)Math.Sin (f); }
		public static float SmoothDamp (float current, float target, ref float velocity, float smoothTime) {
			return SmoothDamp (current, target, ref velocity, smoothTime, Infinity, Time.deltaTime);
		}
		// critically damped spring (Game Programming Gems 4, 1.10)
		public static float SmoothDamp (float current, float target, ref float velocity, float smoothTime, float maxSpeed, float deltaTime) {
			smoothTime = Max (0.0001f, smoothTime);
			float omega = 2f / smoothTime, x = omega * deltaTime;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target, originalTo = target, maxChange = maxSpeed * smoothTime;
			change = Clamp (change, -maxChange, maxChange);
			target = current - change;
			float temp = (velocity + omega * change) * deltaTime;
			velocity = (velocity - omega * temp) * exp;
			float output = target + (change + temp) * exp;
			if (originalTo - current > 0 == output > originalTo) { output = originalTo; velocity = (output - originalTo) / deltaTime; }
			return output;
		}
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2 (0, 0); } }
		public static Vector2 right { get { return new Vector2 (1, 0); } }
		public static Vector2 up { get { return new Vector2 (0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y); } }
		public static float Distance (Vector2 a, Vector2 b) { return (a - b).magnitude; }
		public static float Angle (Vector2 a, Vector2 b) {
			float d = a.magnitude * b.magnitude;
			return d == 0 ? 0 : (float)Math.Acos (Mathf.Clamp ((a.x * b.x + a.y * b.y) / d, -1, 1)) * Mathf.Rad2Deg;
		}
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }
		public static Vector2 operator - (Vector2 a) { return new Vector2 (-a.x, -a.y); }
		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2 (a.x + b.x, a.y + b.y); }
		public static Vector2 operator * (Vector2 a, float f) { return new Vector2 (a.x * f, a.y * f); }
		public static bool operator == (Vector2 a, Vector2 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator != (Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
		public override bool Equals (object o) { return o is Vector2 v && x == v.x && y == v.y; }
		public override int GetHashCode () { return x.GetHashCode () ^ y.GetHashCode () << 2; }
		public override string ToString () { return string.Format ("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3 (float x, float y) : this (x, y, 0) {}
		/// <summary>
		/// Any index other than 0 or 1 reads and writes z here, whereas Unity throws
		/// IndexOutOfRangeException for an index outside 0 to 2.
		/// </summary>
		public float this[int i] {
			get { return i == 0 ? x : i == 1 ? y : z; }
			set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
		}
		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 down { get { return new Vector3 (0, -1, 0); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }
		public static Vector3 left { get { return new Vector3 (-1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public static Vector3 back { get { return new Vector3 (0, 0, -1); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt (sqrMagnitude); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public void Normalize () { this = normalized; }

		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross (Vector3 a, Vector3 b) {
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
		public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z); }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Angle (Vector3 a, Vector3 b) {
			float d = a.magnitude * b.magnitude;
			return d < 1e-10f ? 0 : (float)Math.Acos (Mathf.Clamp (Dot (a, b) / d, -1, 1)) * Mathf.Rad2Deg;
		}
		public static Vector3 ClampMagnitude (Vector3 v, float max) { return v.magnitude > max ? v.normalized * max : v; }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01 (t); return a + (b - a) * t; }
		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistance) {
			Vector3 d = target - current; float m = d.magnitude;
			return m <= maxDistance || m == 0 ? target : current + d / m * maxDistance;
		}
		public static Vector3 SmoothDamp (Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime) {
			float vx = velocity.x, vy = velocity.y, vz = velocity.z;
			var r = new Vector3 (Mathf.SmoothDamp (current.x, target.x, ref vx, smoothTime), Mathf.SmoothDamp (current.y, target.y, ref vy, smoothTime),
				Mathf.SmoothDamp (current.z, target.z, ref vz, smoothTime));
			velocity = new Vector3 (vx, vy, vz);
			return r;
		}
		public static Vector3 Min (Vector3 a, Vector3 b) { return new Vector3 (Math.Min (a.x, b.x), Math.Min (a.y, b.y), Math.Min (a.z, b.z)); }
		public static Vector3 Max (Vector3 a, Vector3 b) { return new Vector3 (Math.Max (a.x, b.x), Math.Max (a.y, b.y), Math.Max (a.z, b.z)); }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float f) { return new Vector3 (a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator * (float f, Vector3 a) { return a * f; }
		public static Vector3 operator / (Vector3 a, float f) { return new Vector3 (a.x / f, a.y / f, a.z / f); }
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals (object o) { return o is Vector3 v && x == v.x && y == v.y && z == v.z; }
		public override int GetHashCode () { return x.GetHashCode () ^ y.GetHashCode () << 2 ^ z.GetHashCode () >> 2; }
		public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion AngleAxis (float degrees, Vector3 axis) {
			axis = axis.normalized;
			float h = degrees * Mathf.Deg2Rad * 0.5f, s = (float)Math.Sin (h);
			return new Quaternion (axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos (h));
		}
		// Unity's order: z, then x, then y
		public static Quaternion Euler (float x, float y, float z) {
			return AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
		}
		public static Quaternion Euler (Vector3 e) { return Euler (e.x, e.y, e.z); }
		public Vector3 eulerAngles {
			get {
				float m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
				float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z), m20 = 2 * (x * z - w * y), m00 = 1 - 2 * (y * y + z * z);
				float ax = (float)Math.Asin (Mathf.Clamp (-m12, -1, 1)), ay, az;
				if (Math.Cos (ax) > 1e-4) { ay = (float)Math.Atan2 (m02, m22); az = (float)Math.Atan2 (m10, m11); }
				else { ay = (float)Math.Atan2 (-m20, m00); az = 0; }
				return new Vector3 (deg (ax), deg (ay), deg (az));
			}
			set { this = Euler (value); }
		}
		static float deg (float rad) { float d = rad * Mathf.Rad2Deg % 360; return d < 0 ? d + 360 : d; }

		public static Quaternion Inverse (Quaternion q) {
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return n == 0 ? identity : new Quaternion (-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}
		public static float Dot (Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }
		public static float Angle (Quaternion a, Quaternion b) {
			float d = Math.Min (Math.Abs (Dot (a, b)), 1f);
			return d > 0.999999f ? 0 : (float)Math.Acos (d) * 2 * Mathf.Rad2Deg;
		}
		public static Quaternion LookRotation (Vector3 forward) { return LookRotation (forward, Vector3.up); }
		public static Quaternion LookRotation (Vector3 forward, Vector3 up) {
			Vector3 f = forward.normalized;
			// A zero forward gives identity silently in this stub; Unity also gives identity but
			// logs a "Look rotation viewing vector is zero" message.
			if (f == Vector3.zero) return identity;
			Vector3 r = Vector3.Cross (up, f).normalized;
			if (r == Vector3.zero) r = Vector3.Cross (Math.Abs (f.y) < 0.9f ? Vector3.up : Vector3.forward, f).normalized;
			Vector3 u = Vector3.Cross (f, r);
			return fromBasis (r, u, f);
		}
		static Quaternion fromBasis (Vector3 r, Vector3 u, Vector3 f) {
			float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0) {
				float s = (float)Math.Sqrt (trace + 1) * 2;
				q = new Quaternion ((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			} else if (m00 > m11 && m00 > m22) {
				float s = (float)Math.Sqrt (1 + m00 - m11 - m22) * 2;
				q = new Quaternion (0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			} else if (m11 > m22) {
				float s = (float)Math.Sqrt (1 + m11 - m00 - m22) * 2;
				q = new Quaternion ((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			} else {
				float s = (float)Math.Sqrt (1 + m22 - m00 - m11) * 2;
				q = new Quaternion ((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return q.normalize ();
		}
		Quaternion normalize () {
			float n = (float)Math.Sqrt (x * x + y * y + z * z + w * w);
			return n == 0 ? identity : new Quaternion (x / n, y / n, z / n, w / n);
		}
		public static Quaternion FromToRotation (Vector3 from, Vector3 to) {
			Vector3 axis = Vector3.Cross (from, to);
			float angle = Vector3.Angle (from, to);
			if (axis.magnitude < 1e-6f) {
				if (angle < 90) return identity;
				axis = Vector3.Cross (from, Math.Abs (from.normalized.x) < 0.9f ? Vector3.right : Vector3.up);
			}
			return AngleAxis (angle, axis);
		}
		public static Quaternion Lerp (Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp01 (t);
			if (Dot (a, b) < 0) b = new Quaternion (-b.x, -b.y, -b.z, -b.w);
			return new Quaternion (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t).normalize ();
		}
		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp01 (t);
			float d = Dot (a, b);
			if (d < 0) { b = new Quaternion (-b.x, -b.y, -b.z, -b.w); d = -d; }
			if (d > 0.9995f) return Lerp (a, b, t);
			double th = Math.Acos (d), s = Math.Sin (th);
			float wa = (float)(Math.Sin ((1 - t) * th) / s), wb = (float)(Math.Sin (t * th) / s);
			return new Quaternion (a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
		}
		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross (u, v);
			return v + q.w * t + Vector3.Cross (u, t);
		}
		public static bool operator == (Quaternion a, Quaternion b) { return Dot (a, b) > 0.999999f; }
		public static bool operator != (Quaternion a, Quaternion b) { return !(a == b); }
		public override bool Equals (object o) { return o is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w; }
		public override int GetHashCode () { return x.GetHashCode () ^ y.GetHashCode () << 2 ^ z.GetHashCode () >> 2 ^ w.GetHashCode () >> 1; }
		public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color (float r, float g, float b) : this (r, g, b, 1) {}
		public static Color black { get { return new Color (0, 0, 0); } }
		public static Color white { get { return new Color (1, 1, 1); } }
		public static Color red { get { return new Color (1, 0, 0); } }
		public static Color green { get { return new Color (0, 1, 0); } }
		public static Color blue { get { return new Color (0, 0, 1); } }
		public static Color cyan { get { return new Color (0, 1, 1); } }
		public static Color magenta { get { return new Color (1, 0, 1); } }
		public static Color yellow { get { return new Color (1, 0.92f, 0.016f); } }
		public static Color gray { get { return new Color (0.5f, 0.5f, 0.5f); } }
		/// <summary>
		/// Channels are compared exactly here; Unity's Color equality compares the colours as a
		/// Vector4 within a small tolerance, so nearly equal colours count as equal there but not
		/// in this stub.
		/// </summary>
		public static bool operator == (Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator != (Color x, Color y) { return !(x == y); }
		public override bool Equals (object o) { return o is Color c && this == c; }
		public override int GetHashCode () { return r.GetHashCode () ^ g.GetHashCode () << 2 ^ b.GetHashCode () >> 2 ^ a.GetHashCode () >> 1; }
		public override string ToString () { return string.Format ("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Bounds {
		public Vector3 center, extents;
		public Bounds (Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Contains (Vector3 p) {
			Vector3 lo = min, hi = max;
			return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
		}
		public bool Intersects (Bounds o) {
			return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
		}
		public void Encapsulate (Vector3 p) {
			Vector3 lo = Vector3.Min (min, p), hi = Vector3.Max (max, p);
			center = (lo + hi) * 0.5f; extents = (hi - lo) * 0.5f;
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint (float distance) { return origin + direction * distance; }
	}

	public struct Plane {
		public Vector3 normal; public float distance;
		public Plane (Vector3 normal, Vector3 point) { this.normal = normal.normalized; distance = -Vector3.Dot (this.normal, point); }
		public bool GetSide (Vector3 p) { return Vector3.Dot (normal, p) + distance > 0; }
		public bool Raycast (Ray ray, out float enter) {
			float d = Vector3.Dot (ray.direction, normal);
			float n = -Vector3.Dot (ray.origin, normal) - distance;
			if (Math.Abs (d) < 1e-6f) { enter = 0; return false; }
			enter = n / d;
			return enter > 0;
		}
	}

	public struct RaycastHit {
		public Vector3 point, normal; public float distance; public Collider collider;
		/// <summary>
		/// Always the collider's own transform in this stub; Unity gives the transform of the
		/// attached rigidbody when the collider has one, which can belong to a parent of the
		/// collider's object.
		/// </summary>
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct LayerMask {
		int mask;
		public int value { get { return mask; } set { mask = value; } }
		public static implicit operator int (LayerMask m) { return m.mask; }
		public static implicit operator LayerMask (int i) { return new LayerMask { mask = i }; }
		/// Layer numbers by name: Unity's built-in ones, and those a scene builder adds.
		public static readonly System.Collections.Generic.Dictionary<string, int> layers = new System.Collections.Generic.Dictionary<string, int> {
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
		public static int NameToLayer (string name) { return layers.TryGetValue (name, out int l) ? l : -1; }
	}

	public static class Random {
		/// <summary>
		/// Seeded with 0, so every run draws the same sequence, while Unity seeds its generator
		/// differently on each start; the host can reseed through seed.
		/// </summary>
		static System.Random random = new System.Random (0);
		internal static void seed (int s) { random = new System.Random (s); }
		/// <summary>
		/// Max is never returned, since NextDouble stays below 1; Unity documents both ends of its
		/// float Range as inclusive.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)random.NextDouble () * (max - min); }
		public static int Range (int min, int max) { return max <= min ? min : random.Next (min, max); }
	}

	public struct GradientColorKey {
		public Color color; public float time;
		public GradientColorKey (Color color, float time) { this.color = color; this.time = time; }
	}
	public struct GradientAlphaKey {
		public float alpha, time;
		public GradientAlphaKey (float alpha, float time) { this.alpha = alpha; this.time = time; }
	}
	// colours and alphas blended linearly between their keys (white, opaque without keys)
	public class Gradient {
		/// <summary>
		/// A new gradient has no keys here and evaluates as opaque white through the fallback in
		/// blend; a new Unity Gradient instead holds two white, opaque keys at times 0 and 1, so
		/// colorKeys and alphaKeys have length 2 there.
		/// </summary>
		public GradientColorKey[] colorKeys { get; set; } = new GradientColorKey[0];
		public GradientAlphaKey[] alphaKeys { get; set; } = new GradientAlphaKey[0];
		public void SetKeys (GradientColorKey[] colors, GradientAlphaKey[] alphas) { colorKeys = colors; alphaKeys = alphas; }
		static float blend<T> (T[] keys, float t, Func<T, float> time, Func<T, float> value, float none) {
			if (keys.Length == 0) return none;
			var sorted = System.Linq.Enumerable.ToArray (System.Linq.Enumerable.OrderBy (keys, time));
			if (t <= time (sorted[0])) return value (sorted[0]);
			for (int i = 1; i < sorted.Length; i++)
				if (t <= time (sorted[i])) {
					float span = time (sorted[i]) - time (sorted[i - 1]);
					return Mathf.Lerp (value (sorted[i - 1]), value (sorted[i]), span <= 0 ? 1 : (t - time (sorted[i - 1])) / span);
				}
			return value (sorted[sorted.Length - 1]);
		}
		public Color Evaluate (float time) {
			return new Color (blend (colorKeys, time, k => k.time, k => k.color.r, 1), blend (colorKeys, time, k => k.time, k => k.color.g, 1),
				blend (colorKeys, time, k => k.time, k => k.color.b, 1), blend (alphaKeys, time, k => k.time, k => k.alpha, 1));
		}
	}
}
