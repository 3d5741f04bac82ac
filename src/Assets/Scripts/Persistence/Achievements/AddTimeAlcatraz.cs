/*
 * Finite step that calls theRockStarted or theRockFinished on the linked tracker, chosen by
 * setStartTime, and then finishes. With no tracker set, it only finishes.
 */
using UnityEngine;

public class AddTimeAlcatraz : CtrlFinite {
    public AlcatrazAchievementTracker tracker;
    public bool setStartTime;

    public override void started() {
        if (tracker != null) {
            if (setStartTime) {
                tracker.theRockStarted();
            } else {
                tracker.theRockFinished();
            }
        }

        finish();
    }

    public override void ticked() {}
}
