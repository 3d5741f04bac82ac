/*
 * Graph node whose editor gizmo draws a half-unit cube and lines to each non-null connection.
 */
using UnityEngine;

public class PathNode : MonoBehaviour 
{
    public PathNode[] connections;

    void OnDrawGizmos()
    {
        Gizmos.DrawCube(transform.position, Vector3.one * 0.5f);

        foreach (PathNode node in connections)
        {
            if (node != null)
                Gizmos.DrawLine(transform.position, node.transform.position);
        }
    }
}
