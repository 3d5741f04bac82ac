/*
 * Pushes the player by setBackVector over duration seconds, scaled by the global speed factor,
 * either with Berp easing or by jumping straight to the end. The player transform is captured in
 * Start, and started() records the start and end positions. When time runs out, the player is
 * snapped to the end position and the step finishes.
 */
using UnityEngine;
public class SetKnockBack : CtrlFinite
{
    public float duration;
    public enum EaseType
    {
        Berp,
        Constant
    };
    public EaseType easing;

    public Vector3 setBackVector = new Vector3(0.0f, 0.0f, 0.0f);
    private Vector3 startPosition = new Vector3(0.0f, 0.0f, 0.0f);
    private Vector3 targetPosition;
    private Transform target;
    private float time = 0;

    public void Start()
    {
        target = Manager.player.transform;
    }

    public override void started()
    {

        if (target != null)
        {
            startPosition = target.position;
            targetPosition = startPosition + setBackVector;
            time = 0.0f;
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
            // A globalSpeedFactor of 2 halves the real-time duration.
            time += Time.deltaTime * Manager.settings.globalSpeedFactor;
            if (time < duration)
            {
                switch (easing)
                {
                    case EaseType.Berp:
                        // Progress is time / duration; for example, duration 0.5 at time 0.25
                        // gives 0.5.
                        target.position = Mathfx.Berp(startPosition, targetPosition, (1.0f / (float)duration) * (float)time);
                        break;
                    case EaseType.Constant:
                        target.position = targetPosition;
                        break;
                }
            }
            // This check is separate from the branch above, so the tick that crosses duration sets
            // the exact end and finishes. A duration of zero or less finishes on the first tick.
            if (time >= duration)
            {
                target.position = targetPosition;
                finish();
            }
        }
        else
        {
            Manager.logger.error("Finite Controller SetTransform: no target assigned!", this);
            finish();
        }
    }

}
