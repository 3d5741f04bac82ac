/*
 * Base for a controller action that runs in ticks: tick() does nothing while isTicking is false,
 * and the first tick after it turns true calls started() before ticked(). Turning isTicking off
 * calls stopped() and re-arms started(), and finish() turns it off and raises finished. Save data
 * holds the ticking flag and, when the action is hooked, its controller list, which loading uses
 * to hook the action again.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class CtrlFinite : CtrlBase, ISavableObject
{

	[SerializeField]
	private string _guidintern = string.Empty;

	[NonSerialized]
	internal bool _isTicking;

    public delegate void CtrlFiniteCallback(CtrlFinite ctrl);
    public event CtrlFiniteCallback finished = delegate { };

    public string description = string.Empty;

	public string guid {
		get {
			return _guidintern;
		}
		set {
			_guidintern = value;
		}
	}

	public bool isTicking {
		get {
			return _isTicking;
		}
		set {
			// Only a real change does anything, so stopping an action that is already stopped does
			// not call stopped() again.
			if (_isTicking != value) {
				if (value == false) {
					stopped();
					// Re-arms started() for the next time the action ticks.
					_firstTick = true;
				}
				_isTicking = value;
			}
		}
	}

    private FinitControllerLists isInList = FinitControllerLists.None;
	public bool tick() {
		if (isTicking) {
			if (_firstTick) {
				_firstTick = false;
				started();
			}
			ticked ();
			return true;
		}
		return false;
	}

    public virtual void finish()
    {
        // Stops first, which runs stopped(), so listeners see the action already stopped.
        isTicking = false;
        finished(this);
    }

    public abstract override void ticked();

    public void setHookedList(FinitControllerLists toList) {
        isInList = toList;
    }

    public FinitControllerLists getHookedList() {
        return isInList;
    }

    public virtual SaveData getSaveObject()
    {
        SaveData saveData = new SaveData();
		if (isInList != FinitControllerLists.None)
		{
			// Stored as an int so it can be cast back to the enum on load.
			saveData.addData("isInList", (int)isInList);
			Manager.logger.info("[*]Save running finite action ", this);
		}
        saveData.addData("isTicking", isTicking);
        return saveData;
    }

    public virtual void setLoadedData(SaveData loadedData)
    {
        if (loadedData != null)
        {
            isTicking = (bool)loadedData.getData("isTicking");
            // A composite loaded as running skips started(), which would set every child ticking
            // regardless of the child's own loaded state.
            if(isTicking && this is CtrlFiniteComposite) {
                _firstTick = false;
            }
            if (loadedData.hasKey("isInList")) {
                FinitControllerLists wasInList = (FinitControllerLists)((int)loadedData.getData("isInList"));
                if (wasInList != FinitControllerLists.None) { 
                    // Re-registers the action in the list it was running in when saved.
                    Manager.hookFiniteController(this, wasInList);

                    Manager.logger.info("[*]Load running finite action ", this);
                }
            } else {
                setHookedList(FinitControllerLists.None);
            }
        }
    }
}
