/*
 * One step in a chain of waypoints. processWaypoint is polled repeatedly and returns true only
 * when the step is done. First actionSequence runs until it stops ticking, then processCondition
 * must hold, then actionSequenceAfterCondition runs, and finally processingDelay must pass.
 * nextWaypoint links to the following step, and accessors expose the started flags and the delay
 * timer.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour
{
    public Bubble bubble, bubbleWithGamepad;

    public float processingDelay = 0;
    /// <summary>
    /// This timer is never reset here, so a step finishes its delay only once unless setDelayTimer
    /// is called.
    /// </summary>
    float delayTimer = 0;
    public Speaker overwriteSpeaker;
    public bool overwriteSpeakerWithPlayer = false;

    public Condition processCondition;
    public CtrlFinite actionSequence;
    public CtrlFinite actionSequenceAfterCondition;

    public Waypoint nextWaypoint;

    int ID;

    bool processed = false;
    bool finiteActionStarted = false;
    bool finiteActionAfterConditionStarted = false;

    void Start()
    {
        gameObject.tag = "Waypoint";
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawCube(transform.position, Vector3.one * 0.1f);
    }

    void OnDrawGizmosSelected()
    {
        if (nextWaypoint != null)
            Gizmos.DrawLine(transform.position, nextWaypoint.transform.position);
    }

    public virtual bool processWaypoint()
    {
        // Starts optimistic; each stage that is not finished turns it false.
        processed = true;

        //update action chain
        if (actionSequence != null)
        {
            if (!finiteActionStarted)
            {
                // The flag starts the chain only once, so a chain that has stopped is not
                // restarted.
                actionSequence.isTicking = true;
                finiteActionStarted = true;
            }

            // The waypoint drives the chain's ticks itself while it runs.
            if (actionSequence.isTicking)
            {
                actionSequence.tick();
                processed = false;
            }
        }

        //check process condition
        if (processCondition != null && (!processCondition.checkCondition() ))
        {
            // The condition is checked on every call, even after the chains have finished.
            processed = false;
        }

        //update data after condition action chain started
        if (processed && actionSequenceAfterCondition != null)
        {
            // This chain starts only once the earlier stages are done.
            if (!finiteActionAfterConditionStarted)
            {
                actionSequenceAfterCondition.isTicking = true;
                finiteActionAfterConditionStarted = true;
            }

            if (actionSequenceAfterCondition.isTicking)
            {
                actionSequenceAfterCondition.tick();
                processed = false;
            }
        }

        // The delay counts only while every other stage is done, and zero disables it. Example:
        // with a delay of 0.5 and 0.2 s frames, the timer reads 0.2, 0.4 and 0.6, so the fourth
        // call returns true.
        if(processed && processingDelay != 0 && delayTimer <= processingDelay)
        {
            delayTimer += Time.deltaTime;
            processed = false;
        }

        return processed;
    }

    public Waypoint getNextWaypoint()
    {
        return nextWaypoint;
    }

    public void setID(int inID)
    {
        this.ID = inID;
    }

    public int getID()
    {
        return this.ID;
    }

    public bool getFiniteActionStarted()
    {
        return finiteActionStarted;
    }

    public void setFiniteActionStarted(bool inStarted)
    {
        this.finiteActionStarted = inStarted;
    }

    public bool getFiniteActionAfterConditionStarted()
    {
        return finiteActionAfterConditionStarted;
    }

    public void setFiniteActionAfterConditionStarted(bool inStarted)
    {
        this.finiteActionAfterConditionStarted = inStarted;
    }
    public float getDelayTimer()
    {
        return delayTimer;
    }
    public void setDelayTimer(float inTime)
    {
        delayTimer = inTime;
    }
}
