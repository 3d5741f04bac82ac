/*
 * Points the player camera at newTarget, or at the player when none is set, with the chosen
 * rotation lock, for duration seconds. The previous target and lock are cached at start and
 * restored at the end when reset is on.
 */
using UnityEngine;

public class SwitchPlayerCamTarget : CtrlFinite
{
    public Transform newTarget;
    public float duration;

    public bool reset = true;
    public bool lockRotation;

    private Transform cachedTarget;
    private bool cachedLock;
    private float timeLeft;

    public override void started()
    {
        timeLeft = duration;
        if (newTarget != null) {
            cachedTarget = Manager.ctrlPlayerCam.followTarget;
            cachedLock = Manager.ctrlPlayerCam.lockRotation;
            Manager.ctrlPlayerCam.followTarget = newTarget;
            Manager.ctrlPlayerCam.lockRotation = lockRotation;
        } else {
            cachedTarget = Manager.ctrlPlayerCam.followTarget;
            cachedLock = Manager.ctrlPlayerCam.lockRotation;
            Manager.ctrlPlayerCam.followTarget = Manager.player.transform;
            Manager.ctrlPlayerCam.lockRotation = lockRotation;
        }
    }
	
    public override void ticked()
    {
        if (timeLeft <= 0.0f)
        {
            if (reset)
            {
                Manager.ctrlPlayerCam.followTarget = cachedTarget;
                Manager.ctrlPlayerCam.lockRotation = cachedLock;
            }
            finish();
        }
        else {
            // With a duration of 0, the switch ends on the first tick after starting.
            timeLeft -= Time.deltaTime;
        }
    }
}
