/*
 * Holds pan shot timing and smoothing values for one waypoint and draws it in the editor.
 */
using UnityEngine;

public class PanShotWaypoint : MonoBehaviour {
	public float distance;
	public float pauseTime;
	public float approachSpeed=1f;
	public SmoothType approachSmooth=SmoothType.LINEAR;
	
	void OnDrawGizmos() {
		Gizmos.color=Color.blue;
		Gizmos.DrawCube(transform.position,Vector3.one*0.1f);
		// The line reaches distance units behind the waypoint.
		Gizmos.DrawLine(transform.position,transform.position+-transform.forward*distance);
	}
}
