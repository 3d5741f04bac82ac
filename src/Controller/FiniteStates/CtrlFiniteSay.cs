using UnityEngine;
/// <summary>
/// This finaite state controller triggers a speaker to say a Bubble Text
/// </summary>
public class CtrlFiniteSay : CtrlFinite {

	/// <summary>
	/// the speaker to say the bubble
	/// </summary>
    public Speaker speaker;
	/// <summary>
	/// the bubble to use
	/// </summary>
    public Bubble bubble;
	/// <summary>
	/// the duration of the bubble
	/// </summary>
    public float duration;
	/// <summary>
	/// is target speaker the player
	/// </summary>
    public bool player;

	/// <summary>
	/// should lookat bubbles be supressed - so the player does not look at this bubble when it is spoken
	/// </summary>
	public bool surpressLookAtBubbles;

	/// <summary>
	/// a reference to the bubbleID
	/// </summary>
    private int bubbleID;

    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void started() {
        // Suppression is switched on before the bubble is said. The no-speaker branch and the tick
        // that sees the bubble gone switch it off again.
        if (this.surpressLookAtBubbles) {
			Manager.perceptionController.getDialog().setLookAtBubbleSurpress(true);
		}

        // For the player, the dialog's speaker replaces any speaker assigned in the inspector.
        if(this.player) {
            this.speaker = Manager.perceptionController.getDialog().speaker;
        }
        if(this.speaker != null) {
            this.bubbleID = this.speaker.say(this.bubble, this.duration);
        }
        else {
            Manager.logger.error("say not possible: no speaker attached!", this);
            if (this.surpressLookAtBubbles) {
                Manager.perceptionController.getDialog().setLookAtBubbleSurpress(false);
            }
            this.finish();
        }

        // A duration of zero or less finishes at once, without waiting for the bubble to stop
        // displaying.
        if(this.duration <= 0) {
            this.finish();
        }
    }

    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void ticked() {
        // The state ends once the speaker no longer has the bubble with the stored ID to display.
        if(this.speaker != null && !this.speaker.hasBubbleToDisplay(this.bubbleID)) {
			if (this.surpressLookAtBubbles) {
				Manager.perceptionController.getDialog().setLookAtBubbleSurpress(false);
			}
            this.finish();
        }
    }

}
