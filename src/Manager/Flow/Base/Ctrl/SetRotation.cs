/*
 * Turns a transform's local rotation from its value at start to the Euler angles targetRotation
 * over duration seconds, scaled by the global speed factor. The easing is Berp, smoothstep or an
 * instant jump, and the exact target is set when time runs out. The transform is saved and
 * restored, but the elapsed time and start rotation are not.
 */
using UnityEngine;
public class SetRotation : CtrlFinite, ISavableObject
{

    public float duration;
    public enum EaseType
    {
        Berp,
        Smooth,
        Constant
    };
    public EaseType easing;
    public Vector3 targetRotation = Vector3.zero;
    public Transform target;

    private Quaternion startRotation = Quaternion.identity;

    private float time = 0;

    public override void started()
    {
        if (target != null)
            startRotation = target.localRotation;
        time = 0.0f;
    }

    public override void ticked()
    {
        if (target != null)
        {
            // Progress below is time / duration; for example, duration 2 at time 0.5 gives 0.25.
            time += Time.deltaTime * Manager.settings.globalSpeedFactor;
            if (time < duration)
            {
                switch (easing)
                {
                    case EaseType.Berp:
                        target.localRotation = Mathfx.Berp(startRotation, Quaternion.Euler(targetRotation), (1.0f / (float)duration) * (float)time);
                        break;
                    case EaseType.Constant:
                        target.localRotation = Quaternion.Euler(targetRotation);
                        break;
                    case EaseType.Smooth:
                        // Progress passes through HelperFunctions.smoothMovement with SMOOTHSTEP
                        // over 0 to 1 before the Lerp.
                        target.localRotation = Quaternion.Lerp(startRotation, Quaternion.Euler(targetRotation), HelperFunctions.smoothMovement(SmoothType.SMOOTHSTEP, 0.0f, 1.0f, (1.0f / (float)duration) * (float)time));
                        break;
                }
            }
            // This check is separate from the branch above, so the crossing tick snaps to the
            // exact target and finishes. A duration of zero or less finishes on the first tick.
            if (time >= duration)
            {
                target.localRotation = Quaternion.Euler(targetRotation);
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
        }

        return saveData;
    }

    public override void setLoadedData(SaveData loadedData)
    {
        base.setLoadedData(loadedData);
        if (target != null)
        {
            loadedData.getTransformData(target.gameObject);
        }
    }

}
