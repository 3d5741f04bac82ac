/*
 * Routes UI input through one of two strategy objects, for mouse or for controller, and through a
 * composite selector that forwards to whichever selector is active. Select and deselect events
 * from that selector drive hover highlighting, the cursor shape and the inventory item bubble.
 * This class also owns dragging: interact or mouseDown picks an element up, the state's
 * updateCursorPosition moves it, and interact in the menu or dropItem puts it back. Awake must run
 * before Start, since Start picks one of the two states that Awake creates.
 */
#region Imports
using System;

using UnityEngine;
#endregion

public class CtrlUI : CtrlBase
{
    #region Members
    /// <summary>
    /// The dragged element and _isDragging are always set and cleared together here; stopDragging
    /// and dropItem rely on the element being non-null while the flag is set.
    /// </summary>
    private UIElement _uiElementDragging;
    /// <summary>
    /// Screen position of the element when its drag began; Vector3.zero means no cached value, and
    /// doSelection consumes and resets it on the next controller axis press.
    /// </summary>
    private Vector3 _cursorScreenCache = Vector3.zero;
    //state variables
    private bool _isDragging;
    //state handling
    private CtrlUIState _currentState;
    /// <summary>
    /// Both states are created once in Awake and _currentState always refers to one of them, so
    /// reference comparisons against these fields tell which input mode is active.
    /// </summary>
    private CtrlUIState _controllerState;
    private CtrlUIState _mouseState;
    public CtrlMouseDisplay mouseDisplayController;
    private CompositeSelector<UIElement> _currentSelector = new CompositeSelector<UIElement>();
    private Selector<UIElement> _inGameSelector = new BasicSelector<UIElement>();

    #endregion
    #region Methods
    #region Init

    /// <summary>
    /// inits the controller on input changes
    /// </summary>
    /// <param name="settings">the setting class, that changed, probably just a ref for Manager.settings</param>
    private void inputChangedHandler(Settings settings)
    {

        if (settings.controllerEnabled)
        {
            changeState(_controllerState);
        }
        else
        {
            changeState(_mouseState);
        }
        _currentState.updateAutoSelection(this);
    }

    public void Awake()
    {
        Manager.uiController = this;
        _controllerState = new CtrlUIStateController();
        _mouseState = new CtrlUIStateMouse();
        // Removing before adding keeps a single subscription even if this runs again; Start uses
        // the same pattern for the settings event.
        _currentSelector.elementSelected -=startHighlight;
        _currentSelector.elementSelected += startHighlight;
        _currentSelector.elementDeselected -= stopHighlight;
        _currentSelector.elementDeselected += stopHighlight;

    }

    public void Start()
    {
        Manager.settings.eInputChange -= inputChangedHandler;
        Manager.settings.eInputChange += inputChangedHandler;
        // Called once directly so a state exists before changeSelector below uses _currentState.
        inputChangedHandler(Manager.settings);
        changeSelector(Manager.menu.getMenuSelector());
    }

    
    #endregion

    public override void ticked()
    {
        _currentState.checkInventoryAutoClose(this);
    }
    public void updateCursor()
    {
        if(getSelector().hasSelection())
        {
            updateCursor(getSelector().getSelected());
        }
        else
        {
            updateCursor(null);
        }
    }
    public void updateCursor(UIElement element)
    {
        _currentState.updateCursor(this,element);
    }

    public Selector<UIElement> getSelector()
    {
        return _currentSelector;
    }

    public Selector<UIElement> changeSelector(Selector<UIElement> inSelector)
    {
        // Selecting null first deselects the current element on the old selector before the
        // switch.
        _currentSelector.doElementSelection(null);
        _currentSelector.switchSelector(inSelector);
        _currentState.updateAutoSelection(this);
        updateCursor();
        return getLastSelector();
    }

    public Selector<UIElement> getLastSelector()
    {
        return _currentSelector.getPreviousSelector();
    }

    public Selector<UIElement> getIngameSelector()
    {
        // The list is rebuilt on each call: in mouse mode it holds the inventory and diary
        // toggles, in controller mode it stays empty.
        _inGameSelector.removeAllSelectables();
        if (_currentState == _mouseState)
        {
            _inGameSelector.addSelectable(Manager.inventory.inventoryToggle);
            _inGameSelector.addSelectable(Manager.diary.diaryToggle);
        }
        return _inGameSelector;
    }

    public Vector3 getCursorScreenPosition()
    {
        return _currentState.getCursorScreenPosition();
    }
    
    public UIElement getElementAtDragging()
    {
        return _uiElementDragging;
    }

    public bool isDragging()
    {
        return _isDragging;
    }

    public void stopDragging()
    {
        if (_isDragging)
        {
            _uiElementDragging.stopDrag();
            _uiElementDragging = null;
            _isDragging = false;
        }
    }

    public bool doSelection(Vector3 axis)
    {
        // Exact type match, so only a plain Slider takes the left/right shortcut. An axis within
        // 20 degrees of horizontal moves it one step; for axis (1, 0.2) the angle to right is
        // about 11.3 degrees, so doSliderRight runs and the press is consumed.
        if (_currentSelector.hasSelection() && (_currentSelector.getSelected()).GetType() == typeof(Slider))
        {
            //if slider, check for left/right to adjust slider
            if(Vector2.Angle(axis,Vector2.right) < 20)
            {
                doSliderRight();
                return true;
            }
            if (Vector2.Angle(axis, -Vector2.right) < 20)
            {
                doSliderLeft();
                return true;
            }
        }
        // Only the first controller axis press after a drag starts uses the cached position as the
        // origin; the cache is then reset, so later presses use the one-argument overload.
        if (_currentState == _controllerState && _cursorScreenCache != Vector3.zero)
        {
            // cursor position was updated before, therefore an axis press has started a selection and the cache can be used
            bool success = _currentSelector.doAxisSelection(axis,_cursorScreenCache);
            _cursorScreenCache = Vector3.zero;

            return success;
        }
        else
        {
            return _currentSelector.doAxisSelection(axis);
        }
    }

    public void doInventorySelection(Vector3 axis)
    {
        if (!doSelection(axis))
        {
            // When the selector cannot move, an axis more than 100 degrees from up closes the
            // inventory: (0, -1) is 180 degrees and closes it, while (1, 0) is 90 degrees and
            // leaves it open.
            if (Vector2.Angle(axis, Vector2.up) > 100)
                Manager.inventoryController.closeInventory();
        }
    }

    public void doSliderLeft()
    {
        if (_currentSelector.getSelected() is Slider)
        {
            Slider slider = (Slider) _currentSelector.getSelected();
            // Each step changes the normalized value by 0.2.
            slider.setSliderValueNormalized(slider.getSliderValueNormalized()-0.2f);
        }
    }

    public void doSliderRight()
    {
        if (_currentSelector.getSelected() is Slider)
        {
            Slider slider = (Slider)_currentSelector.getSelected();
            slider.setSliderValueNormalized(slider.getSliderValueNormalized() + 0.2f);
        }
    }

    public void updateCursorPosition(Vector3 axis)
    {
        _currentState.updateCursorPosition(axis, this);
    }

    public void updateAutoSelection()
    {
        _currentState.updateAutoSelection(this);
    }
    /// <summary>
    /// inState is compared with the literal names Menu, Inventory and Panel. With a selection and
    /// nothing dragged, a draggable element outside the menu is picked up and anything else is
    /// clicked at the cursor position; while dragging, the inventory tries a combination and a
    /// panel clicks the target; with no selection in the menu, the dragged element is added back,
    /// selected and released.
    /// </summary>
    public void interact(String inState)
    {
        if (Manager.uiController.getSelector().hasSelection())
        {
            // element selected
            if (!(_isDragging))
            {
                // no dragging item, left mouse button only for dragging
                if (_currentSelector.getSelected().isDraggable && inState != "Menu")
                {
                    _uiElementDragging = _currentSelector.getSelected();
                    _cursorScreenCache = Manager.guiCamera.camera.WorldToScreenPoint(
                        _uiElementDragging.transform.position);
                    _isDragging = true;
                    _uiElementDragging.startDrag();
                    updateCursor();
                }
                else
                {
                    // execute click onUIElement selected
                    _currentSelector.getSelected().click(_currentState.getCursorScreenPosition());
                }
            }
            else
            {
                if (inState == "Inventory")
                {

                    // in inventory menu, dragging object and selection exists
                    Manager.inventory.tryItemCombo(
                        _currentSelector.getSelected());
                }
                else if (inState == "Panel")
                {
                    // in panel menu, dragging object and selection exists
                    _currentSelector.getSelected().click(_currentState.getCursorScreenPosition());
                }
            }
        }
        else if (inState == "Menu")
        {
            // add draged back items at position of click.
            _currentSelector.addSelectable(_uiElementDragging);
            _currentSelector.doElementSelection(_uiElementDragging);
            stopDragging();
        }
    }

    public void mouseDown()
    {
        if (Manager.uiController.getSelector().hasSelection() && !(_isDragging) && _currentSelector.getSelected().isDraggable)
        {
            _uiElementDragging = _currentSelector.getSelected();
            _cursorScreenCache = Manager.guiCamera.camera.WorldToScreenPoint(
                _uiElementDragging.transform.position);
            // Unlike interact, mouseDown takes the element out of the current selector, so it is
            // not a selection target while it follows the cursor; dropItem adds it back through
            // the inventory's selector.
            _currentSelector.removeSelectable(_uiElementDragging);
            _isDragging = true;
            _uiElementDragging.startDrag();
        }
    }

    public void dropItem()
    {
        if (_isDragging)
        {
            // return item to inventory, works, as item could not have been dragged without it being inventory
            if ((_uiElementDragging).GetType() == typeof(InventoryItem))
            {
                // For an inventory item named X the sound ID is item_X; an ID the AudioController
                // does not know falls back to pickUp_02.
                string audioID = "item_"+Manager.player.getItemAtIndex((_uiElementDragging).GetComponent<InventoryItem>().itemIndex);

                if (AudioController.IsValidAudioID(audioID))
                {
                    AudioController.Play(audioID);
                }
                else
                {
                    AudioController.Play("pickUp_02");
                }
            }
            // The element is added back and selected on the inventory selector, whichever selector
            // is current.
            Manager.inventory.getSelector().addSelectable(_uiElementDragging);
            _uiElementDragging.stopDrag();
            Manager.inventory.getSelector().doElementSelection(_uiElementDragging);
            _uiElementDragging = null;
            _isDragging = false;
        }
    }

    /// <summary>
    /// Perfoms state change
    /// </summary>
    /// <param name="newState"> new state</param>
    private void changeState(CtrlUIState newState)
    {
        // Only swaps the strategy; callers run updateAutoSelection afterwards when a selection is
        // needed.
        _currentState = newState;
    }


    private void startHighlight(UIElement inElement)
    {
        inElement.activateHoover();
        updateCursor(inElement);
        // Exact InventoryItem type only: the bubble is looked up by the name the player holds at
        // that item's index.
        if ((inElement).GetType() == typeof(InventoryItem))
        {
            displayInventoryBubble(Manager.player.getItemAtIndex((inElement).GetComponent<InventoryItem>().itemIndex));
        }
    }

    private void stopHighlight(UIElement inElement)
    {
        inElement.deactivateHoover();
        updateCursor(null);
        muteInventoryBubble();
    }

    public void muteInventoryBubble()
    {
        if (inventoryBubbleIDCache != -1)
        {
            Manager.player.GetComponent<Speaker>().mute(inventoryBubbleIDCache);
        }
        inventoryBubbleIDCache = -1;
    }

    private void displayInventoryBubble(String inItem)
    {
        if (inItem != String.Empty && inItem != null)
        {
            Item target;
            Manager.itemData.items.TryGetValue(inItem, out target);
            // A bubble is said only when the item exists in the item data, has an inventory bubble
            // and that bubble has at least one content sprite.
            if (target != null && target.inventoryBubble != null && target.inventoryBubble.contentSprite.Length > 0)
            {
                inventoryBubbleIDCache = Manager.player.GetComponent<Speaker>().say(target.inventoryBubble, -1f);
            }
        }
    }


    /// <summary>
    /// Speaker id of the bubble currently shown, or -1 when none; displayInventoryBubble sets it
    /// only when a bubble is said, and muteInventoryBubble mutes that id and resets it.
    /// </summary>
    private int inventoryBubbleIDCache = -1;

    #endregion
}
