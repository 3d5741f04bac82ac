using UnityEngine;

/// <summary>
/// This finite state controller triggers a list of interactions
/// </summary>
public class DoInteraction : CtrlFinite {

    /// <summary>
    /// all interactions to trigger
    /// </summary>
    public Interaction[] interactions;

    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void ticked() {
        // All interactions fire in a single tick, in array order, before the state finishes.
        foreach(Interaction i in this.interactions) {
            i.interact();
        }
        this.finish();
    }
}
