/*
 * On its first tick, it reports game completion to the speedrun achievement, then finishes
 * immediately.
 */
using UnityEngine;

public class UnlockSpeedRun : CtrlFinite {
    

	public override void started () {
        AchievementController.getInstance().achievementSpeedRun.gameFinished();
        finish();
	}
	
	public override void ticked () {
	}
}
