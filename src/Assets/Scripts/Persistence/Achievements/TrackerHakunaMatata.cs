using UnityEngine;

/// <summary>
/// Registers itself with achievementHakunaMatata in Awake, and reports its chosen Worms value as
/// its int key.
/// </summary>
public class TrackerHakunaMatata : Tracker {

    public AchievementHakunaMatata.Worms worm;

    public void Awake() {
        AchievementController.getInstance().achievementHakunaMatata.addObserverTracker(this);
    }

    protected override void unlocked() {}

    public override int getKey() {
        return (int)worm;
    }
}
