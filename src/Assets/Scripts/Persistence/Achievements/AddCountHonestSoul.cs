/*
 * Finite step that adds one count to achievementHonestSoul and finishes as soon as it starts;
 * ticked does nothing.
 */
using UnityEngine;

public class AddCountHonestSoul : CtrlFinite {

    public override void started() {
		AchievementController.getInstance().achievementHonestSoul.addCount();
        finish();
    }

	public override void ticked() {}
}
