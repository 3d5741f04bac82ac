/*
 * Shows a speech bubble for the object that CtrlPerception has selected. doDialog is called from
 * CtrlPerception's selection handlers; it stores the object and restarts a timer. Each tick picks
 * the object's near or far look-at bubble by range, and says it through the speaker once the delay
 * has passed and the speaker is idle. A null object, a missing bubble or the suppress flag mutes
 * whatever this component last showed.
 */
using UnityEngine;

[RequireComponent(typeof(CtrlPerception))]
public class CtrlPerceptionDialog : CtrlBase {
    
    public Speaker speaker;

    /// <summary>
    /// Seconds an object must stay selected before its bubble is spoken; _time counts up to this
    /// from zero after each doDialog.
    /// </summary>
    public float delay = 0.7f;

    private float _time;

    /// <summary>
    /// Handle returned by speaker.say for the bubble on display, or -1 when nothing is shown;
    /// sayNone passes it to speaker.mute.
    /// </summary>
    private int _showing = -1;

    private InteractionObject _object;

    private Bubble _currentBubble;

    private CtrlPerception _perception;

    private bool surpressLookAtBubble = false;

    // Get Components and register this for updates
    public void Start () {
        Manager.playerControllers.Add(this);
        _perception = GetComponent<CtrlPerception>();
    }

    override public void ticked() {
        if (_perception == null) {
            return;
        }

        if (_object != null && !surpressLookAtBubble) {
            if (_perception.isObjectInRange(_object)) {
                _currentBubble = _object.getLookAtBubble();
            } else {
                _currentBubble = _object.getLookAtFarBubble();
            }

            if (_currentBubble != null) {
                // Example: with the default 0.7 at about 60 frames per second, roughly 42 ticks
                // pass before the bubble is said. After that a new say happens whenever the
                // speaker is no longer displaying, so the bubble is said again each time it ends
                // while the object stays selected.
                if (_time < delay) {
                    _time += Time.deltaTime;
                } else if (!speaker.isDisplaying()) {
                    sayNew(_currentBubble);
                }

            } else {
                sayNone();
            }

        } else {
            sayNone();
        }
    }

    public void doDialog(InteractionObject obj) {
        this._object = obj;
        // Resetting the timer restarts the delay for every new selection, including a re-selection
        // of the same object.
        this._time = 0;

        // Sage nichts, wenn obj == null
        if (_object != null) {
            _object.lookAt();
        } else {
            sayNone();
        }
    }

    public void setLookAtBubbleSurpress(bool inSurpress) {
        surpressLookAtBubble = inSurpress;
    }

    public bool isSurpressLookAtBubble() {
        return surpressLookAtBubble;
    }

    private void sayNew(Bubble bubble) {
        _showing = speaker.say(bubble, -1f);
    }

    private void sayNone() {
        speaker.mute(_showing);
        _showing = -1;
    }
}
