/*
 * Routes player input to the game's controllers according to what currently has focus. Receivers
 * call the public do...Commands methods, which only record the request in flags, axis fields or
 * _lastInput. ticked then works out the focus state from Manager (transition, pause menu, cutscene
 * or pan shot, diary, inventory, panel or in-game), runs each pending request through a switch on
 * that state, and clears it. Every dispatcher except the cursor one does nothing while input is
 * blocked, and no switch has a TRANSITION case, so during a transition no request reaches a
 * controller. Entering a new state swaps the UI selector to the one belonging to that screen.
 */
using UnityEngine;

public class CtrlInputMediator : CtrlBase, IInputHandler
{
    #region RUNTIME_ATTRIBUTES

    private Menu _menu;
    private CtrlInventory _inventory;
    private Diary _diary;
    private CtrlUI _uiController;
    private CtrlPerception _perceptionController;
    /// <summary>
    /// Set by blockInput and cleared by unblockInput; while true, every dispatcher except
    /// cursorAxis returns without acting.
    /// </summary>
    private bool _inputBlocked = false;

    #endregion PRIVATE_RUNTIME_ATTRIBUTES

    #region RUNTIME_STATES

    /// <summary>
    /// Recomputed at the start of every tick by ticked; all dispatch switches read it, so requests
    /// are handled against the focus of the tick that runs them.
    /// </summary>
    private MediatorState _currentMediatorState;

    /// <summary>
    /// _showHotspot marks a pending hotspot request, and _hotspot carries the key-down value to
    /// apply.
    /// </summary>
    private bool _showHotspot;
    private bool _hotspot;
    private bool _doMovement;
    private bool _doSelect;
    private bool _doOption;
    private bool _doCursor;
    private bool _mouseDown;
    private bool _doInventoryToggle;
    private bool _doDiaryToggle;
    private bool _doDropItem;
    /// <summary>
    /// Edge-detection latches: a nonzero select axis triggers one selection, and the latch must see
    /// a zero axis before another can fire. _didSelect serves direct select input and
    /// _didMovementSelect serves movement redirected in the menu.
    /// </summary>
    private bool _didSelect;
    private bool _didMovementSelect;
    /// <summary>
    /// Holds at most one of action, back or toggle-menu per tick; a later call in the same frame
    /// overwrites an earlier one.
    /// </summary>
    private InputTypes _lastInput = InputTypes.NONE;
    
    private Vector3 _movementAxis = Vector3.zero;
    private Vector3 _selectAxis = Vector3.zero;
    private Vector3 _optionAxis = Vector3.zero;
	private Vector3 _cursorAxis = Vector3.zero;

    #endregion BEGIN_MEDIATOR_STATES

 	#region FSM_METHODS

    /// <summary>
    /// Registers this instance in Manager during Awake so that InputReceiver.Start, which runs
    /// after every Awake, can fetch it.
    /// </summary>
    public void Awake()
    {
        Manager.inputMediatorController = this;
    }
    
   	/// <summary>
   	/// Caches controllers that other components publish in Manager. It relies on those being
   	/// assigned before this Start runs.
   	/// </summary>
   	public void Start()
    {
        _menu = Manager.menu;
        _inventory = Manager.inventoryController;
        _diary = Manager.diary;
        _uiController = Manager.uiController;
        _perceptionController = Manager.perceptionController;
    }

    #endregion FSM_METHODS

    #region OTHER_METHODS

    public MediatorState getState()
    {
        return _currentMediatorState;
    }

    /// <summary>
    /// Blocking stops dispatch but not recording: flags set while blocked are still consumed and
    /// cleared by the next tick, so those requests are dropped rather than deferred.
    /// </summary>
    public void blockInput()
    {
        Manager.logger.info("input blocked", this);
        _inputBlocked = true;
    }

    public void unblockInput()
    {
        Manager.logger.info("input unblocked", this);
        _inputBlocked = false;
    }

    #endregion OTHER_METHODS

    #region TICK

    /// <summary>
    /// Call once per frame after the receivers have recorded their input. It first derives the
    /// focus state, then dispatches everything pending, then clears the pending requests.
    /// </summary>
    public override void ticked()
    {
        // Checks run in priority order: a camera transition beats the pause menu, which beats
        // cutscenes and then the game loop. If Manager.state matches none of these, the previous
        // mediator state is kept.
        if (Manager.guiCamera != null && Manager.guiCamera.isTransitioning())
        {
            changeMediatorState(MediatorState.TRANSITION);
        }
        else if (Manager.state == Gamestate.PAUSE)
        {
            changeMediatorState(MediatorState.MENU);
        }
        else if (Manager.state == Gamestate.CUTSCENE)
        {
            if(Manager.currentPanShot != null)
            {
                changeMediatorState(MediatorState.PANSHOT);
            }
            else
            {
                changeMediatorState(MediatorState.CUTSCENE);
            }
        }
        else if (Manager.state == Gamestate.LOOP)
        {
            // Within the loop, an open diary wins. An open inventory gets focus only when the
            // mouse is over it or the controller is in use; otherwise focus goes to the current
            // panel if there is one, else to in-game.
            if (Manager.diary.open)
            {
                changeMediatorState(MediatorState.DIARY);
            }
            else if (Manager.inventory.isOpen() && (Manager.inventory.isMouseOverInventory() || Manager.settings.controllerEnabled))
            {
                changeMediatorState(MediatorState.INVENTORY);
            }
            else if (Manager.currentPanel != null)
            {
                changeMediatorState(MediatorState.PANEL);
            }
            else
            {
                changeMediatorState(MediatorState.INGAME);
            }
        }

        // Only one of these three button requests can run per tick, because _lastInput holds a
        // single value.
        switch (_lastInput)
        {
            case InputTypes.ACTION:
                action();
                break;
            case InputTypes.BACK:
                back();
                break;
            case InputTypes.TOGGLEMENU:
                toggleMenu();
                break;
        }

        // The order below matters. Movement runs before select, so menu movement that
        // doMovementSelectCommands turns into a select is handled in the same tick. An inventory
        // toggle is handled before a diary toggle.
        if (_mouseDown)
        {
            mouseDownAction();
            _mouseDown = false;
        }
        if (_doCursor)
        {
            cursorAxis(_cursorAxis);
            _doCursor = false;
        }
        if (_doMovement)
        {
            movement(_movementAxis);
            _doMovement = false;
        }
        if (_doOption)
        {
            optionAxis(_optionAxis);
            _doOption = false;
        }
        if (_doSelect)
        {
            selectAxis(_selectAxis);
            _doSelect = false;
        }
        if (_showHotspot)
        {
            showHotspot(_hotspot);
            _showHotspot = false;
        }
        if (_doInventoryToggle)
        {
            toggleInventory();
            _doInventoryToggle = false;
        }
        if (_doDiaryToggle)
        {
            toggleDiary();
            _doDiaryToggle = false;
        }
        if (_doDropItem)
        {
            dropItem();
            _doDropItem = false;
        }
        // Clearing here, rather than in the handlers, means a button request is used once even
        // when the current state ignores it.
        _lastInput = InputTypes.NONE;
    }

    #endregion

    #region ACTION

    //Action-Button
    public void doActionCommands()
    {
        // Example: if InputReceiver.Update sends action and then back in the same frame,
        // _lastInput ends as BACK and the action is lost.
        _lastInput = InputTypes.ACTION;
    }

    private void action()
    {
        if (!_inputBlocked)
        switch (_currentMediatorState)
        {
            case MediatorState.CUTSCENE:
                break;
            case MediatorState.DIARY:
                _uiController.interact("None");
                break;
            case MediatorState.INGAME:
                _uiController.interact("None");
                // In-game, the UI interaction runs first and then the perception controller acts
                // on its current selection.
                _perceptionController.doInteraction();
                break;
            case MediatorState.INVENTORY:
                _uiController.interact("Inventory");
                break;
            case MediatorState.MENU:
                _uiController.interact("Menu");
                break;
            case MediatorState.PANEL:
                _uiController.interact("Panel");
                break;
            case MediatorState.PANSHOT:
                break;
        }
    }

    //Action-Button MouseDown
    public void doMouseDownActionCommands()
    {
        _mouseDown = true;
    }

    /// <summary>
    /// Of all the states, only the menu reacts to the press edge of the mouse button; the other
    /// cases are deliberately empty.
    /// </summary>
    private void mouseDownAction()
    {
        if (!_inputBlocked)
        {
            switch (_currentMediatorState)
            {
                case MediatorState.CUTSCENE:
                    break;
                case MediatorState.DIARY:
                    break;
                case MediatorState.INGAME:
                    break;
                case MediatorState.INVENTORY:
                    break;
                case MediatorState.MENU:
                    _uiController.mouseDown();
                    break;
                case MediatorState.PANEL:
                    break;
                case MediatorState.PANSHOT:
                    break;
            }
        }
    }

    #endregion ACTION

    #region BACK

    //Back-Button-Pressed
    public void doBackCommands()
    {
        _lastInput = InputTypes.BACK;
    }

    private void back()
    {
        if (!_inputBlocked)
        {
            switch (_currentMediatorState)
            {
                case MediatorState.CUTSCENE:
                    Manager.cutscenePlayer.stopPlaying();
                    break;
                case MediatorState.DIARY:
                    _diary.open = false;
                    break;
                case MediatorState.INGAME:
                    // In-game, back releases any held item and refreshes auto-selection. Only
                    // without a controller does it also open the pause menu; with a controller the
                    // pause menu comes from the toggle-menu button.
                    _uiController.dropItem();
                    _perceptionController.forceAutoSelection();
                    if (!Manager.settings.controllerEnabled)
                    {
                        Manager.state = Gamestate.PAUSE;
                    }
                    break;
                case MediatorState.INVENTORY:
                    _inventory.backHandler();
                    break;
                case MediatorState.MENU:
                    _menu.back();
                    break;
                case MediatorState.PANEL:
                    if (Manager.currentPanel != null)
                    {
                        Manager.currentPanel.stopControlledSystem();
                    }
                    break;
                case MediatorState.PANSHOT:
                    if (Manager.currentPanShot != null)
                    {
                        Manager.currentPanShot.stopPan();
                    }
                    break;
            }
        }
    }

    #endregion BACK

    #region DROP_ITEM

    //Drop-Item
    public void doDropItemCommands()
    {
        _doDropItem = true;
    }

    private void dropItem()
    {
        if (!_inputBlocked)
        {
            switch (_currentMediatorState)
            {
                case MediatorState.CUTSCENE:
                    break;
                case MediatorState.DIARY:
                    break;
                case MediatorState.INGAME:
                    _uiController.dropItem();
                    _perceptionController.forceAutoSelection();
                    break;
                case MediatorState.INVENTORY:
                    _uiController.dropItem();
                    _perceptionController.forceAutoSelection();
                    break;
                case MediatorState.MENU:
                    break;
                case MediatorState.PANEL:
                    // In a panel, the item is always dropped, but auto-selection is refreshed only
                    // in controller mode.
                    _uiController.dropItem();
                    if (Manager.settings.controllerEnabled)
                    {
                        _perceptionController.forceAutoSelection();
                    }
                    break;
                case MediatorState.PANSHOT:
                    break;
            }
        }
    }

    #endregion DROP_ITEM

    #region TOGGLE_MENU

    //Menu-Button Pressed
    public void doToggleMenuCommands()
    {
        _lastInput = InputTypes.TOGGLEMENU;
    }

    private void toggleMenu()
    {
        if (!_inputBlocked)
        {
            switch (_currentMediatorState)
            {
                case MediatorState.CUTSCENE:
                    break;
                case MediatorState.DIARY:
                    break;
                case MediatorState.INGAME:
                    // Pausing from in-game releases the held item first. In the menu the same
                    // button closes the menu, and in a panel it stops the controlled system
                    // instead.
                    _uiController.dropItem();
                    Manager.state = Gamestate.PAUSE;
                    break;
                case MediatorState.INVENTORY:
                    break;
                case MediatorState.MENU:
                    _menu.quitMenu();
                    break;
                case MediatorState.PANEL:
                    if (Manager.currentPanel != null)
                    {
                        Manager.currentPanel.stopControlledSystem();
                    }
                    break;
                case MediatorState.PANSHOT:
                    break;
            }
        }
    }

    #endregion TOGGLE_MENU

    #region TOGGLE_INVENTORY

    //Inventory-Toggle
    public void doToggleInventoryCommands()
    {
        _doInventoryToggle = true;
    }

    private void toggleInventory()
    {
        if (!_inputBlocked)
        {
            switch (_currentMediatorState)
            {
                case MediatorState.CUTSCENE:
                    break;
                case MediatorState.DIARY:
                    // From the diary, this switches screens: the diary closes and the inventory
                    // opens. On the next tick focus moves to the inventory if the mouse is over it
                    // or the controller is in use.
                    _diary.open = false;
                    _inventory.openInventory();
                    break;
                case MediatorState.INGAME:
                    // An open inventory can still be in-game focus when the mouse is not over it,
                    // so this branch closes it as well as opening it.
                    if (_inventory.isOpen())
                    {
                        _inventory.closeInventory();
                    }
                    else
                    {
                        _inventory.openInventory();
                    }
                    break;
                case MediatorState.INVENTORY:
                    _inventory.closeInventory();
                    break;
                case MediatorState.MENU:
                    break;
                case MediatorState.PANEL:
                    _inventory.openInventory();
                    break;
                case MediatorState.PANSHOT:
                    break;
            }
        }
    }

    #endregion TOGGLE_INVENTORY

    #region TOGGLE_DIARY

    //Diary-Toggle
    public void doToggleDiaryCommands()
    {
        _doDiaryToggle = true;
    }

    private void toggleDiary()
    {
        if (!_inputBlocked)
        {
            switch (_currentMediatorState)
            {
                case MediatorState.CUTSCENE:
                    break;
                case MediatorState.DIARY:
                    _diary.open = false;
                    break;
                case MediatorState.INGAME:
                    // The diary opens and any open inventory closes, so only one overlay is shown.
                    // ticked gives the diary focus on the next tick.
                    _diary.open = true;
                    if (_inventory.isOpen())
                    {
                        _inventory.closeInventory();
                    }
                    break;
                case MediatorState.INVENTORY:
                    _inventory.closeInventory();
                    _diary.open = true;
                    break;
                case MediatorState.MENU:
                    break;
                case MediatorState.PANEL:
                    // In a panel, the panel's controlled system is stopped before the diary opens.
                    if (Manager.currentPanel != null)
                    {
                        Manager.currentPanel.stopControlledSystem();
                    }
                    _diary.open = true;
                    if (_inventory.isOpen())
                    {
                        _inventory.closeInventory();
                    }
                    break;
                case MediatorState.PANSHOT:
                    break;
            }
        }
    }

    #endregion TOGGLE_DIARY

    #region HOTSPOT

    //Hotspot_KEY_DOWN
    public void doShowHotspotCommands(bool down)
    {
        // Receivers call this every frame with the held state, so releasing the key arrives as
        // false and switches the hotspot off.
        _showHotspot = true;
        _hotspot = down;
    }

    private void showHotspot(bool down)
    {
        if (!_inputBlocked)
        {
            switch (_currentMediatorState)
            {
                case MediatorState.CUTSCENE:
                    break;
                case MediatorState.DIARY:
                    _perceptionController.getPerceptionHotspot().setHotspot(down);
                    break;
                case MediatorState.INGAME:
                    _perceptionController.getPerceptionHotspot().setHotspot(down);
                    break;
                case MediatorState.INVENTORY:
                    _perceptionController.getPerceptionHotspot().setHotspot(down);
                    break;
                case MediatorState.MENU:
                    break;
                case MediatorState.PANEL:
                    // Inside a panel the hotspot is forced off whatever the key state.
                    _perceptionController.getPerceptionHotspot().setHotspot(false);
                    break;
                case MediatorState.PANSHOT:
                    break;
            }
        }
    }

    #endregion HOTSPOT

    #region MOVEMENT

    //Movement_AXIS
    public void doMovementCommands(Vector3 axis)
    {
        _doMovement = true;
        _movementAxis = axis;
    }

    private void movement(Vector3 axis)
    {
        if (!_inputBlocked)
        {
            switch (_currentMediatorState)
            {
                case MediatorState.CUTSCENE:
                    break;
                case MediatorState.DIARY:
                    Manager.playerMovementController.setMovementVector(axis);
                    break;
                case MediatorState.INGAME:
                    Manager.playerMovementController.setMovementVector(axis);
                    break;
                case MediatorState.INVENTORY:
                    // In the inventory, movement still drives the player, but only when no panel
                    // is active.
                    if (Manager.currentPanel == null)
                    {
                        Manager.playerMovementController.setMovementVector(axis);
                    }
                    break;
                case MediatorState.MENU:
                    // The menu turns movement into menu navigation. The ground-plane axis (x, 0,
                    // z) is remapped to screen axes (x, z, 0), so a forward push (0, 0, 1) becomes
                    // up (0, 1, 0).
                    doMovementSelectCommands(new Vector3(axis.x, axis.z, 0));
                    break;
                case MediatorState.PANEL:
                    break;
                case MediatorState.PANSHOT:
                    break;
            }
        }
    }

    /// <summary>
    /// Turns continuous movement into single select steps. It runs inside ticked, before the
    /// _doSelect check, so the select fires in the same tick. Trace: the stick held at (0, 1, 0)
    /// for three ticks selects once; a zero axis clears _didMovementSelect, and the next push
    /// selects again.
    /// </summary>
    private void doMovementSelectCommands(Vector3 axis)
    {
        if (!axis.Equals(Vector3.zero))
        {
            if (!_didMovementSelect)
            {
                _didMovementSelect = true;
                _doSelect = true;
                _selectAxis = axis;
            }
            else
            {
                _doSelect = false;
            }
        }
        else
        {
            _didMovementSelect = false;
        }
    }

    #endregion MOVEMENT

    #region SELECT

    //Select_AXIS
    public void doSelectCommands(Vector3 axis)
    {
        // Receivers call this every frame. Example: axis (1, 0, 0) held for several frames sets
        // _doSelect only on the first; the zero axis after release re-arms the latch.
        if (!axis.Equals(Vector3.zero))
        {
            if (!_didSelect)
            {
                _didSelect = true;
                _doSelect = true;
                _selectAxis = axis;
            }
            else
            {
                _doSelect = false;
            }
        }
        else
        {
            _didSelect = false;
        }
    }

    /// <summary>
    /// In-game selection goes to the perception controller, inventory selection uses the
    /// inventory-specific UI call, and diary, menu and panel all use the generic UI selection.
    /// </summary>
    private void selectAxis(Vector3 axis)
    {
        if (!_inputBlocked)
        {
            switch (_currentMediatorState)
            {
                case MediatorState.CUTSCENE:
                    break;
                case MediatorState.DIARY:
                    _uiController.doSelection(axis);
                    break;
                case MediatorState.INGAME:
                    _perceptionController.doSelection(axis);
                    break;
                case MediatorState.INVENTORY:
                    _uiController.doInventorySelection(axis);
                    break;
                case MediatorState.MENU:
                    _uiController.doSelection(axis);
                    break;
                case MediatorState.PANEL:
                    _uiController.doSelection(axis);
                    break;
                case MediatorState.PANSHOT:
                    break;
            }
        }
    }

    public void doOptionAxisCommands(Vector3 axis)
    {
        _doOption = true;
        _optionAxis = axis;
    }

    private void optionAxis(Vector3 axis)
    {
        if (!_inputBlocked)
        {
            switch (_currentMediatorState)
            {
                case MediatorState.CUTSCENE:
                    break;
                case MediatorState.DIARY:
                    break;
                case MediatorState.INGAME:
                    // In-game, only a downward option axis (y below zero) has an effect: it opens
                    // the inventory.
                    if (axis.y < 0f)
                    {
                        _inventory.openInventory();
                    }
                    break;
                case MediatorState.INVENTORY:
                    _uiController.doInventorySelection(axis);
                    break;
                case MediatorState.MENU:
                    // In the menu, the sign of x moves a slider left or right; an x of exactly
                    // zero does neither.
                    if (axis.x < 0f)
                    {
                        _uiController.doSliderLeft();
                    }
                    if (axis.x > 0f)
                    {
                        _uiController.doSliderRight();
                    }
                    break;
                case MediatorState.PANEL:
                    break;
                case MediatorState.PANSHOT:
                    break;
            }
        }
    }

    #endregion SELECT

    #region CURSOR
	
    //CURSOR_AXIS
    public void doCursorCommands(Vector3 axis)
    {
        _doCursor = true;
        _cursorAxis = axis;
    }
	
	/// <summary>
	/// This hides the system cursor on every call and, unlike the other dispatchers, does not check
	/// _inputBlocked.
	/// </summary>
	private void cursorAxis(Vector3 axis)
    {
        Screen.showCursor = false;
		switch(_currentMediatorState)
	    {
	        case MediatorState.CUTSCENE:
	            break;
	        case MediatorState.DIARY:
                _uiController.updateCursorPosition(axis);
	            break;
	        case MediatorState.INGAME:
                _uiController.updateCursorPosition(axis);
                // In-game, auto-selection is refreshed before the perception controller receives
                // the new cursor position.
                _perceptionController.updateAutoSelection();
                _perceptionController.updateCursorPosition(axis);
	            break;
	        case MediatorState.INVENTORY:
                _uiController.updateCursorPosition(axis);
	            break;
	        case MediatorState.MENU:
                _uiController.updateCursorPosition(axis);
	            break;
	        case MediatorState.PANEL:
                _uiController.updateCursorPosition(axis);
	            break;
	        case MediatorState.PANSHOT:
	            break;
        }
    }
	
	#endregion CURSOR
	
	#region CHANGE-STATE
	
	/// <summary>
    /// Aenderung aller Parameter beim Statewechsel.
    /// </summary>
    /// <param name="inState">Neuer State</param>
    private void changeMediatorState(MediatorState inState)
    {
        // The body runs only on an actual change, so selectors are not reset on every tick while
        // the state stays the same.
        if(_currentMediatorState != inState)
        {
            _currentMediatorState = inState;
            switch(_currentMediatorState)
            {
                case MediatorState.CUTSCENE:
                    break;
                case MediatorState.MENU:
                    Manager.ctrlPlayerCam.setScreenFade(0f);
                    _uiController.changeSelector(_menu.getMenuSelector());
                    break;
                case MediatorState.INGAME:
                    Manager.uiController.mouseDisplayController.changeCursor(CursorType.NORMAL);
                    _uiController.changeSelector(_uiController.getIngameSelector());
                    _perceptionController.forceAutoSelection();
	                break;
                case MediatorState.INVENTORY:
                    _uiController.changeSelector(_inventory.getInventorySelector());
                    break;
                case MediatorState.DIARY:
                    _uiController.changeSelector(_diary.getSelector());
	                break;
                case MediatorState.PANEL:
                // Entering PANEL with no current panel leaves the previous selector in place.
                if(Manager.currentPanel != null)
                {
                    _uiController.changeSelector(Manager.currentPanel.getSelector());
                }
                    break;
	            case MediatorState.PANSHOT:
                    // Entering a pan shot releases any item the player holds.
                    if (Manager.player.isHasItemAtHand())
                    {
                        _uiController.dropItem();
                    }
                    break;
            }
        }
	}
	
	#endregion CHANGE-STATE
}
