using UnityEngine;

/// <summary>
/// This finite state controller can finish other state
/// </summary>
public class FinishActionChain : CtrlFinite {

    /// <summary>
    /// the action to stop
    /// </summary>
    public CtrlFinite chain;

    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void started() {
        // Only a chain that is currently ticking is finished; this state then finishes regardless.
        if (this.chain != null && this.chain.isTicking) {
            this.chain.finish();
        }
        this.finish();
    }
    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void ticked() {
    }
}
