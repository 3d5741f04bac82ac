/*
 * Breadth-first search over PathNode connections. calculatePath records, for each node reached,
 * the node it was first reached from, and getNext walks those links back from the target to find
 * the step after a given node. A path is valid only when start and target are distinct, non-null
 * and in nodes, and the target is reachable.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RecursivePathFinder
{
    bool validPath;

    PathNode targetNode;

    /// <summary>
    /// Maps each node to its predecessor; null marks the start or a node never reached.
    /// </summary>
    Dictionary<PathNode, PathNode> path = new Dictionary<PathNode, PathNode>();

    Dictionary<PathNode, bool> closed = new Dictionary<PathNode, bool>();

    List<PathNode> openList = new List<PathNode>();

    #region FinderControll
    public PathNode getClosest()
    {
        return null;
    }

    public PathNode getNext(PathNode current)
    {
        if (validPath && path.ContainsKey(current))
        {
            if (current != targetNode)
            {
                return fetchNext(current, targetNode); ;
            }

            return current;
        }

        Manager.logger.error("Next PathNode requested, but there is no valid path", this);
        return current;
    }

    /// <summary>
    /// Recursion depth equals the path length. Example: for S, A, B, T, fetchNext(A, T) sees
    /// path[T] = B, recurses to B, finds path[B] = A and returns B.
    /// </summary>
    PathNode fetchNext(PathNode current, PathNode target)
    {
        if (path[target] == current) //reached node before target
        {
            return target;
        }

        // A current node not on the path walks back to the start and returns itself.
        if (path[target] == null) //reached the start: current is not on the path
        {
            return current;
        }

        return fetchNext(current, path[target]);
    }
    #endregion

    public void calculatePath(PathNode start, PathNode target, PathNode[] nodes)
    {

        if (start != null && target != null && nodes.Contains(start) && nodes.Contains(target) && start != target)
        {
            //initialize dictionairies
            path = new Dictionary<PathNode, PathNode>();
            closed = new Dictionary<PathNode, bool>();

            //initilaize list
            openList = new List<PathNode>();

            //Update target
            targetNode = target;

            //fron nodearray
            for (int i = 0; i < nodes.Length; i++)
            {
                // Nodes must be distinct, since Add throws on duplicates, and every connection
                // must be in nodes, or the closed lookup below throws.
                path.Add(nodes[i], null);
                closed.Add(nodes[i], false);
            }

            //go
            validPath = updateLists(start);
        }
        else
        {
            validPath = false;
        }
    }

    bool updateLists(PathNode current)
    {
        //initiliaze opinlist with first pathnode
        openList.Add(current);

        // openList acts as a FIFO queue, and the search stops as soon as the target reaches its
        // front.
        while (openList.Count > 0 && openList[0] != targetNode)
        {
            //Close current first node in list
            closed[openList[0]] = true;

            //Go over all connections and add unvisited to List
            for (int i = 0; i < openList[0].connections.Length; i++)
            {
                // Each node is queued once, and its predecessor is fixed at first discovery,
                // giving a path with the fewest hops.
                if (!closed[openList[0].connections[i]] && !openList.Contains(openList[0].connections[i]))
                {
                    openList.Add(openList[0].connections[i]);
                    path[openList[0].connections[i]] = openList[0];
                }
            }

            //remove path   
            openList.RemoveAt(0);
        }

        //if openList ends without finding target than path is invalid
        if (openList.Count > 0 && openList[0] == targetNode)
        {
            return true;
        }
        else
        {
            Manager.logger.warn("No valid Target found", this);
            return false;
        }
    }
}
