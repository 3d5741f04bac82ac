/*
 * Unlocks when the game ends within 1080 seconds after the playthrough start from
 * PlaythroughTracker. That start is compared with the current whole seconds since a fixed
 * reference moment.
 */
using System;
using UnityEngine;

public class AchievementSpeedrun : Achievement {

    private bool _speedRunDone = false;
    private int _speedRunStartTime = 0;
    /// <summary>
    /// 1080 seconds is 18 minutes.
    /// </summary>
    private int _speedRunNeededTime = 1080;

    public AchievementSpeedrun(string n) {
        setName(n);
    }

    public override void saveToSteam(IStats steamStats) {}

    public override void setFromSteam(IStats steamStats) {}

    public override bool isDone() {
        return _speedRunDone;
    }

    //needs a handler
    public void gameFinished() {
        TimeSpan t = DateTime.Now - new DateTime(2000, 1, 1, 0, 0, 0);
        // Example: with a start of 5000, any finish from 5001 through 6079 counts, and 6080 is too
        // late.
        _speedRunStartTime = PlaythroughTracker.getInstance().getCurrentStartTime();

        // is _speedRunNeededTime in time frame
        if (_speedRunStartTime + _speedRunNeededTime > (int)t.TotalSeconds && _speedRunStartTime < (int)t.TotalSeconds) {
            _speedRunDone = true;
            changed();
        }
    }
}
