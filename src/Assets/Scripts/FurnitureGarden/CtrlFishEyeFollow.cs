/*
 * Turns an eye toward the player's head bone each tick and then applies eyeOffset as an extra
 * local Euler rotation; it registers as an effect controller that starts idle, and stopping it
 * restores the rotation saved at Start.
 */
using UnityEngine;

public class CtrlFishEyeFollow : CtrlBase
{
    public Vector3 eyeOffset;

    Vector3 head;

    Quaternion defaultEyeRotation;

    public void Start()
    {
        Manager.effectControllers.Add(this);

        //save default eye rotation
        defaultEyeRotation = transform.localRotation;
        
        isTicking = false;
    }

    public override void ticked()
    {
        //Normal rotation
        transform.LookAt(Manager.player.GetComponent<Speaker>().headbone);

        transform.localRotation = transform.localRotation * Quaternion.Euler(eyeOffset);
    }

    public override void stopped()
    {
        base.stopped();
        transform.localRotation = defaultEyeRotation;
    }
}
