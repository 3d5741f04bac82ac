/// <summary>
/// One-shot achievement: doAchievement marks it finished and reports the change, and the Steam
/// methods neither store nor load anything.
/// </summary>
public class AchievementBasic : Achievement {

    private bool _finished;

    public AchievementBasic(string n) {
        setName(n);
    }

    public override void saveToSteam(IStats steamStats) {}

    public override void setFromSteam(IStats steamStats) {}

    public override bool isDone() {
        return _finished;
    }

    public void doAchievement() {
        _finished = true;
        changed();
    }
}
