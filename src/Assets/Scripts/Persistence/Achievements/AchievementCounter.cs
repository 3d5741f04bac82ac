/// <summary>
/// Counts events toward a threshold. addCount increments until countNeeded is reached, then marks
/// the achievement finished and ignores any later calls.
/// </summary>
public class AchievementCounter : Achievement {

    private bool _finished = false;
    private int _countsDone = 0;
    private int _countNeeded;
    private int _updateInterval;


    public AchievementCounter(string n, int countNeeded, int updateInterval) {
        setName(n);
        _countNeeded = countNeeded;
        _updateInterval = updateInterval;
    }

    public override void saveToSteam(IStats steamStats) {
    }

    public override void setFromSteam(IStats steamStats) {
    }

    public override bool isDone() {
        return _finished;
    }

    public void addCount() {
        if (!_finished) {
            _countsDone++;
            // Example: with countNeeded 3, the third addCount finishes it; a countNeeded of 0 or
            // less finishes on the first call.
            if (_countsDone >= _countNeeded) {
                _finished = true;
            }
            changed();
        }
    }

    /// <summary>
    /// Clears the progress but not _finished, so a completed counter stays done.
    /// </summary>
    public void resetCounts() {
        _countsDone = 0;
        changed();
    }
}
