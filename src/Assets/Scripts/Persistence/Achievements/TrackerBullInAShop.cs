/*
 * Registers itself with achievementBullInAShop in Awake, and reports its chosen Breakables value
 * as its int key.
 */
using UnityEngine;

public class TrackerBullInAShop : Tracker {

    public AchievementBullInAShop.Breakables breakable;

    public void Awake() {
        AchievementController.getInstance().achievementBullInAShop.addObserverTracker(this);
    }

    protected override void unlocked() {}

    public override int getKey() {
        return (int) breakable;
    }
}
