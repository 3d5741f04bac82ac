#region Imports

using UnityEngine;
#endregion


/// <summary>
/// To be used by UI Ctrl. Provides a somewhat generic interface for state handling.
/// - mouse behaviour
/// - controller behaviour
/// BUT misses some features. Both states needed to be patched as a patch would have required the other to be changed.
/// </summary>
public abstract class CtrlUIState
{
    /// <summary>
    /// Updates position of cursor in regards to given axis values.
    /// </summary>
    /// <param name="axis"> position (as Vector2) or axis values</param>
    /// <param name="ctrlui">uiController.</param>
    public abstract void updateCursorPosition(Vector3 axis, CtrlUI ctrlui);

    /// <summary>
    /// Assumes that the main gui camera is rendering the element and checks it's position.
    /// </summary>
    /// <returns> Screen position of the currently selected element. Vector3.zero if nothing is selected.</returns>
    public abstract Vector3 getCursorScreenPosition();

    /// <summary>
    /// To be called once per Update. Checks weither an inventory should be closed, e.g., when the curson has not
    /// entered the area covered by the inventory for a while
    /// </summary>
    public abstract void checkInventoryAutoClose(CtrlUI ctrlui);

    /// <summary>
    /// Initializes the auto selection behaviour. Focus is shifted and save setting is kept in mind.
    /// Needs to be called on state change.
    /// needs to be called on (forced) f2 selector change / context change
    /// </summary>
    public abstract void updateAutoSelection(CtrlUI ctrlui);

    /// <summary>
    /// Updates the shape of the cursor.
    /// </summary>
    /// <param name="element"> Currently selected element <param>
    public abstract void updateCursor(CtrlUI ctrlui, UIElement element);
}

/// <summary>
/// Controller state: the cursor follows the selected element instead of a device position, and the
/// axis argument is not used for placement.
/// </summary>
public class CtrlUIStateController : CtrlUIState
{
    private Vector3 _cursorPosOnScreen;
    /// <summary>
    /// The dragged element is drawn 0.1 world units right of and 0.1 below the cursor point.
    /// </summary>
    private Vector3 _dragOffset = new Vector3(0.1f, -0.1f, 0f);

    public override void updateCursorPosition(Vector3 axis, CtrlUI ctrlui)
    {
        if (ctrlui.getSelector().hasSelection())
        {
            Vector3 tempPos = ctrlui.getSelector().getSelected().getCursorDisplayPosition();
            // z is dropped so the value is a flat screen point.
            _cursorPosOnScreen = new Vector3(tempPos.x,tempPos.y,0);
        }

        // With no selection, the cursor stays at its last position.
        ctrlui.mouseDisplayController.setPosition(_cursorPosOnScreen);
        // check if element is dragged
        if (ctrlui.getElementAtDragging() != null)
        {
            Vector3 tmp = Manager.guiCamera.camera.ScreenToWorldPoint(_cursorPosOnScreen);
            // z is fixed at 1 for dragged elements in both states.
            ctrlui.getElementAtDragging().drag(new Vector3(tmp.x, tmp.y, 1) + _dragOffset);
        }
    }

    public override void updateAutoSelection(CtrlUI ctrlui)
    {
        // A selected element whose screen position is exactly zero is treated like no selection
        // and replaced by the first element. An empty selector is left as it is.
        if ((!ctrlui.getSelector().hasSelection() ||
            ctrlui.getSelector().getSelected().getScreenPosition() == Vector3.zero))
        {
            if (ctrlui.getSelector().elementCount() > 0)
            {
                ctrlui.getSelector().doFirstSelection();
            }
        }
    }

    public override void checkInventoryAutoClose(CtrlUI ctrlui)
    {
        // not needed in state controller.
    }

    public override Vector3 getCursorScreenPosition()
    {
        return _cursorPosOnScreen;
    }

    /// <summary>
    /// Updates the shape of the cursor.
    /// </summary>
    /// <param name="element"> Currently selected element <param>
    public override void updateCursor(CtrlUI ctrlUI, UIElement element)
    {

        // A held item overrides the element type. Any selected element then shows ITEMNEEDED. With
        // nothing selected this state shows NORMAL while holding an item and hides the cursor
        // otherwise.
        if (element != null)
        {
            if (!Manager.player.isHasItemAtHand())
            {
                // handle interactions

                if (element is InteractionButton)
                {
                    // element is InteractionButton -> change cursor by properties of linked interaction
                    if (((InteractionButton) element).hasCursorOverride())
                    {
                        Manager.uiController.mouseDisplayController.changeCursor(
                            ((InteractionButton) element).getCursor());
                    }
                    else
                    {
                        // Reads the selector's current selection, not the element argument. The
                        // two match only when called with the current selection.
                        InteractionObject interaction =
                            ((InteractionButton) ctrlUI.getSelector().getSelected()).linkedInteraction;
                        // isInRange is passed as true, so UI buttons never show the FAR cursor
                        // variants.
                        Manager.uiController.mouseDisplayController.changeCursor(
                            interaction.hasInteraction(), interaction.canInteract(),
                            true, interaction.givesItem(), interaction.needsItem());
                    }
                }
                else if (element is Slider)
                {
                    // element is Slider ->set special cursor
                    Manager.uiController.mouseDisplayController.changeCursor(CursorType.SLIDER);
                }
                else
                {
                    // default
                    Manager.uiController.mouseDisplayController.changeCursor(CursorType.INTERACT);
                }
            }
            else
            {
                // chursor shows that item is needed to be interacted with
                Manager.uiController.mouseDisplayController.changeCursor(CursorType.ITEMNEEDED);
            }
        }
        else
        {
            if (Manager.player.isHasItemAtHand())
            {
                // no interaction
                Manager.uiController.mouseDisplayController.changeCursor(CursorType.NORMAL);
            }
            else
            {
                Manager.uiController.mouseDisplayController.changeCursor(CursorType.NONE);
            }
        }
    }
}

/// <summary>
/// Mouse state: the cursor sits at the device position, and selection comes from a raycast through
/// the GUI camera.
/// </summary>
public class CtrlUIStateMouse : CtrlUIState
{
    // for mouse UI state

    private Ray _ray;
    private RaycastHit _hit;
    private Vector3 _cursorPosOnScreen;
    /// <summary>
    /// Remembers whether the mouse has been over the inventory since it last closed.
    /// </summary>
    private bool mouseWasOverInventory = false;

    public override void updateCursorPosition(Vector3 axis, CtrlUI ctrlui)
    {
        // Update Mouse Icon position
        _cursorPosOnScreen = axis;
        ctrlui.mouseDisplayController.setPosition(_cursorPosOnScreen);

        // check if element is dragged
        if (ctrlui.getElementAtDragging() != null)
        {
            Vector3 tmp = Manager.guiCamera.camera.ScreenToWorldPoint(_cursorPosOnScreen);
            ctrlui.getElementAtDragging().drag(new Vector3(tmp.x, tmp.y, 1));
        }

        // do selection by raycast
        bool foundRaycastObject = false;
        // The raycast is skipped only when dragging while paused. In that case the selection is
        // cleared below on every call.
        if (!ctrlui.isDragging() || !Manager.state.Equals(Gamestate.PAUSE))
        {
            // always execute raycastinto scene if not pause and dragging,
            // if pause and dragging this is only needed for the inventory
            _ray = Manager.guiCamera.camera.ScreenPointToRay(_cursorPosOnScreen);
            // Only the first hit counts, and it must be tagged "UIElement" and carry a UIElement.
            // Anything closer blocks elements behind it.
            if (Physics.Raycast(_ray, out _hit) && _hit.collider.gameObject.tag.Equals("UIElement"))
            {
                UIElement hitElement = _hit.collider.gameObject.GetComponent<UIElement>();
                if (hitElement != null)
                {
                    ctrlui.getSelector().doElementSelection(hitElement);
                    foundRaycastObject = true;
                }
            }
        }

        // Every call without a hit deselects, so moving off an element ends its highlight.
        if (!foundRaycastObject)
        {
            // nothing hit -> deselect what was selected before
            ctrlui.getSelector().doElementSelection(null);
        }
    }

    /// <summary>
    /// Updates the shape of the cursor.
    /// </summary>
    /// <param name="element"> Currently selected element <param>
    public override void updateCursor(CtrlUI ctrlUI, UIElement element)
    {
        if (element != null)
        {
            if (!Manager.player.isHasItemAtHand())
            {
                // handle interactions
                if (element is InteractionButton )
                {
                    // element is InteractionButton -> change cursor by properties of linked interaction

                    if (((InteractionButton)element).hasCursorOverride())
                    {
                        Manager.uiController.mouseDisplayController.changeCursor(
                            ((InteractionButton)element).getCursor());
                    }
                    else 
                    {
                        InteractionObject interaction =
                        ((InteractionButton)ctrlUI.getSelector().getSelected()).linkedInteraction;
                        Manager.uiController.mouseDisplayController.changeCursor(
                            interaction.hasInteraction(), interaction.canInteract(),
                            true, interaction.givesItem(), interaction.needsItem());
                    }
                }
                else
                {
                    Manager.uiController.mouseDisplayController.changeCursor(CursorType.INTERACT);
                }
            }
            else
            {
                // cursor shows that item is needed to be interacted with
                Manager.uiController.mouseDisplayController.changeCursor(CursorType.ITEMNEEDED);
            }
        }
        else
        {
            // no interaction
            Manager.uiController.mouseDisplayController.changeCursor(CursorType.NORMAL);
        }
    }

    public override void updateAutoSelection(CtrlUI ctrlui)
    {
        // "automatic selection" does not need to be patched for mouse.
    }

    public override void checkInventoryAutoClose(CtrlUI ctrlui)
    {
        // Helper function below; Closes Inventory is mouse is not on it
        if (Manager.inventoryController.inventory.isMouseOverInventory() &&
            Manager.inventory.inventoryState != InventoryState.CLOSING
            && Manager.inventory.inventoryState != InventoryState.OPENING)
        {
            // poission matches inventory, mark as being over it, nothing more to do
            mouseWasOverInventory = true;
            Manager.inventoryController.setAutoClose(false);
        }
        else if (mouseWasOverInventory)
        {
            // mouse is not over inventory, but it was before.
            // inventory is autoclosing -> stop it; call from within update, so close inventory will be delayed otherwise
            mouseWasOverInventory = false;
            Manager.inventoryController.closeInventory();
        }
    }

    public override Vector3 getCursorScreenPosition()
    {
        return _cursorPosOnScreen;
    }
}
