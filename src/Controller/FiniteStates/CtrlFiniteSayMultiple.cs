using UnityEngine;
/// <summary>
/// This finite state controller has a list of bubbles to say, and can say all of them in a row, also randomized
/// </summary>
public class CtrlFiniteSayMultiple : CtrlFinite {

    /// <summary>
    /// the speaker to say the bubble
    /// </summary>
    public Speaker speaker;
    /// <summary>
    /// the bubble to use
    /// </summary>
    public Bubble[] bubble;
    /// <summary>
    /// the duration of the bubble
    /// </summary>
    public float duration;
    /// <summary>
    /// is target speaker the player
    /// </summary>
    public bool player;
    /// <summary>
    /// will the dialogs be repeated
    /// </summary>
    public bool repeat = true;
    /// <summary>
    /// should the dialogs be played in a random order
    /// </summary>
    public bool random = true;


    /// <summary>
    /// a reference to the bubbleID
    /// </summary>
    private int bubbleID;
    /// <summary>
    /// the next bubble to say
    /// </summary>
    private int nextBubbleIndex;
    /// <summary>
    /// indicates if all dialogs have been said
    /// </summary>
    private bool allSaid;
    /// <summary>
    /// Called by the Unity Api
    /// </summary>
    public void Start() {
        // Without repeat, the random order is fixed once by shuffling the array in place. With
        // repeat, started() picks a random index on every call instead.
        if (!this.repeat && this.random) {
            this.bubble = CtrlFiniteSayMultiple.shuffleArray(this.bubble);
        }
    }
    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void started() {

        if (!this.allSaid) {
            if (this.player) {
                this.speaker = Manager.player.GetComponent<Speaker>();
            }
            if (this.speaker != null) {
                // Random with repeat may pick any bubble, including the same one twice in a row.
                // The int overload of Range excludes its upper bound, so the index stays below
                // Length.
                if (this.random && this.repeat) {
                    this.nextBubbleIndex = UnityEngine.Random.Range(0, this.bubble.Length);
                }
                this.bubbleID = this.speaker.say(this.bubble[this.nextBubbleIndex], this.duration);
                // The index advances for sequential order and for shuffled order without repeat.
                // For example, with 3 bubbles and no repeat, the third say sets allSaid, and the
                // next start finishes at once.
                if(!this.random || (this.random && !this.repeat)) {
                    ++this.nextBubbleIndex;
                    if(this.nextBubbleIndex >= this.bubble.Length) {
                        if (this.repeat) {
                            this.nextBubbleIndex = 0;
                        }
                        else {
                            this.allSaid = true;
                        }
                    }
                }
            }
            else {
                Manager.logger.error("say not possible: no speaker attached!", this);
                this.finish();
            }

            if (this.duration <= 0) {
                this.finish();
            }
        }
        else {
            this.finish();
        }
    }
    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void ticked() {
        if (!this.speaker.hasBubbleToDisplay(this.bubbleID)) {
            this.finish();
        }
    }

    /// <summary>
    /// Fisher-Yates shuffle. The passed array itself is reordered and returned, and each slot t
    /// swaps with a random slot from t to the end. An empty array comes back unchanged.
    /// </summary>
    public static Bubble[] shuffleArray(Bubble[] inArray) {
        for (int t = 0; t < inArray.Length; t++) {
            Bubble tmp = inArray[t];
            int r = UnityEngine.Random.Range(t, inArray.Length);
            inArray[t] = inArray[r];
            inArray[r] = tmp;
        }
        return inArray;
    }
	
}
