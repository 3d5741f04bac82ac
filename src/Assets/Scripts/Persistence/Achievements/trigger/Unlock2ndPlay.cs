/*
 * Finite step that calls gameFinished on achievement2ndPlay and finishes as soon as it starts.
 */
using UnityEngine;

public class Unlock2ndPlay : CtrlFinite {

    public override void started() {
        AchievementController.getInstance().achievement2ndPlay.gameFinished();
        finish();
    }

	public override void ticked() {}
}
