/*
 * Drives the game as a coroutine state machine keyed on Manager.state. Awake builds the Manager
 * subsystems in dependency order, and Start launches FSM. FSM fires the state-changed event, runs
 * the coroutine whose method name equals the current state, and loops when that coroutine returns.
 * Most state coroutines tick their own set of controller lists once per frame until the state
 * changes and nothing holds them open, then do their exit work. Lists are walked backwards so null
 * slots left by unhooked finite controllers can be removed mid-walk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Gameloop : MonoBehaviour, ILockable {
	
	public bool _running = true;

	private ILock _ingameShutter;
	private List<ILock> _locks = new List<ILock>();

	public void Awake () {
		// Creates the logger, localisation and settings objects before any init; settings.init
		// runs before localisation.init, which reads settings.languageID.
		Manager.setupManager();
		Manager.logger.init();
		Manager.settings.init();
		Manager.localisation.init();
		_ingameShutter = Manager.shutterIngame;
	}
	
	public void Start () {
		StartCoroutine ( FSM () );
	}

	private IEnumerator FSM () {
		while (_running) {
			Manager.fireStateChanged ();
			// StartCoroutine with a string finds the method by name on this component, so each
			// Gamestate value needs a matching IEnumerator here; SAVELOAD, for example, returns
			// after one frame and FSM re-enters it while the state stays SAVELOAD.
			yield return StartCoroutine ( Manager.state.ToString() );
		}
	}
	
	private IEnumerator START () {
		Manager.logger.info ("Enter state START...", this);
		
		// With no onlineActivation the menu opens at once; otherwise it opens only once
		// checkActivation returns true.
		if (Manager.onlineActivation == null) {
			Manager.state = Gamestate.PAUSE;
		} else if (Manager.onlineActivation.checkActivation()) {
			Manager.state = Gamestate.PAUSE;
		}

		yield return null;
		// Stays in the loop while any lock is held even after the state changes, so the next state
		// starts only once every lock is released.
		while (Manager.state == Gamestate.START || isLocked()) {
			if (Manager.onlineActivation.checkActivation()) {
				Manager.state = Gamestate.PAUSE;
			}
			tickController ( Manager.inputReceiverControllers );
			tickController ( Manager.inputMediatorController );
			yield return null;
		}
		yield return null;
	}
	
	private IEnumerator CUTSCENE () {
		Manager.logger.info ("Enter state CUTSCENE...", this);

		yield return null;

		Manager.uiController.mouseDisplayController.changeCursor(CursorType.NONE);
		
		while ( Manager.state == Gamestate.CUTSCENE || isLocked()) {
			Manager.uiController.mouseDisplayController.changeCursor(CursorType.NONE);
			
			tickController ( Manager.effectControllers );
			tickController ( Manager.nscControllers );
			tickController ( Manager.triggerControllers );
			tickController ( Manager.menuTriggerControllers );
			tickController ( Manager.soundControllers );
			tickController ( Manager.inputReceiverControllers );
			tickController ( Manager.inputMediatorController );
			
			yield return null;
		}
		
		Manager.uiController.mouseDisplayController.changeCursor(CursorType.NORMAL);
		
		yield return null;
		
	}
	
	private IEnumerator LOOP () {
		Manager.logger.info ("Enter state LOOP...", this);
		Manager.uiController.changeSelector( Manager.uiController.getIngameSelector () );
		// Only the ingame shutter holds this state open; locks added through addLock are not
		// checked here.
		while (Manager.state == Gamestate.LOOP || _ingameShutter.getLocked()) {
			tickController ( Manager.playerControllers );
			tickController ( Manager.uiController );
			tickController ( Manager.inventoryController );
			tickController ( Manager.inputReceiverControllers );
			tickController ( Manager.speechBubbleController );
			tickController ( Manager.effectControllers );
			tickController ( Manager.nscControllers );
			tickController ( Manager.soundControllers );
			tickController ( Manager.inputReceiverControllers );
			tickController ( Manager.inputMediatorController );
			tickController ( Manager.triggerControllers );
			tickController ( Manager.menuTriggerControllers );
			tickController ( Manager.panelControllers );
			yield return null;
		}
		
		// Before leaving, shuts all panels and keeps ticking panel controllers until they report
		// shut, then closes an open inventory.
		Manager.shutterPanels.shutAllDown ();
		while ( !Manager.shutterPanels.allShut () ) {
			tickController ( Manager.panelControllers );
			yield return null;
		}
		
		if ( Manager.inventory.inventoryState != InventoryState.CLOSED ) {
			Manager.inventoryController.closeInventory ();
		}
		
		yield return null;
	}
	
	private IEnumerator PAUSE () {
		Manager.logger.info ("Enter state PAUSE...", this);
		Manager.guiCamera.changeState(GUICamera.GUICamState.Menuview);
		Manager.menu.enterMenu ();
		Manager.menu.playMenuMusic ();
		yield return null;
		while (Manager.state == Gamestate.PAUSE || isLocked()) {
			tickController ( Manager.uiController );
			tickController ( Manager.inputReceiverControllers );
			tickController ( Manager.effectControllers );
			tickController ( Manager.inputReceiverControllers );
			tickController ( Manager.inputMediatorController );
			tickController ( Manager.soundControllers );
			tickController ( Manager.menuTriggerControllers );
			yield return null;
		}
		Manager.menu.stopMenuMusic ();
	}
	
	private IEnumerator SAVELOAD () {
		yield return null;
	}
	
	private IEnumerator END () {
		Manager.logger.info ("Enter state END...", this);
		yield return null;
		while (Manager.state == Gamestate.END || isLocked()) {
			yield return null;
		}
		yield return null;
	}
	
	private void tickController (List<CtrlFinite> ctrls) {
		// Walks backwards so RemoveAt(i) only shifts entries already visited; nulls come from
		// Manager.setFiniteControllerNull, which blanks a slot instead of removing it.
		for (int i=ctrls.Count-1;i>=0;i--) {
			if (ctrls[i] == null) {
				ctrls.RemoveAt(i);
			} else {
				tickController (ctrls[i]);
			}
		}	
	}
	
	private void tickController (List<CtrlBase> ctrls) {
		for (int i=ctrls.Count-1;i>=0;i--) {
			if (ctrls[i] == null) {
				ctrls.RemoveAt(i);
			} else {
				tickController (ctrls[i]);
			}	
		}		
	}
	
	private void tickController (CtrlBase ctrl) {
		if (ctrl != null) {
			ctrl.tick ();
		} else {
			Manager.logger.error ("Controller is missing.", this);
			Debug.LogError ("Controller is missing.");
		}
	}
	
	public void addLock (ILock l) {
		// A lock is registered at most once; isLocked is true while any registered lock reports
		// locked, and false for an empty list.
		if (!_locks.Contains (l)) {
			_locks.Add (l);	
		}
	}

	public bool isLocked() {
		foreach (ILock l in _locks) {
			if (l.getLocked ()) {
				return true;	
			}
		}
		return false;
	}
	
	public void removeLock (ILock l) {
		_locks.Remove (l);	
	}
}
