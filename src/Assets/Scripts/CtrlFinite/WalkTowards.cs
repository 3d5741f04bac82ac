/*
 * Walks a Walker through the waypoints in order, calling walkToPoint at most updatesPerSecond
 * times a second with the time since the last call. It moves to the next waypoint each time
 * walkToPoint returns true and finishes after the last one. The index returns to 0 at the end, so
 * the path can be run again.
 */
using UnityEngine;

public class WalkTowards : CtrlFinite
{

    public Transform[] waypoints;
    public Walker walker;
    public float updatesPerSecond = 100f;

    private float timeSinceUpdate = 0f;
    private int currentWaypoint = 0;

    public override void ticked()
    {
        if (walker != null)
        {
            timeSinceUpdate += Time.deltaTime;
            // With the default of 100, an update happens once more than 0.01 seconds have built
            // up, so at 60 fps every frame qualifies.
            if (timeSinceUpdate > (1f / updatesPerSecond))
            {
                if (walker.walkToPoint(waypoints[currentWaypoint].position, 0.2f, timeSinceUpdate))
                {
                    if (currentWaypoint + 1 < waypoints.Length)
                    {
                        currentWaypoint++;
                    }
                    else
                    {
                        currentWaypoint = 0;
                        finish();
                    }
                }
                timeSinceUpdate = 0f;
            }
        }
        else
        {
            Manager.logger.error("walker is null", this);
            finish();
        }
    }

    void OnDrawGizmosSelected()
    {
        if (waypoints.Length > 0)
        {
            for (int i = 0; i < waypoints.Length; i++)
            {
                if (i > 0)
                {
                    Gizmos.DrawLine(waypoints[i - 1].position, waypoints[i].position);
                }
                Gizmos.DrawCube(waypoints[i].position, Vector3.one * 0.1f);
            }
        }
    }
}
