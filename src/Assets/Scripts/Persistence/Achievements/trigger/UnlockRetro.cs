/*
 * Finite step that calls gameFinished on achievementRetro and finishes as soon as it starts.
 */
using UnityEngine;

public class UnlockRetro : CtrlFinite {

    public override void started() {
        AchievementController.getInstance().achievementRetro.gameFinished();
        finish();
    }

	public override void ticked() {}
}
