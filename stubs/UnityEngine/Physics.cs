// Stand-in for the Unity engine (not Unity's code): box colliders, rigid bodies and the physics queries.
// Every collider is the world box around its bounds; triggers and collisions come from boxes that begin or stop overlapping.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Collider : Component {
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		internal virtual Bounds localBounds { get { return new Bounds (Vector3.zero, Vector3.one); } }
		public Bounds bounds {
			get {
				Bounds local = localBounds;
				var b = new Bounds (transform.TransformPoint (local.center), Vector3.zero);
				for (int i = 0; i < 8; i++) {
					Vector3 corner = local.center + Vector3.Scale (local.extents,
						new Vector3 ((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
					b.Encapsulate (transform.TransformPoint (corner));
				}
				return b;
			}
		}
		public Rigidbody attachedRigidbody {
			get { for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody> (); if (r != null) return r; } return null; }
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Bounds localBounds { get { return new Bounds (center, size); } }
	}

	public class Rigidbody : Component {
		public Vector3 velocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1;
		/// <summary>
		/// The position is ignored and no spin results, and the change lands on velocity at once,
		/// scaled by Time.deltaTime; Unity's AddForceAtPosition also applies torque about the
		/// centre of mass and applies the force during its physics step.
		/// </summary>
		public void AddForceAtPosition (Vector3 force, Vector3 position) { velocity += force / mass * Time.deltaTime; }
		/// <summary>
		/// Empty body: bodies in this stub never sleep, so there is nothing to wake, whereas
		/// Unity's WakeUp wakes a sleeping rigidbody.
		/// </summary>
		public void WakeUp () {}
	}

	public class Collision {
		public Collider collider { get; internal set; }
		/// <summary>
		/// Both this and transform come from the collider here; Unity's Collision gives the hit
		/// rigidbody's object and transform when there is one.
		/// </summary>
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public static class Physics {
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity { get; set; } = new Vector3 (0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		internal static void reset () { touching.Clear (); gravity = new Vector3 (0, -9.81f, 0); }

		static IEnumerable<Collider> colliders (int mask) {
			return Engine.components<Collider> ().Where (c => c.enabled && ((1 << c.gameObject.layer) & mask) != 0);
		}

		// moves free bodies, then reports the boxes that begin or stop overlapping
		internal static void step () {
			foreach (var body in Engine.components<Rigidbody> ().ToList ()) {
				if (body.isKinematic) continue;
				if (body.useGravity) body.velocity += gravity * Time.deltaTime;
				body.transform.position += body.velocity * Time.deltaTime;
			}
			var all = colliders (~0).ToList ();
			var now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb || !a.bounds.Intersects (b.bounds)) continue;
					now.Add ((a, b));
					if (touching.Contains ((a, b))) continue;
					if (a.isTrigger || b.isTrigger) {
						Engine.broadcast (a.gameObject, "OnTriggerEnter", b);
						Engine.broadcast (b.gameObject, "OnTriggerEnter", a);
					} else {
						Engine.broadcast (a.gameObject, "OnCollisionEnter", new Collision { collider = b });
						Engine.broadcast (b.gameObject, "OnCollisionEnter", new Collision { collider = a });
						if (ra != null && !ra.isKinematic) ra.velocity = Vector3.zero;
						if (rb != null && !rb.isKinematic) rb.velocity = Vector3.zero;
					}
				}
			foreach (var (a, b) in touching)
				if (!now.Contains ((a, b)) && (a.isTrigger || b.isTrigger)) {
					if (a) Engine.broadcast (a.gameObject, "OnTriggerExit", b);
					if (b) Engine.broadcast (b.gameObject, "OnTriggerExit", a);
				}
			touching = now;
		}

		// slab test; distance along the ray to where it enters the box, or -1
		static float enter (Ray ray, Bounds b, out Vector3 normal) {
			float tmin = 0, tmax = float.PositiveInfinity; normal = Vector3.zero;
			for (int axis = 0; axis < 3; axis++) {
				float o = ray.origin[axis], d = ray.direction[axis], lo = b.min[axis], hi = b.max[axis];
				if (Math.Abs (d) < 1e-9f) { if (o < lo || o > hi) return -1; continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				float sign = -1;
				if (t1 > t2) { var t = t1; t1 = t2; t2 = t; sign = 1; }
				if (t1 > tmin) { tmin = t1; normal = Vector3.zero; normal[axis] = sign; }
				tmax = Math.Min (tmax, t2);
				if (tmin > tmax) return -1;
			}
			return tmin;
		}

		// a ray, or a sphere swept along it; colliders it starts inside (or overlapping) are skipped
		static List<RaycastHit> cast (Ray ray, float radius, float distance, int mask) {
			var hits = new List<RaycastHit> ();
			if (ray.direction == Vector3.zero) return hits;
			foreach (var c in colliders (mask)) {
				Bounds b = c.bounds;
				if (radius == 0 ? b.Contains (ray.origin) : distanceTo (b, ray.origin) < radius - 1e-4f) continue;
				Bounds grown = b; grown.extents += Vector3.one * radius;
				float t = enter (ray, grown, out Vector3 normal);
				if (t < 0 || t > distance) continue;
				Vector3 centre = ray.GetPoint (t), point = centre;
				if (radius > 0) {
					point = closest (b, centre);
					if ((centre - point).magnitude > 1e-5f) normal = (centre - point).normalized;
				}
				hits.Add (new RaycastHit { collider = c, distance = t, normal = normal, point = point });
			}
			return hits.OrderBy (h => h.distance).ToList ();
		}

		public static bool Raycast (Ray ray, out RaycastHit hit) { return Raycast (ray, out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast (Ray ray, out RaycastHit hit, float distance) { return Raycast (ray, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast (Ray ray, out RaycastHit hit, float distance, int mask) {
			var hits = cast (ray, 0, distance, mask);
			hit = hits.FirstOrDefault ();
			return hits.Count > 0;
		}
		public static bool Raycast (Vector3 origin, Vector3 direction, float distance, int mask) {
			return Raycast (new Ray (origin, direction), out _, distance, mask);
		}
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) {
			return Raycast (new Ray (origin, direction), out hit, distance, DefaultRaycastLayers);
		}
		public static RaycastHit[] RaycastAll (Ray ray, float distance) { return cast (ray, 0, distance, DefaultRaycastLayers).ToArray (); }

		public static bool SphereCast (Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float distance) {
			return SphereCast (origin, radius, direction, out hit, distance, DefaultRaycastLayers);
		}
		public static bool SphereCast (Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float distance, int mask) {
			var hits = cast (new Ray (origin, direction), radius, distance, mask);
			hit = hits.FirstOrDefault ();
			return hits.Count > 0;
		}
		public static RaycastHit[] SphereCastAll (Vector3 origin, float radius, Vector3 direction, float distance, int mask) {
			return cast (new Ray (origin, direction), radius, distance, mask).ToArray ();
		}

		static Vector3 closest (Bounds b, Vector3 p) {
			Vector3 lo = b.min, hi = b.max;
			return new Vector3 (Mathf.Clamp (p.x, lo.x, hi.x), Mathf.Clamp (p.y, lo.y, hi.y), Mathf.Clamp (p.z, lo.z, hi.z));
		}
		static float distanceTo (Bounds b, Vector3 p) { return Vector3.Distance (p, closest (b, p)); }
		public static Collider[] OverlapSphere (Vector3 position, float radius) { return OverlapSphere (position, radius, ~0); }
		public static Collider[] OverlapSphere (Vector3 position, float radius, int mask) {
			return colliders (mask).Where (c => distanceTo (c.bounds, position) < radius).ToArray ();
		}
		public static bool CheckSphere (Vector3 position, float radius, int mask) { return OverlapSphere (position, radius, mask).Length > 0; }
		public static bool CheckCapsule (Vector3 start, Vector3 end, float radius, int mask) {
			// Samples nine spheres along the segment, so a thin collider lying between two samples
			// can be missed when the segment is long against the radius; Unity tests the exact
			// capsule.
			for (int i = 0; i <= 8; i++) if (CheckSphere (Vector3.Lerp (start, end, i / 8f), radius, mask)) return true;
			return false;
		}
	}
}
