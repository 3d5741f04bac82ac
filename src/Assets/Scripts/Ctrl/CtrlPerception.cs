using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// The Perception, that is responsible to handle raycasting in the level
/// </summary>
[RequireComponent(typeof(CtrlPerceptionDialog))]
public class CtrlPerception : CtrlBase {

    /// <summary>
    /// Radius of the overlap sphere that refills the nearby list each tick. Both states also use
    /// nearbyRange - 2 as a reach limit, which is 8 units at the default of 10.
    /// </summary>
    public float nearbyRange = 10f;
    public LayerMask interactionLayers;
    /// <summary>
    /// Layers that block the line from an object to the camera in isObjectVisible. The mouse ray
    /// also hits them, so a blocker in front of an object takes the hit.
    /// </summary>
    public LayerMask interactionBlockLayers;

    // States
    private PerceptionState _currentState;
    private PerceptionState _controllerState;
    private PerceptionState _mouseState;
    // States end

    // close by objects
    private List<InteractionObject> _nearbyList;

    // selector
    private Selector<InteractionObject> _selector;

    // component: dialog
    private CtrlPerceptionDialog _perceptionDialog;

    // hotspot
    private PerceptionHotspot _perceptionHotspot;

    // interaction
    private PerceptionInteraction _preceptionInteraction;

    // HeadLookController
    private HeadLookController _headLookController;

    private bool _hotspotMode;

    // Init variables
    public void Awake() {
        // Registered in Awake, so Manager holds this controller before any Start runs.
        Manager.perceptionController = this;

        Manager.playerControllers.Add(this);
    }

    // Find components and init vars
    public void Start () {
        // The selector and nearby list exist only from here on. Before Start, getSelector() and
        // getNearbyList() return null.
        _selector = new BasicSelector<InteractionObject>();
        _nearbyList = new List<InteractionObject>();

        _controllerState = new PerceptionStateController();
        _mouseState = new PerceptionStateMouse();

        _perceptionDialog = GetComponent<CtrlPerceptionDialog>();
        _headLookController = GetComponent<HeadLookController>();

        // init currentState
        changeState(Manager.settings.controllerEnabled ? _controllerState : _mouseState);

        // Register Event Handler
        _selector.elementSelected -= selected;
        // Each handler is removed before it is added, so it is never registered twice.
        _selector.elementSelected += selected;
        
        _selector.elementDeselected -= deselected;
        _selector.elementDeselected += deselected;

        Manager.settings.eInputChange -= inputChangedHandler;
        Manager.settings.eInputChange += inputChangedHandler;

        Manager.eResetGame -= resetSelector;
        Manager.eResetGame += resetSelector;
    }

    /// <summary>
    /// Assigns a new list rather than clearing the old one. A reference obtained earlier from
    /// getNearbyList keeps the old contents.
    /// </summary>
    private void resetSelector() {
        _selector.removeAllSelectables();
        _nearbyList = new List<InteractionObject>();
    }

/******************************************************************************
 * 
 *  PUBLIC INTERACTION METHODS
 *
*******************************************************************************/

    /// <summary>
    /// PerceptionManager: Do selection, depending on the axis
    /// </summary>
    /// <param name="axis">The axis to select along</param>
    public void doSelection(Vector3 axis)
    {
        // With a selection, the selector moves from it along the axis. Without one, the search
        // starts at the player's screen position.
        if (getSelector().hasSelection())
        {
            getSelector().doAxisSelection(axis);
        }
        else
        {
            getSelector().doAxisSelection(axis, Camera.main.WorldToScreenPoint(transform.position));
        }  
    }

    public void doInteraction()
    {
        // Needs a PerceptionInteraction that has registered itself through
        // setPerceptionInteraction.
        _preceptionInteraction.interact();
    }

    public void setPerceptionHotspot(PerceptionHotspot inPerceptionHotspot)
    {
        _perceptionHotspot = inPerceptionHotspot;
    }

    public PerceptionHotspot getPerceptionHotspot()
    {
        return _perceptionHotspot;
    }

    public void setPerceptionInteraction(PerceptionInteraction inPerceptionInteraction)
    {
        _preceptionInteraction = inPerceptionInteraction;
    }

    public PerceptionInteraction getPerceptionInteraction()
    {
        return _preceptionInteraction;
    }

/******************************************************************************
 * 
 *  Event handlers, registered in Start()
 *
*******************************************************************************/

    private void inputChangedHandler(Settings settings) {
        if (settings.controllerEnabled) {
            changeState(_controllerState);
        } else {
            changeState(_mouseState);
        }
    }

    // Event handler for selector, object selected
    private void selected(InteractionObject obj) {
        // Order: the look-at dialog starts, the head turns to the object, then the cursor
        // indicator updates.
        _perceptionDialog.doDialog(obj);
        if (_headLookController != null) {
            _headLookController.targetTransform = obj.transform;
        }
        _currentState.updateInteractionIndicator(this, obj);
    }

    // Event handler for selector, object deselected
    private void deselected(InteractionObject obj) {
        _perceptionDialog.doDialog(null);
        _currentState.updateInteractionIndicator(this, null);

        // updateHighlights only visits nearby objects. An object that has already left the nearby
        // list is reset here instead.
        if (!_nearbyList.Contains(obj) && obj != null) {
            obj.getHighlighter().setHighlight(HighlightType.NORMAL);
        }

        if (_headLookController != null) {
            _headLookController.targetTransform = _headLookController.standardTransform;
        }
    }

/******************************************************************************
 * 
 *  State methods: update,change or reset...
 *
*******************************************************************************/

    private void changeState(PerceptionState newState) {
        _currentState = newState;
    }

    /// <summary>
    /// Fills NearbyList, so we have all objects near in a list
    /// </summary>
    private void updateNearbyList() {
        // Cleared and refilled every tick. Only colliders with an InteractionObject on the same
        // GameObject count.
        _nearbyList.Clear();

        var objectsInRange = Physics.OverlapSphere(transform.position, nearbyRange, interactionLayers);

        // iterate over overlapping objects and add... if they are interaction objects!
        foreach (var col in objectsInRange) {
            InteractionObject obj = col.GetComponent<InteractionObject>();
            if (obj != null) {
                _nearbyList.Add(obj);
            }
        }
    }

/******************************************************************************
 * 
 *  PUBLIC VOID TICK()
 *
*******************************************************************************/

    override public void ticked() {
        // get close by objects
        updateNearbyList();

        // update selectables list
        _currentState.updateSelectables(this);

        // update highlight list
        _currentState.updateHighlights(this);
    }

/******************************************************************************
 * 
 *  Selection methods: update selection
 *
*******************************************************************************/

    /// <summary>
    /// Selects the nearest selectable object in the level.
    /// </summary>
    public void selectNearest() {
        // Ties in distance keep the object found first, because the test is a strict <. If nothing
        // qualifies, nearest stays null and the selection is cleared.
        InteractionObject nearest = null;
        // Select next object
        foreach (InteractionObject obj in getSelector().getSelectables()) {
                        
            // Find nearest
            if ((nearest == null ||
                    Vector3.Distance(obj.transform.position, transform.position)
                    < Vector3.Distance(nearest.transform.position, transform.position)
            )) {
                //decline the player, if the player has no item at hand
                if( !(obj.tag == "Player" && !Manager.player.isHasItemAtHand()))
                   nearest = obj;
            }
        }
        getSelector().doElementSelection(nearest);
    }

    /// <summary>
    /// PerceptionModes/VivilomaticKey: Forces selection of a selectable.
    /// </summary>
    /// <param name="element">The element to be selected</param>
    public void forceElementSelection(InteractionObject element) {
        // Elements that are not in the current selectables are ignored without notice.
        if (_selector.getSelectables().Contains(element)) {
            _selector.doElementSelection(element);
        }
    }

    /// <summary>
    /// PerceptionModes/VivilomaticKey: Forces deselection
    /// </summary>
    public void forceDeselection() {
        _selector.doElementSelection(null);
    }

    /// <summary>
    /// PerceptionManager: Calls updateAutoSelection in current state
    /// </summary>
    public void forceAutoSelection() {
        // forced = true skips the standing-still check in the controller state.
        _currentState.updateAutoSelection(this, true);
    }

    /// <summary>
    /// PerceptionModes: Calls PerceptionState:updateAutoSelection
    /// </summary>
    public void updateAutoSelection() {
        
        _currentState.updateAutoSelection(this);
    }

    /// <summary>
    /// PerceptionManager: Sets the associated hit position, so selection is
    /// based upon the current value
    /// </summary>
    /// <param name="axis">The coordinates of the mouse in screenspace-coordinates</param>
    public void updateCursorPosition(Vector3 axis) {
        _currentState.setMousePosition(axis);
        // The indicator is refreshed only while something is selected.
        if(_selector.hasSelection()) {
        	_currentState.updateInteractionIndicator(this, _selector.getSelected());
		}
    }

/******************************************************************************
 * 
 *  Perception State Getter:
 *
*******************************************************************************/

    /// <summary>
    /// Checks whether a given object is in range of the player
    /// </summary>
    /// <param name="obj">The object to check for</param>
    /// <returns>True if object in range, false if not (yet)</returns>
    public bool isObjectInRange(InteractionObject obj) {
    	// uses the range collider of the object, or its touch range around the player
		if(obj.getRangeCollider() != null) {
			// bounds is the collider's world axis-aligned box, so a rotated collider tests a
			// larger box than its shape.
			return obj.getRangeCollider().bounds.Contains(transform.position);
		} else {
			// Strict comparison: at a distance exactly equal to the touch range, the object is out
			// of range.
			return obj.getTouchRange() > Vector3.Distance(obj.transform.position, transform.position);
		}
    }

    /// <summary>
    /// Checks wether an object is visible
    /// </summary>
    /// <param name="obj">The object so check for</param>
    /// <returns>True, if object is visible, false if not (yet)</returns>
    public bool isObjectVisible(InteractionObject obj) {
        // Casts from the object toward the camera over their exact distance. Any block-layer hit
        // hides the object. Without a main camera, every object counts as visible.
        if (Camera.main != null &&
            Physics.Raycast(obj.transform.position, Camera.main.transform.position - obj.transform.position,
                            Vector3.Distance(obj.transform.position, Camera.main.transform.position), interactionBlockLayers)) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Accessor to nearby list, returns the list of nearby objects
    /// </summary>
    /// <returns>List of nearby objects</returns>
    public List<InteractionObject> getNearbyList() {
        // Returns the live list, which changes on every tick.
        return _nearbyList;
    }
    
    /// <summary>
    /// Accessor to selector, used by StateController and StateKeyboard
    /// to access methods for selection
    /// </summary>
    /// <returns>The selector in use</returns>
    public Selector<InteractionObject> getSelector() {
        return _selector;
    }

    /// <summary>
    /// Accessor to dialog, used by perceptionController
    /// </summary>
    /// <returns>The dialog in use</returns>
    public CtrlPerceptionDialog getDialog() {
        return _perceptionDialog;
    }

    public bool getHotspotMode() {
        return _hotspotMode;
    }

    public void setHotspotMode(bool mode) {
        _hotspotMode = mode;
    }

    /// <summary>
    /// Makes sure an object is deselected and its highlighter is turned off. Use this before destroying it.
    /// </summary>
    public void killInteractionObject(InteractionObject obj) {
        if (obj != null) {
            // Deselection comes first, so the NONE set afterwards is the highlight that remains.
            if (getSelector().getSelected() == obj) {
                getSelector().doElementSelection(null);
            }
            if (obj.hasHighlighter()) {
                obj.getHighlighter().setHighlight(HighlightType.NONE);
            }
        }
    }
}
