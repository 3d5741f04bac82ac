/*
 * Flies an object between floor and ceiling along one of two waypoint paths whenever the player
 * comes within distanceToJump. It registers as a ticking player controller. While idle, each tick
 * checks the player's distance, picks wayToCeiling or wayToFloor from isOnFloor and starts a
 * flight unless the floor-side condition blocks it. While moving, the speed ramps up and the fly
 * eases toward each waypoint in turn; at the last waypoint it flips isOnFloor and fires
 * stopMovingChain. Save and load keep the flags, speed, waypoint index and transform.
 */
using UnityEngine;

public class CtrlAnnoyingFly : CtrlBase, ISavableObject
{
    public Condition conditionToStopFly;
    public CtrlFinite startMovingChain, stopMovingChain;

    public GameObject[] wayToCeiling, wayToFloor;

    bool isOnFloor = true;
    bool moving;

    int nextWayPointIndex;

    /// <summary>
    /// Player distance, in world units, that triggers a flight.
    /// </summary>
    float distanceToJump = 2.5f;

    /// <summary>
    /// movementSpeed grows by this much per second up to maxSpeed and serves as a lerp factor, not
    /// units per second; from 0 at 0.7 per second it reaches 1 after about 1.43 s.
    /// </summary>
    float movementSpeedRate = .7f;
    float movementSpeed = .2f;
    float maxSpeed = 1f;

    GameObject[] actualWaypointArray;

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
        Manager.playerControllers.Add(this);
        isTicking = true;
    }

    public override void ticked()
    {
        if (!moving)
        {
            //Check for player
            if (Vector3.Distance(transform.position, Manager.player.transform.position) < distanceToJump)
            {
                //Find out which waypoint array is needed
                if (isOnFloor)
                {
                    actualWaypointArray = wayToCeiling;
                    nextWayPointIndex = 0;
                }
                else
                {
                    actualWaypointArray = wayToFloor;
                    nextWayPointIndex = 0;
                }

                // On the floor the fly leaves only while conditionToStopFly is false; on the
                // ceiling it always flies back. When blocked, the waypoint array is still chosen
                // but moving stays false, so the check repeats next tick.
                if (!conditionToStopFly.checkCondition() || !isOnFloor)
                {
                    // Restarting from zero makes every flight ease in.
                    movementSpeed = 0;
                    moving = true;

                    if (startMovingChain != null)
                    {
                        Manager.hookTriggerController(startMovingChain);
                    }

                }
            }
        }
        else
        {
            movementSpeed += movementSpeedRate * Time.deltaTime;
            if (movementSpeed > maxSpeed)
            {
                movementSpeed = maxSpeed;
            }

            // Each tick closes a fraction of the remaining gap, so the fly slows as it nears the
            // waypoint.
            transform.position = Vector3.Lerp(transform.position, actualWaypointArray[nextWayPointIndex].transform.position, HelperFunctions.smoothMovement(SmoothType.SMOOTHSTEP, 0f, 1f, movementSpeed));
            transform.localRotation = Quaternion.Lerp(transform.localRotation, actualWaypointArray[nextWayPointIndex].transform.localRotation, movementSpeed);

            // Within 0.1 units the waypoint counts as reached, because the lerp alone only
            // approaches it.
            if (Vector3.Distance(transform.position, actualWaypointArray[nextWayPointIndex].transform.position) < .1f)
            {
                //Reached final waypoint -> stop animation and reset
                if (nextWayPointIndex >= actualWaypointArray.Length - 1)
                {
                    moving = false;

                    //Turn floor state
                    if (isOnFloor)
                    {
                        isOnFloor = false;
                    }
                    else
                    {
                        isOnFloor = true;
                    }

                    if (stopMovingChain != null)
                    {
                        Manager.hookTriggerController(stopMovingChain);
                    }
                }
                else
                {
                    nextWayPointIndex++;
                }
            }
        }
    }

    #region Load / Save
    public SaveData getSaveObject()
    {
        SaveData data = new SaveData();

        data.addData("annoyFly_mov", moving);
        data.addData("annoyFly_onFloor", isOnFloor);
        data.addData("annoyFly_speed", movementSpeed);
        data.addData("annoyFly_nwp", nextWayPointIndex);

        //save fly state
        data.addTransformData(gameObject);

        return data;
    }

    public void setLoadedData(SaveData loadedData)
    {
        moving = (bool)loadedData.getData("annoyFly_mov");
        isOnFloor = (bool)loadedData.getData("annoyFly_onFloor");
        movementSpeed = (float)loadedData.getData("annoyFly_speed");
        nextWayPointIndex = (int)loadedData.getData("annoyFly_nwp");

        // isOnFloor flips only on arrival, so a fly saved mid-flight while still flagged on the
        // floor is heading up and resumes on wayToCeiling.
        if (isOnFloor)
        {
            actualWaypointArray = wayToCeiling;
        }
        else
        {
            actualWaypointArray = wayToFloor;
        }

        loadedData.getTransformData(gameObject);
    }
    #endregion
}
