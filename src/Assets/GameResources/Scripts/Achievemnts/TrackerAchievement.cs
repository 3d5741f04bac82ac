/*
 * An achievement made of keyed elements, each true once unlocked, that is done when all are true.
 * Tracker components register as observers: a tracker unlocking pushes its key into the
 * achievement and raises changed(), while synchTrackerToAchievement pushes unlocked keys back into
 * trackers silently. Subclasses supply the key set through setElements.
 */
using System.Collections.Generic;

public abstract class TrackerAchievement : Achievement
{
    private Dictionary<int, bool> _elements = new Dictionary<int, bool>();
    private int _unlockedElements = 0;
    private int _unlockedCount = 0;

    private List<Tracker> _observerTrackers = new List<Tracker>();

    public override void saveToSteam(IStats steamStats)
    { }

    public override void setFromSteam(IStats steamStats)
    { }

    /// <summary>
    /// Returns true only when every element is true; an empty dictionary also counts as done.
    /// </summary>
    public override bool isDone()
    {
        bool done = true;
        foreach (KeyValuePair<int, bool> element in _elements)
        {
            if (!element.Value)
            {
                done = false;
                break;
            }
        }
        return done;
    }

    /// <summary>
    /// Ignores null and already-registered trackers. The -=/+= pair prevents a double subscription,
    /// and the final call may create the controller through getInstance if none exists.
    /// </summary>
    public void addObserverTracker(Tracker newTracker){
        if(!this._observerTrackers.Contains(newTracker)
              && newTracker != null){
            this._observerTrackers.Add(newTracker);
            newTracker.eChanged -= synchAchievementToTracker;
            newTracker.eChanged += synchAchievementToTracker;

            AchievementController.getInstance().statsToAchievement(this);
        }
    }

    /// <summary>
    /// Changes state only in one direction: an unlocked tracker sets its key, and a locked tracker
    /// never clears it.
    /// </summary>
    public void synchAchievementToTracker(Tracker t){
        if(t.isUnlocked() 
            && !this.isUnlocked(t.getKey())){
            this.unlock(t.getKey());
            Manager.logger.info("Tracer changed: " + this.getName());
            this.changed();
        }
    }

    public void synchAchievementToTrackers(){
        for(int i=0; i<this._observerTrackers.Count; i++){
            this.synchAchievementToTracker(this._observerTrackers[i]);
        }
    }

    /// <summary>
    /// Uses unlock(false) so the tracker does not raise eChanged, which would call back into
    /// synchAchievementToTracker.
    /// </summary>
    public void synchTrackerToAchievement(Tracker t){
        Manager.logger.info("synch tracker No." + t.getKey());
        if(!t.isUnlocked()){
            Manager.logger.info("has to be unlocked tracker No." + t.getKey());
            if(this.isUnlocked(t.getKey())){
                Manager.logger.info("unlock tracker No." + t.getKey());
                t.unlock(false);
            }
        }
    }

    public void synchTrackersToAchievement(){
        Manager.logger.info("synch all trackers");
        for(int i=0; i<this._observerTrackers.Count; i++){
            this.synchTrackerToAchievement(this._observerTrackers[i]);
        }
    }

    public bool isUnlocked(int key)
    {
        return _elements.ContainsKey(key) && _elements[key];
    }

    /// <summary>
    /// Keys that are not already in the dictionary are ignored, so the set of elements is fixed by
    /// setElements.
    /// </summary>
    public void unlock(int key)
    {
        if (_elements.ContainsKey(key))
        {
            _elements[key] = true;
        }
    }

    /// <summary>
    /// Stores the caller's dictionary by reference, so the caller's later edits show up here.
    /// </summary>
    protected void setElements(Dictionary<int, bool> elements)
    {
        _elements = elements;
    }

    protected Dictionary<int, bool> getElements()
    {
        return _elements;
    }

}
