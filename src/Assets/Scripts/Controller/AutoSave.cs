/// <summary>
/// Automatically Slot 5 saving.
/// </summary>
public class AutoSave : CtrlFinite
{
	public override void started()
	{
		// show the preloader animation
		Preloader.getInstance().showPreloader();
	}

	public override void ticked()
	{
		// finish the controller
		this.finish();

		// Save Slot 5
		try
		{
			// A failed save is only logged; the controller has already finished, and the preloader
			// is hidden either way.
			Manager.saveGameData.saveGame("slot5", true);
			
			Manager.logger.info("Autosave completed.", this);
			
		} catch {
			Manager.logger.error("Autosave failed.", this);
		}

		// hide the preloader animation
		Preloader.getInstance().hidePreloader();
	}
}
