/*
 * Finite step that calls unlock on the assigned tracker and finishes as soon as it starts.
 */
using UnityEngine;

public class UnlockAchievementTracker : CtrlFinite {
    public Tracker tracker;

    public override void started() {
        tracker.unlock();
        finish();
    }

	public override void ticked() {}
}
