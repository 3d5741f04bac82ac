/*
 * A player controller that shows a CharacterCostume through its game objects. On a tick where the
 * costume is dirty, it sets every item object active or inactive to match its part's wearing flag
 * and then clears the flag. On other ticks it marks a worn part as not worn once any of its
 * objects has been deactivated elsewhere. A game reset unwears every part.
 */
using UnityEngine;

public class CtrlCostume : CtrlBase {
    public CharacterCostume costume;

    public void Start() {
        Manager.playerControllers.Add(this);
        Manager.eResetGame += resetCostume;
    }

    /// <summary>
    /// Syncs the objects at start, so the state matches even if dirty was already cleared.
    /// </summary>
    public override void started() {
        updateVisibility();
    }

    public override void ticked() {
        if (costume.dirty) {
            updateVisibility();
            costume.dirty = false;
        } else {
            checkForAutomaticUnwear();
        }
    }

    private void updateVisibility() {
        for (int i = 0; i < costume.costumeParts.Length; i++) {
            if (costume.costumeParts[i].wearing) {
                for (int k = 0; k < costume.costumeParts[i].itemObj.Length; k++) {
                    costume.costumeParts[i].itemObj[k].SetActive(true);
                }
            } else {
                for (int k = 0; k < costume.costumeParts[i].itemObj.Length; k++) {
                    costume.costumeParts[i].itemObj[k].SetActive(false);
                }
            }
        } 
    }

    private void checkForAutomaticUnwear() {
        for (int i = 0; i < costume.costumeParts.Length; i++) {
            if (costume.costumeParts[i].wearing) {
                for (int k = 0; k < costume.costumeParts[i].itemObj.Length; k++) {
                    // Clearing wearing here does not set dirty, so the part's other objects keep
                    // their state until the next dirty tick.
                    if (!costume.costumeParts[i].itemObj[k].activeSelf) {
                        costume.costumeParts[i].wearing = false;
                        break;
                    }
                }
            }
        } 
    }

    private void resetCostume() {
        costume.unwearAll();
    }

}
