// Stand-in for the Curve path component (third-party, not its code): a polyline through its child transforms, or through
// its own points, in order; GetPosition(t) gives the world point at fraction t of its length.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Curve : MonoBehaviour {
	public List<Vector3> points = new List<Vector3> ();

	public Vector3 GetPosition (float t) {
		var world = transform.childCount > 0
			? transform.Cast<Transform> ().Select (c => c.position).ToList ()
			: points.Select (p => transform.TransformPoint (p)).ToList ();
		if (world.Count == 0) return transform.position;
		float total = 0;
		for (int i = 1; i < world.Count; i++) total += Vector3.Distance (world[i - 1], world[i]);
		float left = Mathf.Clamp01 (t) * total;
		for (int i = 1; i < world.Count; i++) {
			float d = Vector3.Distance (world[i - 1], world[i]);
			if (left <= d && d > 0) return Vector3.Lerp (world[i - 1], world[i], left / d);
			left -= d;
		}
		return world[world.Count - 1];
	}
}
