/// <summary>
/// This finite state controller manages the state of the player input
/// </summary>
public class EnableInput : CtrlFinite {

    /// <summary>
    /// should the controller be disabled or enabled
    /// </summary>
    public bool disable;

    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void started() {
        // Finishes in the same call either way. With no input mediator, it only logs and leaves
        // input blocking as it was.
        if(Manager.inputMediatorController != null) {
            if(!this.disable) {
                Manager.inputMediatorController.unblockInput();
            }
            else {
                Manager.inputMediatorController.blockInput();
            }
        }
        else {
            Manager.logger.error("no input mediator found", this);
        }
        this.finish();
    }
    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void ticked() {
    }
}
