/// <summary>
/// Finite step that adds one count to achievementCleaningBug and finishes as soon as it starts.
/// </summary>
public class AddCountCleaningBug : CtrlFinite {

	public override void started() {
		AchievementController.getInstance().achievementCleaningBug.addCount();
		finish();
	}

	public override void ticked() {}
}
