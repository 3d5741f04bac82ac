/// <summary>
/// A clickable interaction whose behaviour is a list of elements. interact picks the first element
/// whose required item matches what the player holds and whose condition passes, then plays an
/// animation and runs that element. If none matches, it plays a refusal animation with an error
/// action chain and sound. A chosen element either gives its items and finishes at once or, if it
/// has an action chain, locks the interaction until that chain reports finished. Finishing fires
/// the interacted event and unlocks. The lock and the locked element's index are saved and
/// restored, so a pending chain still completes after loading.
/// </summary>
public class Interaction : InteractionObject{

    public UnityEngine.Collider rangeCollider;

    public bool fixLookMouseCursor;
    public CursorType fixedCursor = CursorType.NONE;
    public CursorType fixedCursorFar = CursorType.NONE;

    public string description = string.Empty;

    public InteractionElement[] elements;


    public CtrlFinite lookAtActionChain;

    public CtrlFinite errorActionChain;

    public CtrlFinite conditionErrorActionChain;

	public Bubble lookAtFarBubble;
	public Bubble lookAtBubble;

    /// <summary>
    /// Sounds played when no element matches; an empty string plays nothing.
    /// </summary>
    public string errorSound ="Jim_no";
    public string errorSoundWithItem ="Jim_wonder";

    public float touchRange = 2.0f;
    public bool suppressItemDrop = false;
    private bool success = false;

    /// <summary>
    /// Set while an element's action chain runs; interact is ignored until finish clears it, so
    /// extra clicks cannot start the chain again.
    /// </summary>
    private bool isLocked = false;
    private InteractionElement lockedElement = null;

    public void Start()
    {
        if(!lookAtBubble.hasContent())
        {
        }

        // Speeds up the three player animations that interact can play; each Interaction sets the
        // same values.
        Manager.player.setAnimationSpeed("jim_takeItem", 1.5f);
        Manager.player.setAnimationSpeed("jim_interact", 1.5f);
        Manager.player.setAnimationSpeed("jim_nope", 1.5f);
    }

    public override void interact()
    {
        if (isLocked || !isEnabled)
            return;

        success = false;
        int i = 0;
        for ( i = 0; i < elements.Length; i++)
        {

            // && binds tighter than ||, so an element matches if it needs no item and the hand is
            // empty, or if the hand holds an item whose id equals usedItem. An element with a
            // matching item but a failing condition does not stop the search.
            if (elements[i].usedItem == string.Empty && !Manager.player.isHasItemAtHand() || (Manager.player.isHasItemAtHand() && elements[i].usedItem == Manager.player.getItemAtIndex(Manager.player.getItemIDAtHand())))
            {
                
                if (elements[i].condition == null ||  elements[i].condition.checkCondition())
                {
                    if (!elements[i].noInteractionAnimation)
                    {
                        // Animation priority: the explicit override first, then the take-item
                        // animation for elements that give items, then the generic one;
                        // noInteractionAnimation skips all three.
                        if(elements[i].overwriteInteractionAnimation != string.Empty)
                        {
                            Manager.player.playAnimation(elements[i].overwriteInteractionAnimation);
                        }
                        else if (elements[i].giveItem != string.Empty)
                        {
                            Manager.player.playAnimation("jim_takeItem");
                        }
                        else
                        {
                            Manager.player.playAnimation("jim_interact");
                        }
                    }
                    runInteraction(elements[i]);
                    return;
                }

            }
        }

        // Reached when no element matched. canInteract ignores items, so the condition error chain
        // runs only if every element's condition fails; otherwise the mismatch is treated as an
        // item error.
        Manager.player.playAnimation("jim_nope");
        if (!canInteract())
        {
            Manager.hookTriggerController(conditionErrorActionChain);
            Manager.logger.info("[*]Interaction [*]Condition Error" +
                                ", [*]Item used: " + Manager.player.getItemIDAtHand() +
                                "[*]at Interaction: " + description + "[*]", this);
        }
        else {
            Manager.hookTriggerController(errorActionChain);
            Manager.logger.info("[*]Interaction [*]Item Error" +
                                ", [*]Item used: " + Manager.player.getItemIDAtHand() +
                                "[*]at Interaction: " + description + "[*]", this);
        }

        // The error sound depends on whether an item is in hand, and no sound plays for objects
        // with no elements.
        if (hasInteraction())
        {
            if (Manager.player.isHasItemAtHand())
            {
                if (errorSoundWithItem != string.Empty)
                    AudioController.Play(errorSoundWithItem);
            }else {
                if (errorSound != string.Empty)
                    AudioController.Play(errorSound);
            }
        }
        return;
    }

    private void runInteraction(InteractionElement element)
    {
        if (element.interactSound != string.Empty)
            AudioController.Play(element.interactSound);

        if (element.usedItem != string.Empty)
        {
            // suppressItemDrop keeps the used item in hand and in the inventory. Otherwise, unless
            // the element keeps it on the cursor, the item is removed from the inventory when
            // killUsedItem is set and is then dropped from the UI and the hand.
            if (!this.suppressItemDrop)
            {
                if (!element.keepUsedItemOnCursor)
                {
                    if (element.killUsedItem)
                    {
                        Manager.player.removeItem(element.usedItem);
                    }
                    Manager.uiController.dropItem();
                    Manager.player.dropItemAtHand();
                    Manager.perceptionController.forceAutoSelection();
                }
            }
            else {
                Manager.perceptionController.forceAutoSelection();
            }
        }

        // With an action chain, the item is given only when the chain finishes; unsubscribing
        // before subscribing keeps finish from being attached twice when the element runs again.
        if (element.interactActionChain != null)
        {
            lockMe(element);
            element.interactActionChain.finished -= finish;
            element.interactActionChain.finished += finish;
            Manager.hookTriggerController(element.interactActionChain);
        }
        else
        {
            // Without a chain, the item is given and the interaction finishes immediately, inside
            // this call.
            giveItem(element);
            finish();
        }

        Manager.logger.info("[*]Interaction [*]Success" +
                            ", [*]Item used: " + Manager.player.getItemIDAtHand() +
                            "[*]at Interaction: " + description + "[*]", this);

		return;
    }


    private void giveItem(InteractionElement e)
    {
        if (e.giveItem != string.Empty)
        {
            // giveItem may hold several ids separated by ';', so "key;note" becomes ["key",
            // "note"], and both are passed to one pickUpItem call.
            string[] _s = e.giveItem.Split(';');
            Manager.inventoryController.pickUpItem(_s);
        }
    }

    public override void setEnabled(bool targetEnabled)
    {
        this.isEnabled = targetEnabled;
    }

    public override void setFixedMouseCursorType(CursorType inCursorType,CursorType inCursorTypeFar)
    {
        fixedCursor = inCursorType;
        fixedCursorFar = inCursorTypeFar;
    }

    /// <summary>
    /// True when at least one element has no condition or a passing one; the held item is not
    /// considered.
    /// </summary>
    public override bool canInteract()
    {
        this.success = false;

        for(int i = 0; i < elements.Length; i++)
        {
            if (elements[i].condition == null || elements[i].condition.checkCondition())
                this.success = true;
        }

        return this.success;
    }


    public override bool givesItem()
    {
        for (int i = 0; i < elements.Length; i++)
        {
            if (elements[i].giveItem != string.Empty)
                return true;
        }
        return false;
    }

    public override bool needsItem()
    {
        for (int i = 0; i < elements.Length; i++)
        {
            if (elements[i].usedItem != string.Empty)
                return true;
        }
        return false;
    }

    public override bool hasInteraction()
    {
        if (elements.Length == 0)
            return false;
        else
            return true;
    }

    public override void lookAt()
    {
        this.fireLookAt();


        if (lookAtSound != string.Empty)
            AudioController.Play(this.lookAtSound);

        Manager.hookTriggerController(lookAtActionChain);

        return;
    }

    /// <summary>
    /// Bubbles without content are returned as null, so callers can treat them as absent.
    /// </summary>
    public override Bubble getLookAtFarBubble()
    {
        if (lookAtFarBubble.hasContent() )
            return lookAtFarBubble;
        else
            return null;
    }

    public override Bubble getLookAtBubble()
    {
        if (lookAtBubble.hasContent() )
            return lookAtBubble;
        else
            return null;
    }

    public override float getTouchRange()
    {
        return this.touchRange;
    }

    public override bool hasFixedLookMouseCursor()
    {
        return this.fixLookMouseCursor;
    }

    public override CursorType getFixedMouseCursorType()
    {
        return this.fixedCursor;
    }

    public override CursorType getFixedMouseCursorTypeFar()
    {
        return this.fixedCursorFar;
    }

    public override InteractionObject getObject()
    {
        return this;
    }

    public override UnityEngine.Collider getRangeCollider()
    {
        // Unity's overloaded != also treats a destroyed collider as null.
        if (rangeCollider != null)
        {
            return rangeCollider;
        }
        return null;
    }

    /// <summary>
    /// Chain completion handler: it detaches itself, gives the locked element's items and then
    /// unlocks. Items are given before fireInteracted, so listeners see them already handed out.
    /// </summary>
    private void finish(CtrlFinite ctrl)
    {
        ctrl.finished -= finish;
        if (lockedElement != null)
        {
            giveItem(this.lockedElement);
        }
        this.finish();
    }

    private void finish()
    {
        this.fireInteracted();
        this.isLocked = false;
        this.lockedElement = null;
    }

    private void lockMe(InteractionElement e)
    {
        this.isLocked = true;
        this.lockedElement = e;
    }

    public override SaveData getSaveObject()
    {
        SaveData data = base.getSaveObject();
        // The locked element is stored by index, found by reference comparison, because the
        // element object itself is not saved.
        data.addData("isLocked", isLocked);
        if (isLocked)
        {
            for (int i = 0; i < elements.Length; i++)
            {
                if (elements[i] == lockedElement)
                {
                    data.addData("lockedElement", i);
                    break;
                }
            }
        }
        return data;
    }

    public override void setLoadedData(SaveData loadedData)
    {
        base.setLoadedData(loadedData);
        this.isLocked = (bool)loadedData.getData("isLocked");


        if (this.isLocked)
        {
            // Re-subscribing to the restored element's chain lets its finished event give the
            // items and unlock the interaction after loading; an out-of-range index is ignored.
            int id = (int)loadedData.getData("lockedElement");
            if (id < this.elements.Length && id >= 0)
            {
                InteractionElement ien = this.elements[id];
                if (ien != null)
                {
                    this.lockedElement = ien;
                    ien.interactActionChain.finished -= finish;
                    ien.interactActionChain.finished += finish;
                }
            }
        }
    }

}
