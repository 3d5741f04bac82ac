// Stand-in for the Unify wiki's Mathfx easing helpers (own formulas, not the wiki's): Berp overshoots and settles,
// Coserp eases in along a cosine; both arrive exactly at the end value when t >= 1.
using System;
using UnityEngine;

public static class Mathfx {
	static float bounce (float t) {
		t = Mathf.Clamp01 (t);
		return t >= 1 ? 1 : 1 - (float)(Math.Cos (t * Math.PI * 2.5) * Math.Pow (1 - t, 2));
	}
	public static float Berp (float start, float end, float t) { return t >= 1 ? end : start + (end - start) * bounce (t); }
	public static Vector3 Berp (Vector3 start, Vector3 end, float t) { return t >= 1 ? end : start + (end - start) * bounce (t); }
	public static Quaternion Berp (Quaternion start, Quaternion end, float t) {
		if (t >= 1) return end;
		float e = bounce (t);
		if (Quaternion.Dot (start, end) < 0) end = new Quaternion (-end.x, -end.y, -end.z, -end.w);
		var q = new Quaternion (start.x + (end.x - start.x) * e, start.y + (end.y - start.y) * e, start.z + (end.z - start.z) * e, start.w + (end.w - start.w) * e);
		float n = (float)Math.Sqrt (Quaternion.Dot (q, q));
		return new Quaternion (q.x / n, q.y / n, q.z / n, q.w / n);
	}
	/// Sets target between the two transforms: position, rotation and scale.
	public static void Berp (Transform from, Transform to, float t, Transform target) {
		target.position = Berp (from.position, to.position, t);
		target.rotation = Berp (from.rotation, to.rotation, t);
		target.localScale = Berp (from.localScale, to.localScale, t);
	}
	public static float Coserp (float start, float end, float t) {
		return t >= 1 ? end : Mathf.Lerp (start, end, 1 - (float)Math.Cos (Mathf.Clamp01 (t) * Math.PI / 2));
	}
}
