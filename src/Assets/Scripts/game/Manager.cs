/*
 * Holds the global game state and shared references as static members that other scripts read and
 * write. The state setter keeps previousState for code that returns from a temporary state.
 * Listeners of stateChanged hear about a state only when Gameloop calls fireStateChanged on
 * entering it. setupManager must run before any subsystem init, and Gameloop ticks the controller
 * lists defined here each frame. Finite controllers are hooked into one of two trigger lists and
 * unhook through their finished event, which blanks their slot for Gameloop to remove.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Manager {

	// ------------------------------------
	// Gameloop-Bar
	// ------------------------------------
	
	// Game States
	private static Gamestate _state = Gamestate.START;

	public static Gamestate state { 
		get {
			return _state; 
		} 
		set { 
			// previousState moves only on a real change: PAUSE, LOOP, then CUTSCENE leaves it at
			// LOOP, and setting CUTSCENE again keeps it at LOOP.
			if (value != Manager._state) { 
				previousState = Manager._state;
			}
			Manager._state = value; }
	}
	
	/// <summary>
	/// Reads PAUSE until the state first changes; the first change away from START sets it to
	/// START.
	/// </summary>
	public static Gamestate previousState = Gamestate.PAUSE;
	
	// ------------------------------------
	// Event Delegates
	// ------------------------------------
	
	public delegate void EventHandler(Gamestate newState);
	public static event EventHandler stateChanged = (Gamestate a) => {};
	
	public delegate void EventResetGame();
	/// <summary>
	/// Both events start with an empty handler so they can be raised without subscribers.
	/// </summary>
	public static event EventResetGame eResetGame = () => {};
	
	// State is a static field, but a FSM should only listen to itself. So state changes need to be thrown by the game loop, not by making state property.
	public static void fireStateChanged () {
		stateChanged (Manager.state);
	}
	
	// ------------------------------------
	// Player Object
	// ------------------------------------
	
	public static Player player;
	public static Menu menu;
	public static CutscenePlayer cutscenePlayer;
	public static SceneLoader sceneLoader;
	public static Inventory inventory;
	public static CtrlPlayerCamera ctrlPlayerCam;

	// ------------------------------------
	// GUI Camera Object
	// ------------------------------------
	
	public static GUICamera guiCamera;
	
	public static SaveGameData saveGameData;
	
	public static Diary diary;
	
	public static ItemData itemData;
	
	
	// ------------------------------------
	// Online
	// ------------------------------------
	
	public static Feedback feedback;
	
	public static OnlineActivation onlineActivation;


	// ------------------------------------
	// Setup Proccess
	// ------------------------------------

	public static void setupManager () {
		// Only constructs the three subsystems; Gameloop.Awake calls their init methods
		// afterwards.
		Manager.logger = new Logger();
		Manager.localisation = new Localisation ();
		Manager.settings = new Settings ();
	}


	// ------------------------------------
	// Subsystems
	// ------------------------------------
	
	// Logger
	public static Logger logger;
	
	// Localisation
	public static Localisation localisation;
	
	// Settings
	public static Settings settings;
	
	// ------------------------------------
	// UI
	// ------------------------------------
	
	// Controllers
	public static CtrlSpeechBubbles speechBubbleController;
	public static CtrlInventory inventoryController;
	public static CtrlUI uiController;
	public static CtrlPerception perceptionController;
	public static CtrlPlayerMovement playerMovementController;
	public static CtrlInputMediator inputMediatorController;
	public static CtrlPopup popupController;
	
	// Shutters
	public static ShutterIngame shutterIngame = new ShutterIngame ();
	/// <summary>
	/// Created when Manager is first used, unlike most reference fields here, which stay null until
	/// a scene script assigns them.
	/// </summary>
	public static Shutter shutterPanels = new ShutterPanels ();
	
	// Panels
	public static PanShot currentPanShot = null;
	public static CtrlPanel currentPanel = null;
	
	
	// ------------------------------------
	// Trigger List
	// ------------------------------------
	
	public static List<CtrlFinite> triggerControllers = new List<CtrlFinite>();
	public static List<CtrlFinite> menuTriggerControllers = new List<CtrlFinite>();
	

	// ------------------------------------
	// Ticking Controllers List
	// ------------------------------------
	
	public static List<CtrlBase> playerControllers = new List<CtrlBase>();
	public static List<CtrlBase> effectControllers = new List<CtrlBase>();
	public static List<CtrlBase> nscControllers = new List<CtrlBase>();
	public static List<CtrlBase> soundControllers = new List<CtrlBase>();
	public static List<CtrlBase> inputReceiverControllers = new List<CtrlBase>();
	public static List<CtrlBase> panelControllers = new List<CtrlBase>();


	// ------------------------------------
	// Managing Methods
	// ------------------------------------
	
	public static void hookFiniteController (CtrlFinite ctrl, FinitControllerLists toList) {
		// A controller already hooked is ignored, so through this method it sits in at most one
		// list once; removing before adding keeps a single finished subscription.
		if (ctrl != null && ctrl.getHookedList() == FinitControllerLists.None) {
			ctrl.isTicking = true;
			ctrl.finished -= unhookFiniteController;
			ctrl.finished += unhookFiniteController;
			ctrl.setHookedList(toList);
			// Any other toList adds the controller to no list, though it is still marked ticking
			// and subscribed.
			switch (toList) {
				case FinitControllerLists.Game:
					triggerControllers.Add (ctrl);
					break;
				case FinitControllerLists.Menu:
					menuTriggerControllers.Add (ctrl);
					break;								
			}
		}
	}
	
	public static void unhookFiniteController (CtrlFinite ctrl) {
		ctrl.isTicking = false;
		switch (ctrl.getHookedList()) {
			case FinitControllerLists.Game:
				setFiniteControllerNull (ctrl, triggerControllers);
				break;
			case FinitControllerLists.Menu:
				setFiniteControllerNull (ctrl, menuTriggerControllers);
				break;
			default:
				logger.error ("Finite Controller not in trigger list", ctrl);
				break;
		}
	}
	
	private static void setFiniteControllerNull (CtrlFinite ctrl, List<CtrlFinite> inList) {
		int index = inList.IndexOf (ctrl);
		if (index >= 0) {
			// Sets the slot to null rather than removing it, so a list being walked by
			// Gameloop.tickController keeps its indices; the tick loop removes the null later.
			inList[index] = null;
			ctrl.setHookedList(FinitControllerLists.None);
		} else {
			logger.error ("Finite Controller not in trigger list", ctrl);
		}
	}

	public static void hookTriggerController (CtrlFinite ctrl) {
		hookFiniteController (ctrl, FinitControllerLists.Game);
	}
	
	public static void hookMenuTriggerController (CtrlFinite ctrl) {
		hookFiniteController (ctrl, FinitControllerLists.Menu);
	}

	// ------------------------------------
	// Game procedures
	// ------------------------------------

	public static void resetGame () {	
		GameObject mainContainer = GameObject.FindGameObjectWithTag("MainContainer");
		// Needs an object tagged MainContainer in the scene; without one, mainContainer is null
		// and this line throws.
		player.transform.parent = mainContainer.transform;
		sceneLoader.resetLoadedLevels();
		saveGameData.resetIndexer();
		menu.resetMenu();
		// The state becomes PAUSE before eResetGame fires, so reset listeners already see the menu
		// state.
		state = Gamestate.PAUSE;
		LightmapSettings.lightmaps = new LightmapData[0];
		Resources.UnloadUnusedAssets();
		// trigger events
		eResetGame ();
	}

}
