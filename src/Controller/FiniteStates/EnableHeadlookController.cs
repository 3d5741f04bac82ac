using UnityEngine;

/// <summary>
/// This finite state controller can disable the headlook controller program wide
/// </summary>
public class EnableHeadlookController : CtrlFinite {

    /// <summary>
    /// should the controller be disabled or enabled
    /// </summary>
    public bool disable;
    /// <summary>
    /// the referenced headlook controller
    /// </summary>
    private HeadLookController hlc;

    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void started() {
        // The head look controller is looked up on the player on each call rather than reused from
        // an earlier run.
        this.hlc = Manager.player.GetComponent<HeadLookController>();
        if(this.hlc != null) {
            // effect is set to 1 when enabling and to 0 when disabling. The state finishes in
            // either case, also when no controller is found.
            if(!this.disable) {
                this.hlc.effect = 1f;
            }
            else {
                this.hlc.effect = 0f;
            }
        }
        else {
            Manager.logger.error("no headlook controller found", this);
        }
        this.finish();
    }
    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void ticked() {
    }
    /// <summary>
    /// gets the state information
    /// </summary>
    /// <returns>the save object with the state information</returns>
    public override SaveData getSaveObject() {
        SaveData savegameObject = base.getSaveObject();
        // Looked up again here because hlc is only assigned in started(), which may not have run
        // before a save.
        this.hlc = Manager.player.GetComponent<HeadLookController>();
        if(this.hlc != null) {
            // "effect" is written only when the controller exists; setLoadedData reads it whenever
            // the controller exists at load time.
            savegameObject.addData("effect", this.hlc.effect);
        }
        return savegameObject;
    }
    /// <summary>
    /// loads the last savestate for this object
    /// </summary>
    /// <param name="loadedData">the last saved state</param>
    public override void setLoadedData(SaveData loadedData) {
        base.setLoadedData(loadedData);
        this.hlc = Manager.player.GetComponent<HeadLookController>();
        if (this.hlc != null) {
            this.hlc.effect = (float)loadedData.getData("effect");
        }

    }
}
