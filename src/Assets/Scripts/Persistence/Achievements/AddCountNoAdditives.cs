/// <summary>
/// Finite step that adds one count to achievementNoAdditives and finishes as soon as it starts.
/// </summary>
public class AddCountNoAdditives : CtrlFinite {
    
    public override void started() {
		AchievementController.getInstance().achievementNoAdditives.addCount();
        finish();
    }

	public override void ticked() {}
}
