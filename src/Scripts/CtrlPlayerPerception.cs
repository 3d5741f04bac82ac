/*
 * Each tick, unless the mouse is over the inventory, casts a ray from the mouse through the main
 * camera for up to 10 units against layer 12. While an enabled InteractionObject is hit, it times
 * how long that same object stays hovered and updates the cursor, head-look target and speech
 * bubble. It passes a left-button release made within touch range to interact(). A miss, or a hit
 * without an enabled InteractionObject, clears the focus through killFocus.
 */
using UnityEngine;

[RequireComponent(typeof(Player))]
public class CtrlPlayerPerception : CtrlBase
{
	//--- Attributes ---
	RaycastHit focusObject;
	InteractionObject focusInteractionObject;
	InteractionObject hoveredInteractionObject;
	int focusLayer;
	bool isInRange;
	bool canInteract;
	bool givesItem;
    bool hasInteraction;
    bool needsItem;
	
	//Constants
	public float bubbleDelay = 0.5f;
    int speechBubbleIDCache = -1;
	
	//Runtime vars
	Bubble displayBubble;
	float focusTime = 0;
	
	//references
	Player playerComponent;
	Speaker speakerComponent;
	
	//Cached/Always-on Components
	HeadLookController headLookController;
	
	//methods
	public void Start()
	{
		headLookController = GetComponent<HeadLookController>();
		
		// This bit mask lets the raycast hit only layer 12.
		focusLayer = 1 << 12;
		
		Manager.playerControllers.Add(this);
		
		if(playerComponent == null)
		{
			playerComponent = GetComponent<Player>();
		}
		
		if(speakerComponent == null)
		{
			speakerComponent = GetComponent<Speaker>();
		}
	}
	
	public override void ticked()
	{
		if(!Manager.inventory.isMouseOverInventory())
		{
			if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out focusObject, 10, focusLayer))
			{
				if(focusObject.collider.gameObject.GetComponent<InteractionObject>() != null && focusObject.collider.gameObject.GetComponent<InteractionObject>().isEnabled)
				{
					//start or continue the mouse hovering
					focusInteractionObject = focusObject.collider.gameObject.GetComponent<InteractionObject>().getObject();
					
					// A new object resets the hover timer and mutes the bubble saved from the last
					// say call; speechBubbleIDCache is -1 until the first bubble.
					if(hoveredInteractionObject != focusInteractionObject)
					{
						focusTime = 0;
						hoveredInteractionObject = focusInteractionObject;
                        speakerComponent.mute(speechBubbleIDCache);
                        Manager.logger.info("Player looked at " + focusInteractionObject.name, this);
					}
					else
					{
						focusTime += Time.deltaTime;
					}

                    hasInteraction = focusInteractionObject.hasInteraction();
                    canInteract = focusInteractionObject.canInteract();
                    // In range means the object is closer than its touch range, e.g. 1.5 units
                    // away with range 2.
                    isInRange = (focusInteractionObject.transform.position - (this.transform.position)).magnitude < focusInteractionObject.getTouchRange();
                    displayBubble = isInRange ? focusInteractionObject.getLookAtBubble() : focusInteractionObject.getLookAtFarBubble();
                    givesItem = focusInteractionObject.givesItem();
                    needsItem = focusInteractionObject.needsItem();

                    //display the cursor
                    if (focusInteractionObject.tag.Equals("Player"))
                    {
                        // Objects tagged Player get their own cursor; all others get a cursor
                        // chosen from the five interaction flags.
                        Manager.uiController.mouseDisplayController.changeCursor(CursorType.PUTT_ON);
                    }
                    else
                    {
                        Manager.uiController.mouseDisplayController.changeCursor(hasInteraction, canInteract, isInRange, givesItem, needsItem);
                    }
					
					//Point the eye at the object focused on
					if(headLookController != null)
					{
						headLookController.targetTransform = focusInteractionObject.transform;
					}
					
					focusInteractionObject.lookAt();
					
					// The bubble appears only after hovering longer than bubbleDelay, e.g. 0.5 s
					// at 60 fps is the 31st frame after focus; say is then called every frame and
					// its ID replaces the cache.
					if(focusTime > bubbleDelay && displayBubble != null)
					{
						speechBubbleIDCache = speakerComponent.say(displayBubble, -1.0f);
					}
					
					//If the focused object is clicked on
					if(Input.GetMouseButtonUp(0) && isInRange)
					{
                        if (playerComponent.isHasItemAtHand())
                        {
                            Manager.logger.info("Player used item '" + Manager.player.getItemAtIndex(Manager.player.getItemIDAtHand()) + "' on '" + focusInteractionObject.name, this);
                        }
                        else
                        {
                            Manager.logger.info("Player clicked on " + focusInteractionObject.name, this);
                        }

						// Interaction fires on button release, and only in range.
						focusInteractionObject.interact();
					}
				}
				else
				{
					killFocus();
				}
			}
			else
			{
				killFocus();
			}
		}
	}
	
	/// <summary>
	/// Clearing hoveredInteractionObject means the next hit counts as a new object and restarts the
	/// bubble timer.
	/// </summary>
	void killFocus()
	{
		Manager.uiController.mouseDisplayController.changeCursor(CursorType.NORMAL);
		
		if(headLookController != null)
		{
			headLookController.targetTransform = null;
		}

        if (speakerComponent.isDisplaying())
        {
            speakerComponent.mute(speechBubbleIDCache);
        }

		hoveredInteractionObject = null;
		focusInteractionObject = null;
	}
	
	void startHover(InteractionObject interactionObject)
	{
		hoveredInteractionObject = interactionObject;
		
		focusInteractionObject = interactionObject;
	}
	
	void stopHover()
	{
	}
}
