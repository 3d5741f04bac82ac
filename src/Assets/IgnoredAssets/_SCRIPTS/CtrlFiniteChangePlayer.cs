/*
 * A finite action that sets the cup-and-balls game's current player to the given index and
 * finishes at once. It logs an error instead when the reference is missing or the index is
 * negative.
 */
using UnityEngine;

public class CtrlFiniteChangePlayer : CtrlFinite {
    public CupNBalls cupNBalls;
    public int cupNBallsPlayer = -1;

    public override void started() {
        if (cupNBalls != null && cupNBallsPlayer >= 0) {
            cupNBalls.playingPlayer = cupNBallsPlayer;
        } else {
            Manager.logger.error("try to change poker player without references", this);
        }

        finish();
    }

    public override void ticked() { }

}
