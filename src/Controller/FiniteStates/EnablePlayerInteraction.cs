using UnityEngine;

/// <summary>
/// This finite state controller disables the interaction collider program wide
/// </summary>
public class EnablePlayerInteraction : CtrlFinite {

    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void started() {
        // Acts once in started() and finishes at once; ticked() is left empty.
        Manager.player.enableInteractionCollider();
        this.finish();
    }
    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void ticked() {
    }
}
