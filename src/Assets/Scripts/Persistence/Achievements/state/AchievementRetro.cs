/*
 * Done when gameFinished is called while PlaythroughTracker reports the current playthrough as not
 * saved; once set, it stays done.
 */
using UnityEngine;

public class AchievementRetro : Achievement {

    private bool _superRetroDone = false;

    public AchievementRetro(string n) {
        setName(n);
    }

    public override void saveToSteam(IStats steamStats) {}

    public override void setFromSteam(IStats steamStats) {}

    public override bool isDone() {
        return _superRetroDone;
    }

    //needs a handler
    public void gameFinished() {
        if (!PlaythroughTracker.getInstance().getSaved()) {
            _superRetroDone = true;
            changed();
        }
    }
}
