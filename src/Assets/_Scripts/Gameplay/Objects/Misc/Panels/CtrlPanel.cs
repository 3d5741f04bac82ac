/*
 * Slides a GUI panel between off-screen and on-screen points in front of the GUI camera. open and
 * close only record a request. Each tick, checkOpen acts on that request once no slide is running,
 * and startTransition swaps the UI selector, sets the current panel and starts an eased slide that
 * ticked then advances. Outside the LOOP game state, an open panel is closed unless the in-game
 * shutter is locked.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class CtrlPanel : CtrlBase, IShuttable {
	
	public Transform panelTransform;
	public Vector2 positionOnScreen = Vector2.zero;
	public Vector2 positionOffScreen = Vector2.zero;
	
	public List<UIElement> uiElements = new List<UIElement>();//add in inspector
	public float transitionDuration = 1.0f;//add in inspector
	
	private bool _isOpen = false;
	private bool _requestOpen = false;
	private bool _forceClose = false;
	
	private bool _transition = false;
	private float _panelDepth = 3f;
	private Vector3 _transitionTarget = Vector3.zero;
	private Vector3 _transitionStart = Vector3.zero;
	private float _transitionTime = 0;
	/// <summary>
	/// Start points this selector at the uiElements list itself, so the inventory and diary toggles
	/// are added to that list.
	/// </summary>
	private Selector<UIElement> _selector = new BasicSelector<UIElement>();
	private Selector<UIElement> _gotoSelector;
	private SmoothType _smoothType = SmoothType.BERP;
	
	private void Start() {
		_selector.setSelectables(uiElements);
		_selector.addSelectable(Manager.inventory.inventoryToggle);
		_selector.addSelectable(Manager.diary.diaryToggle);
		
		Manager.panelControllers.Add(this);
		Manager.shutterPanels.addShuttable(this);
		startHook();
	}
	
	public override void started() {
		if (panelTransform != null) {
			panelTransform.position = Manager.guiCamera.transform.position + new Vector3(positionOffScreen.x, positionOffScreen.y, _panelDepth);
		}
	}
	
	public override void ticked() {
		checkOpen();
		if (_transition) {
			// Progress grows by deltaTime/transitionDuration, e.g. by 0.04 per 0.02 s tick for a
			// 0.5 s duration. Once progress passes 1, or if the duration is not positive, the
			// panel snaps to the target.
			if (_transitionTime <= 1 && transitionDuration > 0) {
				_transitionTime += Time.deltaTime / transitionDuration;
				panelTransform.position = _transitionStart + (_transitionTarget - _transitionStart) * HelperFunctions.smoothMovement(_smoothType, 0, 1, _transitionTime);
			}
			else {
				panelTransform.position = _transitionTarget;
				_transitionTime = 0;
				_transition = false;
			}
		}
	}
	
	/// <summary>
	/// Sets the state the panel should assume
	/// </summary>
	public void open() {
		_requestOpen = true;
	}
    
	/// <summary>
	/// Sets the state the panel should assume
	/// </summary>
	public void close() {
		_requestOpen = false;
	}
	
	private void checkOpen() {
		if (panelTransform != null) {
			_forceClose = (Manager.state != Gamestate.LOOP) && !Manager.shutterIngame.getLocked();
			// Changes start only between slides, so a request made mid-slide is taken up after the
			// slide ends. Clearing the request keeps a forced close closed.
			if (!_transition && (_forceClose && _isOpen)) {
				_requestOpen = false;
				startTransition(false);
			}
			else if (!_transition && _isOpen != _requestOpen) {
				startTransition(_requestOpen);
			}
		}
		else {
			Debug.LogError("PanelTransform is null");
			Manager.logger.error("PanelTransform is null", this);
		}
	}
	
	private void startTransition(bool requestState) {
		if (requestState) {
            Manager.perceptionController.forceDeselection();
			// The selector that was active before opening is kept here and restored when the panel
			// closes.
			_gotoSelector = Manager.uiController.changeSelector(_selector);
			Manager.currentPanel = this;
			_transitionTarget = Manager.guiCamera.transform.position + new Vector3(positionOnScreen.x, positionOnScreen.y, _panelDepth);
		}
		else {
			Manager.uiController.changeSelector(_gotoSelector);
			Manager.currentPanel = null;
			_transitionTarget = Manager.guiCamera.transform.position + new Vector3(positionOffScreen.x, positionOffScreen.y, _panelDepth);
		}
		_transitionStart = panelTransform.position;
		// The state flips as the slide begins, so isOpen stays true for the whole slide in either
		// direction.
		_isOpen = requestState;
		_transition = true;
	}
	
	public Selector<UIElement> getSelector() {
		return _selector;
	}

	public bool isOpen() {
		return _isOpen || _transition;
	}

	public void shutDown() {
		_forceClose = true;
		_requestOpen = false;
	}

    public bool isShut()
    {
        return !_isOpen && !_transition;
    }
	
	public virtual void stopControlledSystem() {
	}
	
	public virtual void startHook() {
	}
}
