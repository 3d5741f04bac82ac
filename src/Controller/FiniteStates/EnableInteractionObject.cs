/// <summary>
/// This finite state controller manages interaction objects
/// </summary>
public class EnableInteractionObject : CtrlFinite {

    /// <summary>
    /// Interactionobjects that should be enabled or disabled
    /// </summary>
    public InteractionObject[] interactionObjects;

    /// <summary>
    /// should the interaction object be disabled or enabled
    /// </summary>
    public bool targetEnabled;

    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void ticked() {
        // Null entries are skipped; all others receive the same enabled state, and the state
        // finishes in the same tick.
        foreach (InteractionObject io in this.interactionObjects) {
            if (io != null) {
                io.setEnabled(this.targetEnabled);
            }
        }
        this.finish();
    }
}
