/*
 * Moves, turns and scales target toward the reference transform targetTransform over duration
 * seconds, scaled by the global speed factor, using Berp or an instant jump. When time runs out,
 * each selected property snaps to the reference. Start can make the player either object. If
 * target has a Walker, its look rotation is eased back to identity alongside the rotation. Saving
 * stores the transform, elapsed time and start values, so a loaded step carries on from them.
 */
using UnityEngine;
public class SetTransform : CtrlFinite, ISavableObject
{

    public bool setPlayerTransform = false; //if true use player as target, player should be set by "Start()"; use this for knockbacks etc.

    public bool setPosition;
    public bool setRotation;
    public bool setScale;
    public Transform targetTransform;

    public bool setPlayerTarget = false; //if true use player as target, player should be set by "Start()"; use this for knockbacks etc.

    public float duration;
    public enum EaseType
    {
        Berp,
        Constant
    };
    public EaseType easing;
    public Transform target;

    /// <summary>
    /// These are captured in started(), and each eased tick runs from them rather than from the
    /// current values.
    /// </summary>
    private Vector3 startPosition = Vector3.zero;
    private Quaternion startRotation = Quaternion.identity;
    private Vector3 startScale = Vector3.zero;

    private float time = 0;

    private Walker walker;

    public void Start()
    {
        if (setPlayerTransform)
        {
            target = Manager.player.transform;
        }
        if (setPlayerTarget)
        {
            targetTransform = Manager.player.gameObject.transform;
        }
    }

    public override void started()
    {

        if (target != null)
        {
            startPosition = target.position;
            startRotation = target.rotation;
            startScale = target.localScale;
            time = 0.0f;
            // The Walker is fetched on each start, since target may have changed; it is null when
            // absent.
            walker = target.GetComponent<Walker>();
        }
    }

    public override void stopped()
    {
        time = 0.0f;
    }

    public override void ticked()
    {
        if (target != null)
        {
            // Progress below is time / duration for position, rotation and scale alike; for
            // example, duration 1 at time 0.25 gives 0.25.
            time += Time.deltaTime * Manager.settings.globalSpeedFactor;
            if (time < duration)
            {
                switch (easing)
                {
                    case EaseType.Berp:
                        if (setPosition)
                        {
                            // The reference position is read on every tick, so the path follows
                            // targetTransform if it moves.
                            target.position = Mathfx.Berp(startPosition, targetTransform.position, (1.0f / (float)duration) * (float)time);
                        }
                        if (setRotation)
                        {
                            target.rotation = Mathfx.Berp(startRotation, targetTransform.rotation, (1.0f / (float)duration) * (float)time);
                            if (walker != null)
                            {
                                // This lerps from the look transform's current rotation rather
                                // than a stored start, so the remaining gap shrinks each tick. The
                                // final snap below sets identity exactly.
                                walker.lookRotationTransform.localRotation = Quaternion.Lerp(walker.lookRotationTransform.localRotation, Quaternion.identity, (1.0f / (float)duration) * (float)time);
                            }
                        }
                        if (setScale)
                        {
                            // Scale uses a plain Lerp rather than Berp.
                            target.localScale = Vector3.Lerp(startScale, targetTransform.localScale, (1.0f / (float)duration) * (float)time);
                        }
                        break;
                    case EaseType.Constant:
                        if (setPosition)
                        {
                            target.position = targetTransform.position;
                        }
                        if (setRotation)
                        {
                            target.rotation = targetTransform.rotation;
                        }
                        if (setScale)
                        {
                            target.localScale = targetTransform.localScale;
                        }
                        break;
                }
            }
            // This check is separate from the branch above, so the crossing tick applies the exact
            // reference values and finishes. A duration of zero or less does this on the first
            // tick.
            if (time >= duration)
            {
                if (setPosition)
                {
                    target.position = targetTransform.position;
                }
                if (setRotation)
                {
                    target.rotation = targetTransform.rotation;
                    if (walker != null)
                    {
                        walker.lookRotationTransform.localRotation = Quaternion.identity;
                    }
                }
                if (setScale)
                {
                    target.localScale = targetTransform.localScale;
                }
                finish();
            }
        }
        else
        {
            Manager.logger.error("Finite Controller SetTransform: no target assigned!", this);
            finish();
        }
    }


    public override SaveData getSaveObject()
    {
        SaveData saveData = base.getSaveObject();
        if (target != null)
        {
            saveData.addTransformData(target.gameObject);
            saveData.addData("time", time);
            saveData.addVector3("startposition", startPosition);
            saveData.addQuaternion("startrotation", startRotation);
            saveData.addVector3("startscale", startScale);
        }

        return saveData;
    }

    public override void setLoadedData(SaveData loadedData)
    {
        base.setLoadedData(loadedData);
        // Only target is reassigned here; targetTransform keeps what Start set.
        if (setPlayerTransform)
        {
            target = Manager.player.transform;
        }
        if (target != null)
        {
            // The Walker is fetched here as well, since ticked() uses it and started() is where it
            // is otherwise set.
            walker = target.GetComponent<Walker>();
            loadedData.getTransformData(target.gameObject);
            time = (float)loadedData.getData("time");
            startPosition = loadedData.getVector3("startposition");
            startRotation = loadedData.getQuaternion("startrotation");
            startScale = loadedData.getVector3("startscale");
        }
    }

}
