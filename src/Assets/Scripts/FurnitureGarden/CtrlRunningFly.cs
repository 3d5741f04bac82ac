/*
 * Runs a fly around a loop of waypoints, steering around the player and sometimes jumping into a
 * net. Each waypoint pair has a normal and an alternate position. Every tick the fly moves toward
 * nextWaypoint at a fixed speed. On arrival, the reached waypoint's GameObject name decides
 * whether to switch to the jump path, fire jumpChain or flyHitFloor, or try catchFly. A sphere
 * cast along the next leg sets alterRoute when it hits the Player tag, which selects alterWP
 * instead of normalWP. When the index runs past the active array, the fly returns to the circle.
 * Save and load keep the index, the flags, the net state and the transform.
 */
using UnityEngine;
using System;

[Serializable]
public class RunningFlyWaypoint
{
    /// <summary>
    /// Position used by default; alterWP replaces it while alterRoute is set and the fly is not
    /// jumping.
    /// </summary>
    public GameObject normalWP;
    public GameObject alterWP;
}

public class CtrlRunningFly : CtrlBase, ISavableObject
{
    public CtrlFinite jumpChain, flyHitFloor, flyInNetChain,hitJimChain;

    public GameObject flyNetFixed, flyInNet;

    public RunningFlyWaypoint[] circleWaypoints;
    public RunningFlyWaypoint[] jumpWaypoints;

    bool alterRoute;
    bool moving;
    bool jump;

    int nextWayPointIndex;
    /// <summary>
    /// After a jump the circle resumes at index missingWaypointsWhenJump - 1, here 4, not at 0.
    /// </summary>
    int missingWaypointsWhenJump = 5;

    /// <summary>
    /// Units per second for MoveTowards, so the fly never overshoots a waypoint.
    /// </summary>
    float movementSpeed = 5f;
    /// <summary>
    /// Used as rotationSpeed * deltaTime in Slerp, which clamps at 1, so frames longer than about
    /// 1/18 s turn the fly fully at once.
    /// </summary>
    float rotationSpeed = 18f;

    /// <summary>
    /// Lifts the sphere cast origin 0.2 units above each waypoint.
    /// </summary>
    Vector3 rayCastOffset = new Vector3(0,0.2f,0);

    RunningFlyWaypoint[] actualWaypointCircle;

    GameObject nextWaypoint;

    Vector3 castDirection;
    float castDistance;

    #region Savedata
    [HideInInspector]
    [SerializeField]
    string _guidintern = string.Empty;

    public string guid
    {
        get
        {
            return _guidintern;
        }
        set
        {
            _guidintern = value;
        }
    }
    #endregion

    public void Start()
    {
        actualWaypointCircle = circleWaypoints;

        // Start needs at least one circle waypoint, since the index is still 0 here.
        nextWaypoint = actualWaypointCircle[nextWayPointIndex].normalWP;

        Manager.playerControllers.Add(this);
        isTicking = true;

        moving = true;
    }

    public override void ticked()
    {
        if (moving)
        {
            transform.position = Vector3.MoveTowards(transform.position, nextWaypoint.transform.position, movementSpeed * Time.deltaTime);
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(nextWaypoint.transform.position - transform.position), rotationSpeed * Time.deltaTime);

            //Reached waypoint
            if (Vector3.Distance(transform.position, nextWaypoint.transform.position) < .5f)
            {
                // Waypoint names act as markers, so renaming one of these objects changes how the
                // route behaves.
                if (nextWaypoint.name.Equals("Waypoint0StartJump"))
                {
                    //Change and lock waypoint arry
                    actualWaypointCircle = jumpWaypoints;
                    // The index is not advanced, so the next target is the first jump waypoint.
                    nextWayPointIndex = 0;

                    jump = true;
                }
                else if (nextWaypoint.name.Equals("WaypointJump1JumpNow"))
                {
                    if (jumpChain != null)
                    {
                        Manager.hookTriggerController(jumpChain);
                    }

                    nextWayPointIndex++;
                }
                else if (nextWaypoint.name.Equals("WaypointJump4Net"))
                {
                    //FLY IS CATCHED
                    catchFly();
                }
                else if (nextWaypoint.name.Equals("WaypointJump6HitFloor"))
                {
                    if (flyHitFloor != null)
                    {
                        Manager.hookTriggerController(flyHitFloor);
                    }
                    nextWayPointIndex++;
                }
                else
                {
                    nextWayPointIndex++;
                }


                //Next waypoint -> reset
                if (nextWayPointIndex > actualWaypointCircle.Length - 1)
                {
                    // Example: on a circle of 8 the index goes from 7 to 8 and wraps to 0; after
                    // the jump path it wraps to circle index 4 instead.
                    if (jump)
                    {
                        nextWayPointIndex = missingWaypointsWhenJump - 1;
                        jump = false;
                    }
                    else
                    {
                        nextWayPointIndex = 0;
                    }

                    actualWaypointCircle = circleWaypoints;

                    alterRoute = false;
                }

                // Clearing the flag on every arrival lets the route check below run again for the
                // new leg.
                alterRoute = false;
            }

            //Compute next waypoints
            if (!alterRoute)
            {
                //Compute direction to next waypoint
                castDirection = actualWaypointCircle[nextWayPointIndex].normalWP.transform.position - nextWaypoint.transform.position;
                // This runs only while alterRoute is false, so a detected block holds until the
                // next arrival. On the tick of arrival, nextWaypoint is still the reached point
                // while the index already names the next entry, so the cast probes the first 0.5
                // units of the upcoming leg.
                castDirection.Normalize();
                castDistance = 0.5f;

                //Check for player
                RaycastHit hit;
                // Even without hitJimChain, a hit still sets alterRoute.
                if (Physics.SphereCast(nextWaypoint.transform.position + rayCastOffset, 0.1f, castDirection, out hit, castDistance))
                {
                    if (hit.transform.tag == "Player")
                    {
                        alterRoute = true;
                        //trigger player hit action
                        if (hitJimChain != null)
                        {
                            
                            // Before the chain fires, the fly is pushed 0.2 units back, away from
                            // its current target.
                            Vector3 dir = nextWaypoint.transform.position - transform.position;
                            dir.Normalize();
                            transform.position = transform.position + dir * -.2f;
                            Manager.hookTriggerController(hitJimChain);
                        }
                    }
                }
                //Check in special case for waypoint between circle end and start
                if (nextWaypoint.name.Equals("Waypoint0"))
                {
                    // Waypoint0 links the circle's end to its start, so here the whole following
                    // leg, from this index to the next one, is probed at its full length; an entry
                    // at index + 1 must exist.
                    castDirection = actualWaypointCircle[nextWayPointIndex + 1].normalWP.transform.position - actualWaypointCircle[nextWayPointIndex].normalWP.transform.position;
                    castDirection.Normalize();
                    castDistance = Vector3.Distance(actualWaypointCircle[nextWayPointIndex].normalWP.transform.position, actualWaypointCircle[nextWayPointIndex + 1].normalWP.transform.position);

                    if (Physics.SphereCast(actualWaypointCircle[nextWayPointIndex].normalWP.transform.position + rayCastOffset, 0.1f, castDirection, out hit, castDistance))
                    {
                        if (hit.transform.tag == "Player")
                        {
                            alterRoute = true;
                        }
                    }
                }
            }

            //Compute actually used waypoint
            if (alterRoute && !jump)
            {
                // While jumping, the alternate points are never used.
                nextWaypoint = actualWaypointCircle[nextWayPointIndex].alterWP;
            }
            else
            {
                nextWaypoint = actualWaypointCircle[nextWayPointIndex].normalWP;
            }
        }
    }

    void catchFly()
    {
        // The catch only succeeds while the fixed net is shown; otherwise the fly passes the net
        // waypoint and goes on.
        if (flyNetFixed.activeInHierarchy)
        {
            //NET IS NOT CATCHED PER ACTIONCHAIN
            flyNetFixed.SetActive(false);
            flyInNet.SetActive(true);

            if (flyInNetChain != null)
            {
                Manager.hookTriggerController(flyInNetChain);
            }

            // Ticking stops and the whole object is deactivated, so a caught fly takes no further
            // part.
            isTicking = false;
            this.gameObject.SetActive(false);
        }
        else
        {
            nextWayPointIndex++;
        }

    }

    #region Load / Save
    public SaveData getSaveObject()
    {
        SaveData data = new SaveData();

        data.addData("runFly_mov", moving);
        data.addData("runFly_jump", jump);
        data.addData("runFly_altR", alterRoute);
        data.addData("runFly_nwp", nextWayPointIndex);

        //is the fly already caught
        data.addData("runFly_cnactive", flyInNet.activeSelf);

        //save circle fly state
        data.addTransformData(gameObject);

        return data;
    }

    public void setLoadedData(SaveData loadedData)
    {
        nextWayPointIndex = (int)loadedData.getData("runFly_nwp");
        moving = (bool)loadedData.getData("runFly_mov");
        jump = (bool)loadedData.getData("runFly_jump");
        alterRoute = (bool)loadedData.getData("runFly_altR");

        //Net was already caught
        flyInNet.SetActive((bool)loadedData.getData("runFly_cnactive"));

        //Exported because circlewaypoints needs to be set in mini wp
        if (jump)
        {
            // Only the jump path needs choosing here; otherwise the array already held stays in
            // use.
            actualWaypointCircle = jumpWaypoints;
        }

        if (alterRoute && !jump)
        {
            nextWaypoint = actualWaypointCircle[nextWayPointIndex].alterWP;
        }
        else
        {
            nextWaypoint = actualWaypointCircle[nextWayPointIndex].normalWP;
        }

        loadedData.getTransformData(gameObject);
    }
    #endregion
}
