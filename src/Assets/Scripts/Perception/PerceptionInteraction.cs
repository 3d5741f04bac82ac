/*
 * Carries out the player's interaction on the object currently selected in CtrlPerception's
 * selector. An object in range gets its own interact call. An object out of range logs a range
 * error and starts one of two CtrlFinite chains, picked by which side of the player it lies on
 * along x.
 */
using UnityEngine;

[RequireComponent(typeof(CtrlPerception))]
public class PerceptionInteraction : MonoBehaviour {

    public CtrlFinite errorRangeBubbleLeftChain;
    public CtrlFinite errorRangeBubbleRightChain;

    private CtrlPerception _perception;

    // Get Components and register this for updates
    public void Start()
    {
        _perception = GetComponent<CtrlPerception>();

        // CtrlPerception.doInteraction calls interact through this reference, so the reference
        // stays null until this Start has run.
        _perception.setPerceptionInteraction(this);
    }

    public void interact() {

        if (_perception != null)
        { 
            InteractionObject selectedInteractionObject = _perception.getSelector().getSelected();

            if (selectedInteractionObject != null) {
                if (_perception.isObjectInRange(selectedInteractionObject)) {
                    selectedInteractionObject.interact();
                } else {
                    Manager.logger.info("[*]Interaction [*]Range Error, [*]Item used: "  + Manager.player.getItemIDAtHand() + "[*]at Interaction: " + selectedInteractionObject.name + "[*]", this);

                    // Example: an object at x = 2 with the player at x = 5 starts the left chain;
                    // an object at equal x goes to the right chain.
                    if (selectedInteractionObject.transform.position.x < _perception.transform.position.x)
                    {
                        Manager.hookTriggerController(errorRangeBubbleLeftChain);
                    }
                    else
                    {
                        Manager.hookTriggerController(errorRangeBubbleRightChain);
                    }
                    
                }
            }
        }
    }

}
