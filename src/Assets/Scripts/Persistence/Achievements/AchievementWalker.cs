/// <summary>
/// Adds up steps and counts as done once the total reaches 100.
/// </summary>
public class AchievementWalker : Achievement {
    private bool _walkingDone = false;
    private int _stepCount = 0;
    private int _stepsNeeded = 100;

    public AchievementWalker(string n) {
        setName(n);
    }

    public override void saveToSteam(IStats steamStats) {
    }

    public override void setFromSteam(IStats steamStats) {
    }

    public override bool isDone() {
        return _walkingDone;
    }

    public void increaseSteps(int steps = 1) {
        _stepCount = _stepCount + steps;
        // Example: ten calls of increaseSteps(10) reach 100 and finish it; changed() fires again
        // on every later call, because nothing checks for an already finished walk.
        if (_stepCount >= _stepsNeeded) {
            _walkingDone = true;
            changed();
        }
    }
}
