/// <summary>
/// Finite step that completes the basic achievement chosen in achivementName and then finishes. The
/// chain continues even when no case matches and only an error is logged.
/// </summary>
public class UnlockAchievementBasic : CtrlFinite {

    public BasicAchievementName achivementName;

    public override void started() {
        // Each case maps one BasicAchievementName value to its AchievementController field. A new
        // enum value needs its own case here, or it falls to the default branch.
        switch (achivementName) {
            case BasicAchievementName.achvm_tutorial:
                AchievementController.getInstance().achievementTutorial.doAchievement();
                break;
            case BasicAchievementName.achvm_spiderlair:
                AchievementController.getInstance().achievementSpiderlair.doAchievement();
                break;
            case BasicAchievementName.achvm_bugcity:
                AchievementController.getInstance().achievementBugcity.doAchievement();
                break;
            case BasicAchievementName.achvm_secretlab:
                AchievementController.getInstance().achievementSecretlab.doAchievement();
                break;
            case BasicAchievementName.achvm_rocketroom:
                AchievementController.getInstance().achievementRocketroom.doAchievement();
                break;
            default:
                Manager.logger.error("There is no achievement with the name " + achivementName, this);
                break;
        }
        finish();
    }

    public override void ticked() {}
}
