using System;

public class AchievementAlcatraz : Achievement {
    private bool _arrivedOnAlcatraz = false;
    private double _theRockStartTime = 0;
    private float _theRockNeededTime = 60;    

    public AchievementAlcatraz(string n) {
        setName(n);
    }

    public override void saveToSteam(IStats steamStats) {}

    public override void setFromSteam(IStats steamStats) {}
    
    /// <summary>
    /// Returns if the achivement got fiished.
    /// </summary>
    public override bool isDone() {
        return _arrivedOnAlcatraz;
    }

    /// <summary>
    /// Called at the moment when the player rearches the chair. Started timer.
    /// </summary>
    public void theRockStarted() {
        // Seconds of Unix time in UTC, kept as a double, so fractions of a second count.
        TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        _theRockStartTime = t.TotalSeconds;
    }

    /// <summary>
    /// Called when player reached Alcatraz
    /// </summary>
    public void theRockFinished() {
        TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        //now - start < needed and start < now
        if (_theRockStartTime + _theRockNeededTime > t.TotalSeconds && _theRockStartTime < t.TotalSeconds) {
            _arrivedOnAlcatraz = true;
            changed();
        }
    }
}
