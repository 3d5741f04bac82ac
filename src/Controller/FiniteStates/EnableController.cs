/// <summary>
/// This finite state controller manages the state of a controller target list
/// </summary>
public class EnableController : CtrlFinite {

    /// <summary>
    /// The controllers to handle
    /// </summary>
    public CtrlBase[] controllers;

    /// <summary>
    /// should the controllers be enabled or disabled
    /// </summary>
    public bool targetEnabled;

    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void ticked() {
        foreach (CtrlBase pl in this.controllers) {
            // Each controller's isTicking is set directly to the target value.
            pl.isTicking = this.targetEnabled;
        }
        this.finish();
    }
    /// <summary>
    /// gets the state information
    /// </summary>
    /// <returns>the save object with the state information</returns>
    public override SaveData getSaveObject() {
        SaveData savegameObject = base.getSaveObject();
        // The keys "ctrl_0", "ctrl_1" and so on follow array position, so the array must keep its
        // length and order between save and load.
        for (int i = 0; i < this.controllers.Length; ++i) {
            savegameObject.addData("ctrl_" + i, this.controllers[i].isTicking);
        }
        return savegameObject;
    }
    /// <summary>
    /// loads the last savestate for this object
    /// </summary>
    /// <param name="loadedData">the last saved state</param>
    public override void setLoadedData(SaveData loadedData) {
        if (loadedData != null) {
            base.setLoadedData(loadedData);
            for (int i = 0; i < this.controllers.Length; ++i) {
                this.controllers[i].isTicking = (bool)loadedData.getData("ctrl_" + i);
                // A controller restored as ticking gets _firstTick set to false; controllers
                // restored as stopped keep their flag.
                if ((bool)loadedData.getData("ctrl_" + i)) {
                    this.controllers[i]._firstTick = false;
                }
            }
        }
    }
}
