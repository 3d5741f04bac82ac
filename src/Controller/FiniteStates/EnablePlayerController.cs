/// <summary>
/// This finite state controller disables a player Controller type program wide
/// </summary>
public class EnablePlayerController : CtrlFinite, ISavableObject {

	/// <summary>
	/// a collection of availible player controller types
	/// </summary>
	public enum PlayerControllerType { MovementInput };

    /// <summary>
    /// should the target controller be enabled or disabled
    /// </summary>
    public bool targetEnabled;
    /// <summary>
    /// the type of player controller to change
    /// </summary>
    public PlayerControllerType controller;

    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void ticked() {
        // MovementInput is the only type. The player's CtrlPlayerMovement gets isTicking set, and
        // the state finishes in the same tick.
        switch (this.controller) {
            case PlayerControllerType.MovementInput:
                Manager.player.GetComponent<CtrlPlayerMovement>().isTicking = this.targetEnabled;
                break;
        }
        this.finish();
    }

	/// <summary>
	/// gets the state information
	/// </summary>
	/// <returns>the save object with the state information</returns>
	public SaveData getSaveObject() {
		SaveData savegameObject = base.getSaveObject();
		// The movement flag is read from the player at save time, so it records the current state
		// no matter which state last changed it.
		savegameObject.addData("movementEnabled", Manager.player.GetComponent<CtrlPlayerMovement>().isTicking);
		return savegameObject;
	}
	/// <summary>
	/// loads the last savestate for this object
	/// </summary>
	/// <param name="loadedData">the last saved state</param>
	public override void setLoadedData(SaveData loadedData) {
		base.setLoadedData(loadedData);
		// Restores the flag saved under "movementEnabled" onto the player's movement controller.
		Manager.player.GetComponent<CtrlPlayerMovement>().isTicking = (bool)loadedData.getData("movementEnabled");
	}

}
