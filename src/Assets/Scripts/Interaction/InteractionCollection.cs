/*
 * Groups several Interactions and exposes only the active one: every query and action is forwarded
 * to interactionList[activeInteraction]. Interacting subscribes to the active interaction's
 * interacted event. When that event fires, autoSwitch advances to the next interaction, wrapping
 * to the first, and the collection then fires its own event. Only the enabled flag and the active
 * index are saved.
 */
using UnityEngine;

public class InteractionCollection : InteractionObject
{

	public Interaction[] interactionList;

	public int activeInteraction;
	public bool autoSwitch;

	public void selectInteraction(int id)
	{
		// Invalid ids are logged and leave the selection unchanged; the old interaction's
		// highlight is cleared before switching.
		if (id >= 0 && id < interactionList.Length) {
			if (activeInteraction >= 0 && activeInteraction < interactionList.Length)
				interactionList[activeInteraction].getHighlighter().setHighlight(HighlightType.NONE);
			activeInteraction = id;
		}else
			Manager.logger.error("try to select non existing Interaction from collection",this);
	}

	public void selectNextInteraction()
	{
		// Detaching from the old interaction keeps its later successes from advancing this
		// collection; with 3 entries, index 2 wraps to 0.
		interactionList[activeInteraction].interacted -= interactionSuccess;
		selectInteraction ((activeInteraction+1)>=interactionList.Length?0:(activeInteraction + 1));
	}

	public void interactionSuccess()
	{
		if( autoSwitch )
			selectNextInteraction();
		this.fireInteracted ();
	}

	public override void interact ()
	{
		// Removing before adding leaves a single subscription from this path, however often the
		// player clicks.
		interactionList [activeInteraction].interacted -= interactionSuccess;
		interactionList [activeInteraction].interacted += interactionSuccess;
		interactionList [activeInteraction].interact ();
	}

	public override void setEnabled (bool targetEnabled)
	{
		// Only the collection's flag changes; the contained interactions keep their own enabled
		// state.
		isEnabled = targetEnabled;
	}

	public override void lookAt ()
	{
		// The collection's own look-at event fires before the active interaction handles the
		// look-at.
		this.fireLookAt();
		interactionList [activeInteraction].lookAt ();
	}

	public override bool canInteract()
	{
		return interactionList [activeInteraction].canInteract ();
	}

	public override bool hasInteraction()
	{
		return interactionList [activeInteraction].hasInteraction ();
	}
	
	
	public override bool givesItem()
	{
		return interactionList [activeInteraction].givesItem ();
	}
	
	public override  bool needsItem()
	{
		return interactionList [activeInteraction].needsItem ();
	}
	
	public override float getTouchRange()
	{
		return interactionList [activeInteraction].getTouchRange ();
	}
	
	public override Bubble getLookAtBubble()
	{
		return interactionList [activeInteraction].getLookAtBubble ();
	}


	public override Bubble getLookAtFarBubble()
	{
		return interactionList [activeInteraction].getLookAtFarBubble ();
	}
	public override bool hasFixedLookMouseCursor()
	{
		return interactionList [activeInteraction].hasFixedLookMouseCursor ();
	}
	
	public override CursorType getFixedMouseCursorType()
	{
		return interactionList [activeInteraction].getFixedMouseCursorType ();
	}


	public override CursorType getFixedMouseCursorTypeFar()
	{
		return interactionList [activeInteraction].getFixedMouseCursorTypeFar ();
	}
	
	public override void setFixedMouseCursorType(CursorType inCursorType,CursorType inCursorTypeFar)
	{
		interactionList [activeInteraction].setFixedMouseCursorType (inCursorType,inCursorTypeFar);
	}

	public override InteractionObject getObject()
	{
		return this;
	}

    public override UnityEngine.Collider getRangeCollider()
    {
        return interactionList[activeInteraction].getRangeCollider();
    }

    public override IHighlighter getHighlighter()
    {
        // The active interaction's highlighter is used unless an override transform is set on the
        // collection.
        if(this.overrideHighlightTransform == null)
            return interactionList [activeInteraction].getHighlighter ();

        return base.getHighlighter();
    }

    public override SaveData getSaveObject()
    {
        // A fresh SaveData is used instead of base.getSaveObject, so only these two values are
        // stored.
        SaveData data = new SaveData();
        data.addData("interactionIsEnabled",isEnabled);
        data.addData("activeInteraction",activeInteraction);

        return data;
    }

    public override void setLoadedData(SaveData loadedData)
    {
        isEnabled = (bool)loadedData.getData("interactionIsEnabled");
        activeInteraction = (int)loadedData.getData("activeInteraction");
    }
}
