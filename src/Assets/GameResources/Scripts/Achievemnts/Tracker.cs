/*
 * Base component for one trackable item identified by getKey(). unlock() marks it, runs the
 * unlocked() hook for subclasses, and raises eChanged unless passed false, which lets saved state
 * be restored without echoing back.
 */
using UnityEngine;

public abstract class Tracker : MonoBehaviour {

    public delegate void TrackerEventHandler(Tracker t);
    public event TrackerEventHandler eChanged = delegate(Tracker a) {};

    private bool _unlocked = false;

    public bool isUnlocked() {
        return _unlocked;
    }

    public void unlock(){
        this.unlock(true);
    }

    public void unlock(bool firelChancedEvent) {
        _unlocked = true;
        unlocked();
        if (firelChancedEvent)
            eChanged(this);
    }

    protected virtual void unlocked() { }

    public abstract int getKey();
}
