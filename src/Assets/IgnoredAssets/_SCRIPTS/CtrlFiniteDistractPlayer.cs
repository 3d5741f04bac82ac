/*
 * A finite action that marks a cup-and-balls player as distracted for duration seconds. It counts
 * the time down each tick and finishes when the time runs out, and stopping it clears the flag.
 */
using UnityEngine;

public class CtrlFiniteDistractPlayer : CtrlFinite {
    public CupNBallsPlayer cupNBallsPlayer;
    public float duration = 5.0f;

    private float timeLeft = 5f;
    public override void started() {
        if (cupNBallsPlayer != null) {
            timeLeft = duration;
            cupNBallsPlayer.isDistracted = true;
        } else {
            Manager.logger.error("try to distract poker player without references", this);
        }
    }

    public override void ticked() {
        if (timeLeft > 0)
            timeLeft -= Time.deltaTime;
        else
            finish();
    }

    public override void stopped() {
        if (cupNBallsPlayer != null)
            cupNBallsPlayer.isDistracted = false;
    }
}
