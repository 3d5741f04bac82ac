/*
 * Holds the two input modes of CtrlPerception: a controller mode that selects the nearest
 * candidate while the player moves, and a mouse mode that selects whatever the cursor ray hits.
 * CtrlPerception keeps one instance of each. Every tick it calls the current one to rebuild the
 * selector's selectables from the nearby list and then refresh highlights. On each selection
 * change it calls the current one to set the cursor indicator. Both modes write the same selector
 * and highlighters, so a switch between them takes effect on the next tick with no reset.
 */
using UnityEngine;
using System;

/// <summary>
/// Interface for the PerceptionmodeState, i.e. the associated modestate in which
/// it will be called
/// </summary>
public abstract class PerceptionState {

    /// <summary>
    /// Only the mouse mode stores this value; it is the screen point for that mode's next
    /// auto-selection raycast.
    /// </summary>
    public abstract void setMousePosition(Vector3 axis);

    /// <summary>
    /// Called each tick right after the nearby list is refilled; replaces the selector's
    /// selectables with a filtered subset of that list.
    /// </summary>
    public abstract void updateSelectables(CtrlPerception perception);

    public abstract void updateAutoSelection(CtrlPerception perception);

    /// <summary>
    /// forced lets a caller run selection where a mode would otherwise skip it, as the controller
    /// mode does while the player stands still.
    /// </summary>
    public abstract void updateAutoSelection(CtrlPerception perception, bool forced);

    public abstract void updateHighlights(CtrlPerception perception);

    /// <summary>
    /// obj is the selected object, or null for no selection; implementations set the UI cursor from
    /// it.
    /// </summary>
    public abstract void updateInteractionIndicator(CtrlPerception perception, InteractionObject obj);

}

/// <summary>
/// Controller-Implementation of State
/// </summary>
public class PerceptionStateController : PerceptionState {

    public override void setMousePosition(Vector3 axis) {
        // NOT USED HERE
    }
    
    public override void updateSelectables(CtrlPerception perception) {
        // An object qualifies when it is enabled and either inside its own interaction range or,
        // in hotspot mode, closer than nearbyRange minus 2; it must also not be blocked from the
        // camera. Example with nearbyRange 10 in hotspot mode: an object 7 units away qualifies
        // even outside its range, while one 8.5 units away does not.
        perception.getSelector().setSelectables(perception.getNearbyList().FindAll(
            obj => ((perception.isObjectInRange(obj) && obj.isEnabled) ||
                   ((perception.nearbyRange - 2f > Vector3.Distance(perception.transform.position, obj.transform.position)) && perception.getHotspotMode() && obj.isEnabled))
                   && perception.isObjectVisible(obj)
       ));
    }

    public override void updateAutoSelection(CtrlPerception perception) {
        updateAutoSelection(perception, false);
    }

    public override void updateAutoSelection(CtrlPerception perception, bool forced) { 
        // Needed so player cannot select objects when standing still
        if (!Manager.player.isMoving && !forced) {
            return;
        }

        // While the inventory is open, no selection change happens here, even when forced.
        if (!Manager.inventory.isOpen()) {
            perception.selectNearest();

            // Hack: to not let the player mess the cursor up when dragging an item...
            if (perception.getSelector().getSelected() == null && Manager.uiController.getElementAtDragging() != null) {
                Manager.uiController.dropItem();
            }
        }
    }

    public override void updateHighlights(CtrlPerception perception) {
        // Highlights objects in generell...
        foreach (InteractionObject obj in perception.getNearbyList()) {
            // Only IHighlightable objects are touched; any other object in the nearby list keeps
            // its current highlight.
            if (obj is IHighlightable) {
                IHighlighter highlighter = ((IHighlightable)obj).getHighlighter();

                // Already highlighted, yellow: In range / out of range
                if (perception.getSelector().getSelectables().Contains(obj)) {
                    // Priority is: the selected object gets SELECTED, then HOTSPOTED in hotspot
                    // mode, then NORMAL for the other selectables. Each setHighlight sits behind a
                    // compare, so a highlighter is written only when its type changes, not every
                    // tick.
                    if (perception.getSelector().getSelected() == obj) {
                        if (highlighter.getHighlight() != HighlightType.SELECTED) {
                            highlighter.setHighlight(HighlightType.SELECTED);
                        }
                    } else if (perception.getHotspotMode()) {
                        if (highlighter.getHighlight() != HighlightType.HOTSPOTED) {
                            highlighter.setHighlight(HighlightType.HOTSPOTED);
                        }
                    } else if (highlighter.getHighlight() != HighlightType.NORMAL) {
                        highlighter.setHighlight(HighlightType.NORMAL);
                    }
                }
                // Not highlighted: no highlight
                else if (highlighter.getHighlight() != HighlightType.NONE) {
                    // Nearby objects that are not selectable lose their highlight. Objects that
                    // have left the nearby list are not visited here at all.
                    highlighter.setHighlight(HighlightType.NONE);
                }
            }
        }
    }
    
    public override void updateInteractionIndicator(CtrlPerception perception, InteractionObject obj) {
        if (obj != null) {
            // In this mode the indicator is moved to the selected object's screen position.
            Manager.uiController.mouseDisplayController.mouseDisplayComponent.setPosition(obj.getScreenPosition());
            // Player
            if (obj.tag.Equals("Player")) {
                // The Player tag is checked before the fixed cursors, so the player always gets
                // PUTT_ON.
                Manager.uiController.mouseDisplayController.changeCursor(CursorType.PUTT_ON);
            }
            // Fixed mouse cursor
            else if (obj.getFixedMouseCursorType() != CursorType.NONE) {
                // A fixed cursor has a near and a far variant, chosen by isObjectInRange.
                Manager.uiController.mouseDisplayController.changeCursor(perception.isObjectInRange(obj) ? obj.getFixedMouseCursorType() : obj.getFixedMouseCursorTypeFar());
            }
            // Must be fixed look mouse cursor
            else if (obj.hasFixedLookMouseCursor()) {
                Manager.uiController.mouseDisplayController.changeCursor(CursorType.LOOK);
            }
            // Don't know what to expect
            else {
                // Without a fixed cursor, the choice is left to the changeCursor overload, given
                // five object flags plus the range test.
                Manager.uiController.mouseDisplayController.changeCursor(obj.hasInteraction(), obj.canInteract(), perception.isObjectInRange(obj), obj.givesItem(), obj.needsItem());
            }
            if (Manager.uiController.getElementAtDragging() != null) {
                // The dragged UI element is moved to the selected object's screen point, converted
                // into the GUI camera's world space with z fixed at 1.
                Vector3 newPos = Manager.guiCamera.GetComponent<Camera>().ScreenToWorldPoint(obj.getScreenPosition());
                Manager.uiController.getElementAtDragging().drag(new Vector3(newPos.x, newPos.y, 1));
            }
        }
        // Nothing selected
        else {
            // With no selection this mode uses CursorType.NONE; the mouse mode falls back to
            // NORMAL.
            Manager.uiController.mouseDisplayController.changeCursor(CursorType.NONE);
        }
    }
}

/// <summary>
/// Mouse mode: selection comes from a raycast through the cursor. Selectables are all enabled,
/// unblocked nearby objects within nearbyRange minus 2.
/// </summary>
public class PerceptionStateMouse : PerceptionState {

    /// <summary>
    /// Set by setMousePosition from CtrlPerception.updateCursorPosition; stays at the screen origin
    /// until the first call.
    /// </summary>
    private Vector3 currentMousePosition = Vector3.zero;

    public override void updateSelectables(CtrlPerception perception) {
        // Unlike the controller mode, this mode does not require the object's own interaction
        // range, so objects out of their range can still be selectables.
        perception.getSelector().setSelectables(perception.getNearbyList().FindAll(
            obj => (perception.nearbyRange - 2f > Vector3.Distance(perception.transform.position, obj.transform.position)) &&
                   obj.isEnabled && perception.isObjectVisible(obj)
        ));
    }

    public override void setMousePosition(Vector3 axis) {
        currentMousePosition = axis;
    }

    public override void updateAutoSelection(CtrlPerception perception) {
        updateAutoSelection(perception, false);
    }

    /// <summary>
    /// forced is not read here: the ray is cast on every call, and any outcome other than a hit on
    /// an enabled InteractionObject clears the selection.
    /// </summary>
    public override void updateAutoSelection(CtrlPerception perception, bool forced) {        
        // Get first mouse is over
        RaycastHit rayHit;
        
        // The nearest hit within 50 units on either the interaction or the blocking layers
        // decides; if that collider has no enabled InteractionObject, the selection is cleared.
        if (Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(currentMousePosition), out rayHit, 50f, (int) (perception.interactionLayers | perception.interactionBlockLayers))) {
            if (rayHit.collider.GetComponent<InteractionObject>() != null &&
                rayHit.collider.GetComponent<InteractionObject>().isEnabled) {
                InteractionObject obj = rayHit.collider.GetComponent<InteractionObject>();
                if (obj != null) {
                    perception.getSelector().doElementSelection(obj);
                } else {
                    perception.getSelector().doElementSelection(null);
                }
            } else {
                perception.getSelector().doElementSelection(null);
            }
        } else {
            perception.getSelector().doElementSelection(null);
        }
    }

    // highlights objects in generell...
    public override void updateHighlights(CtrlPerception perception) {
        // Highlights objects in generell...
        foreach (InteractionObject obj in perception.getNearbyList()) {
            if (obj is IHighlightable) {
                IHighlighter highlighter = ((IHighlightable) obj).getHighlighter(); 

                // Already highlighted, yellow: In range / out of range
                if (perception.getSelector().getSelectables().Contains(obj)) {
                    if (perception.getSelector().getSelected() == obj) {
                        // A selected object gets SELECTED when in range and SELECTEDOUTOFRANGE
                        // otherwise. Unselected selectables get HOTSPOTED or NORMAL only if they
                        // have an interaction, and NORMAL also only when in range.
                        if (perception.isObjectInRange(obj)) {
                            if (highlighter.getHighlight() != HighlightType.SELECTED) {
                                highlighter.setHighlight(HighlightType.SELECTED);
                            }
                        } else {
                            if (highlighter.getHighlight() != HighlightType.SELECTEDOUTOFRANGE) {
                                highlighter.setHighlight(HighlightType.SELECTEDOUTOFRANGE);
                            }
                        }
                    } else if (perception.getHotspotMode() && obj.hasInteraction()) {
                        if (highlighter.getHighlight() != HighlightType.HOTSPOTED) {
                            highlighter.setHighlight(HighlightType.HOTSPOTED);
                        }
                    } else if (perception.isObjectInRange(obj) && obj.hasInteraction()) {
                        if (highlighter.getHighlight() != HighlightType.NORMAL) {
                            highlighter.setHighlight(HighlightType.NORMAL);
                        }
                    } else if (highlighter.getHighlight() != HighlightType.NONE) {
                        // Selectables without an interaction, or out of range outside hotspot
                        // mode, have their highlight cleared even though they stay selectable.
                        highlighter.setHighlight(HighlightType.NONE);
                    }
                }
                // Not highlighted: no highlight
                else if (highlighter.getHighlight() != HighlightType.NONE) {
                    highlighter.setHighlight(HighlightType.NONE);
                }
            }
        }
    }

    public override void updateInteractionIndicator(CtrlPerception perception, InteractionObject obj) {
        if (obj != null) {
            // Player
            if (obj.tag.Equals("Player")) {
                Manager.uiController.mouseDisplayController.changeCursor(CursorType.PUTT_ON);
            } 
            // nothing selected
            else if (!Manager.player.isHasItemAtHand()) {
                // Fixed mouse cursor
                if (obj.getFixedMouseCursorType() != CursorType.NONE) {
                    Manager.uiController.mouseDisplayController.changeCursor(perception.isObjectInRange(obj) ? obj.getFixedMouseCursorType() : obj.getFixedMouseCursorTypeFar());
                }
                // Fixed look mouse cursor
                else if (obj.hasFixedLookMouseCursor()) {
                    Manager.uiController.mouseDisplayController.changeCursor(CursorType.LOOK);
                } 
                // Don't know what to expect
                else {
                    Manager.uiController.mouseDisplayController.changeCursor(obj.hasInteraction(), obj.canInteract(), perception.isObjectInRange(obj), obj.givesItem(), obj.needsItem());
                }
            }
            // Item at hand -> Show other cursor
            else {
                // With an item in hand, fixed cursors are ignored and only range matters: REDIRECT
                // in range, CANT_HAND_IT out of range.
                Manager.uiController.mouseDisplayController.changeCursor(perception.isObjectInRange(obj) ? CursorType.REDIRECT : CursorType.CANT_HAND_IT);
            }
        }
        // Nothing selected
        else {
            // This mode never calls setPosition on the indicator.
            Manager.uiController.mouseDisplayController.changeCursor(CursorType.NORMAL);
        }
    }
}
