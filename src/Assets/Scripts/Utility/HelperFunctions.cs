/*
 * Static helpers: eased interpolation, copying a transform, reading lines from a file, formatting
 * a time, setting a layer through a whole hierarchy, projecting onto a plane, turning a vector by
 * a bounded angle, and casting a ring of spheres.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public enum SmoothType { LINEAR, SMOOTHSTEP, SQUARED, BERP }

public static class HelperFunctions {

	// eased value between from and to at t (0..1)
	public static float smoothMovement (SmoothType type, float from, float to, float t) {
		// A t outside 0..1 is clamped first, so t = 1.5 gives exactly to.
		t = Mathf.Clamp01 (t);
		switch (type) {
			case SmoothType.SMOOTHSTEP:
				// Smoothstep eases both ends: t = 0.25 becomes 0.0625 * 2.5 = 0.15625, while t =
				// 0.5 stays 0.5.
				t = t * t * (3f - 2f * t);
				break;
			case SmoothType.SQUARED:
				t = t * t;
				break;
			case SmoothType.BERP:
				// BERP is handed to Mathfx.Berp; LINEAR falls through to the plain interpolation
				// below.
				return Mathfx.Berp (from, to, t);
		}
		return from + (to - from) * t;
	}

	public static void matchTransform (Transform target, Transform source) {
		target.position = source.position;
		target.rotation = source.rotation;
		target.localScale = source.localScale;
	}

	public static List<string> readFile (string path) {
		return new List<string> (File.ReadAllLines (path));
	}

	public static string getTimeFormat (DateTime time) {
		// Day.month.year, then hours and minutes on the 24-hour clock.
		return time.ToString ("dd.MM.yyyy HH:mm");
	}

	public static void setLayerRecursively (GameObject obj, int layer) {
		obj.layer = layer;
		foreach (Transform child in obj.transform) {
			setLayerRecursively (child.gameObject, layer);
		}
	}

	public static Vector3 ProjectOntoPlane (Vector3 vector, Vector3 planeNormal) {
		Vector3 normal = planeNormal.normalized;
		// The normal is normalized first, so its length does not matter; a zero normal normalizes
		// to zero and leaves the vector unchanged.
		return vector - normal * Vector3.Dot (vector, normal);
	}

	// turns from towards to by at most maxDegrees, keeping the length of from
	public static Vector3 ConstantSlerp (Vector3 from, Vector3 to, float maxDegrees) {
		float angle = Vector3.Angle (from, to);
		// For example, from (2,0,0) towards (0,1,0) with 30 degrees: the 90-degree angle is too
		// large, so the vector is rotated 30 degrees about +z to about (1.732, 1, 0), still of
		// length 2.
		if (angle <= maxDegrees || angle == 0f) {
			return to.normalized * from.magnitude;
		}
		Vector3 axis = Vector3.Cross (from, to);
		// Opposite vectors have a near-zero cross product, so a perpendicular axis is built from
		// up, or from right when from points almost straight up or down.
		if (axis.magnitude < 0.0001f) {
			axis = Vector3.Cross (from, Mathf.Abs (from.normalized.y) < 0.9f ? Vector3.up : Vector3.right);
		}
		return Quaternion.AngleAxis (maxDegrees, axis) * from;
	}

	// sphere casts from 'to' along (from - to) turned around axis in 'rays' steps; the first hit the walk heads into wins
	public static bool SphereRingcast (float radius, float skinWidth, Vector3 from, Vector3 to, int rays, out RaycastHit hit, Vector3 axis, LayerMask layers) {
		Vector3 offset = from - to;
		// Each cast reaches the distance between the points plus skinWidth.
		float length = offset.magnitude + skinWidth;
		for (int i = 0; i < rays; i++) {
			// With 4 rays the directions are offset turned by 0, 90, 180 and 270 degrees; the
			// first is offset itself. No rays means no casts and a false result.
			Vector3 direction = Quaternion.AngleAxis (360f * i / rays, axis) * offset;
			if (Physics.SphereCast (to, radius, direction, out hit, length, layers) && Vector3.Dot (hit.normal, offset) <= 0f) {
				return true;
			}
		}
		// The out parameter must be assigned on the miss path too, so it gets an empty hit.
		hit = new RaycastHit ();
		return false;
	}
}
