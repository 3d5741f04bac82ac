using UnityEngine;

public class Achievement2ndPlay : Achievement {

    private int _firstPlayThroughID = 0;
	private bool _secondPlayThroughDone = false;

    public Achievement2ndPlay(string n) {
        setName(n);
    }

    public override void saveToSteam(IStats steamStats) {}

    public override void setFromSteam(IStats steamStats) {}

    public override bool isDone() {
		return _secondPlayThroughDone;
    }

    //needs a handler
    public void gameFinished() {
        // if this is the first playthrough and unsaved
        if (_firstPlayThroughID == 0) {
            // 0 means no playthrough is stored yet. A current id of 0 would simply be stored
            // again.
            _firstPlayThroughID = PlaythroughTracker.getInstance().getCurrentPlayhtrough();
            changed();
        }
        // if a different id is given
        else if (_firstPlayThroughID != PlaythroughTracker.getInstance().getCurrentPlayhtrough()) {
            _secondPlayThroughDone = true;
            changed();
        }
    }
}
