// The boot scene, built out of the game's own components with plain values: what Unity's scene file would hold.
// The host starts it; the tests build it too.
using System;
using System.Collections;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine;

public static class BootScene {

	/// Clears the engine and the game's static state, then builds the boot scene (Awake runs once it all stands).
	public static void Build (string dataPath) {
		// Engine.Reset comes before resetStatics and everything else, so the scene starts from a
		// cleared engine; Build can therefore be called again, as the tests do, without objects
		// left over from the previous build.
		Engine.Reset ();
		resetStatics ();
		// The data path is set before the scene begins and before any component is added, so
		// anything that reads it while the scene is built or woken sees the given path.
		Application.dataPath = dataPath;
		Engine.BeginScene ();
		build ();
		Engine.EndScene ();
		// Stores build under "main" in Engine.levelBuilders, so the engine can run the same
		// construction again for that level name; build clears roots itself, so a rerun starts a
		// fresh list.
		Engine.levelBuilders["main"] = build;
	}

	// the game keeps its hub and singletons in static fields: a new scene starts them afresh, as a new player process would
	static void resetStatics () {
		// Generic type definitions are skipped because reading a static field of an open generic
		// type through reflection throws; every other type in the game's assembly is visited.
		foreach (var type in typeof (Manager).Assembly.GetTypes ().Where (t => !t.IsGenericTypeDefinition))
			foreach (var f in type.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
				// Constants, readonly fields and value-type fields (numbers, enums, structs) keep
				// their values, so only reference-typed static fields are reset below.
				if (f.IsLiteral || f.IsInitOnly || f.FieldType.IsValueType) continue;
				// After the delegate case, lists are emptied in place, so anything holding the
				// same list sees it empty. Other objects that are not Unity objects and have a
				// parameterless constructor are replaced by a fresh instance of their runtime
				// type. Everything else, Unity objects and null values included, is set to null.
				object value = f.GetValue (null);
				// A delegate field that backs a static event of the same name gets a do-nothing
				// delegate from nothing, so invoking it has no effect; any other delegate field
				// becomes null.
				if (typeof (Delegate).IsAssignableFrom (f.FieldType))
					f.SetValue (null, type.GetEvent (f.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic) == null ? null : nothing (f.FieldType));
				else if (value is IList list) list.Clear ();
				else if (value != null && !(value is UnityEngine.Object) && value.GetType ().GetConstructor (Type.EmptyTypes) != null)
					f.SetValue (null, Activator.CreateInstance (value.GetType ()));
				else f.SetValue (null, null);
			}
		// The loop left value-type fields alone, so the game states are set explicitly here: START
		// now, with PAUSE as the previous state.
		Manager.state = Gamestate.START;
		Manager.previousState = Gamestate.PAUSE;
		// menuState is private, so it is reached by reflection; the boot scene starts the menu in
		// INTRO.
		typeof (Menu).GetField ("menuState", BindingFlags.Static | BindingFlags.NonPublic).SetValue (null, Menustate.INTRO);
	}
	/// <summary>
	/// Builds a lambda whose parameters copy the types of the delegate's Invoke and whose body is
	/// Expression.Empty. It is compiled to the given delegate type, so it fits delegates whose
	/// Invoke returns void.
	/// </summary>
	static Delegate nothing (Type type) {
		var ps = type.GetMethod ("Invoke").GetParameters ().Select (p => Expression.Parameter (p.ParameterType)).ToArray ();
		return Expression.Lambda (type, Expression.Empty (), ps).Compile ();
	}

	/// <summary>
	/// Holds every object that obj created without a parent during the current build. Objects
	/// reparented later stay in the list, which is why Root and saveObjects check for a null
	/// parent. Root also skips entries Unity reports as destroyed, and First throws if no root has
	/// that name.
	/// </summary>
	static readonly System.Collections.Generic.List<GameObject> roots = new System.Collections.Generic.List<GameObject> ();
	/// The boot scene's top object of that name (what a level's designer would pick in the scene).
	public static GameObject Root (string name) { return roots.First (r => r && r.name == name && r.transform.parent == null); }

	/// <summary>
	/// Only parentless objects are recorded in roots; a child is placed at its parent's origin.
	/// </summary>
	static GameObject obj (string name, GameObject parent = null, string tag = null) {
		var go = new GameObject (name);
		if (parent == null) roots.Add (go);
		if (parent != null) { go.transform.parent = parent.transform; go.transform.localPosition = Vector3.zero; }
		if (tag != null) go.tag = tag;
		return go;
	}
	// a chain step that has the player think a question mark
	static CtrlFiniteSay say (GameObject parent, string name, Speaker speaker) {
		// The bubble's sprite names match ones registered in build: the SB_Thinking corner names
		// in the bubble collection and QuestionMark_T in the content collection.
		var step = child<CtrlFiniteSay> (parent, name);
		step.speaker = speaker;
		step.bubble = new Bubble ("SB_Thinking", "QuestionMark_T");
		step.duration = 2;
		return step;
	}

	/// <summary>
	/// A parentless object, so it joins roots, placed at a world position.
	/// </summary>
	static Transform place (string name, Vector3 position) {
		var t = obj (name).transform;
		t.position = position;
		return t;
	}
	static T add<T> (GameObject go) where T : Component { return go.AddComponent<T> (); }
	/// <summary>
	/// Makes a named child object of parent and adds a T to it.
	/// </summary>
	static T child<T> (GameObject parent, string name) where T : Component { return add<T> (obj (name, parent)); }

	/// The GUI camera and everything it shows stand this high above the level, out of the player camera's way.
	public const float GuiHeight = 1000;

	static void build () {
		// Without this clear, a rebuild would keep the previous build's objects in roots, and the
		// save indexing at the end would pick them up.
		roots.Clear ();
		// the licence check first: its Start must run before Gameloop's first look at it
		var activation = add<OnlineActivation> (obj ("OnlineActivation"));
		activation.activationContainer = obj ("ActivationContainer", activation.gameObject);
		activation.nameMesh = child<tk2dTextMesh> (activation.gameObject, "UserName");

		obj ("MainContainer", null, "MainContainer");
		var audio = add<AudioController> (obj ("AudioController"));
		foreach (var category in new[] { "Music", "Interaction", "Jim", "Ambient", "Menu" })
			audio.AudioCategories.Add (new AudioCategory { Name = category });
		// Index 2 is "Jim" in the order just added, so the three step sounds go into that
		// category, each with a 0.4 long sub item.
		foreach (var steps in new[] { "steps_default", "steps_indoor", "steps_outdoor" })
			audio.AudioCategories[2].AudioItems.Add (new AudioItem { Name = steps, MinTimeBetweenPlayCalls = 0, subItems = { new AudioSubItem { ClipLength = 0.4f } } });
		// the ids the game's code plays by default, and the menu's music: blank placeholders
		foreach (var sound in new[] { "Interaction:take_cup", "Interaction:Interaction_01", "Interaction:crane_hit", "Interaction:pickUp_02",
			"Interaction:pickUp_03", "Jim:Jim_no", "Jim:Jim_wonder", "Jim:Jim_lookAt", "Jim:openBubble_01", "Menu:menu_01" })
			audio.AudioCategories.First (c => c.Name == sound.Split (':')[0]).AudioItems.Add (new AudioItem { Name = sound.Split (':')[1] });
		// Above, each id is split at the colon: "Jim:Jim_no" becomes item Jim_no in the category
		// named Jim, and First throws if no category has that name. Index 0 is "Music"; menu_music
		// is the name the menu asks for as its background music.
		audio.AudioCategories[0].AudioItems.Add (new AudioItem { Name = "menu_music", subItems = { new AudioSubItem { ClipLength = 60 } } });

		// the player
		LayerMask.layers["InteractivePlayer"] = 8;
		LayerMask.layers["Highlight"] = 9;
		LayerMask.layers["GUI"] = 10;
		LayerMask.layers["FadingObject"] = 11;
		LayerMask.layers["FadingObjectFaded"] = 12;
		var playerObject = obj ("Player", null, "Player");
		// Layer 8 is the one registered just above as InteractivePlayer.
		playerObject.layer = 8;
		var animation = add<Animation> (playerObject);
		// Movement clips loop; the action clips below play once.
		foreach (var clip in new[] { "idle", "walk", "walkUp", "walkDown", "idlecrouch" })
			animation.AddClip (new AnimationClip { name = clip, length = 1, wrapMode = WrapMode.Loop }, clip);
		foreach (var clip in new[] { "jim_takeItem", "jim_interact", "jim_nope", "jim_combine" })
			animation.AddClip (new AnimationClip { name = clip, length = 1, wrapMode = WrapMode.Once }, clip);
		add<SkinnedMeshRenderer> (obj ("Mesh", playerObject));
		add<HeadLookController> (playerObject);
		var speaker = add<Speaker> (playerObject);
		speaker.headbone = obj ("Head", playerObject).transform;
		// The head sits half a unit above the player's origin.
		speaker.headbone.localPosition = new Vector3 (0, 0.5f, 0);
		// the bubble templates and their sprite collections (the names the code asks for; a level adds its own)
		var bubbles = obj ("BubbleTemplates");
		// The templates' parent is inactive, so the bubble sprites under it stay out of play.
		bubbles.SetActive (false);
		speaker.speechBubble = sprite (bubbles, "bubble");
		add<BoxCollider> (speaker.speechBubble.gameObject);
		// The bubble's sprite collection lives on the inactive template parent itself; the content
		// sprite gets its own collection.
		speaker.speechBubble.Collection = add<tk2dSpriteCollectionData> (bubbles);
		// Registers the four corners, for example SB_Thinking_TL and SB_Thinking_BR.
		foreach (var corner in new[] { "_TL", "_TR", "_BL", "_BR" }) speaker.speechBubble.Collection.spriteNames.Add ("SB_Thinking" + corner);
		speaker.speechBubbleContent = sprite (bubbles, "content");
		speaker.speechBubbleContent.Collection = add<tk2dSpriteCollectionData> (speaker.speechBubbleContent.gameObject);
		speaker.speechBubbleContent.Collection.spriteNames.AddRange (new[] { "QuestionMark_T", "Antlike_ant_T", "Antlike_belly_normal_T",
			"Antlike_belly_ready_T", "Antlike_but_normal_T", "Antlike_but_ready_T", "Antlike_equal_T", "Antlike_head_filter_T",
			"Antlike_head_goggles_T", "Antlike_head_normal_T", "Antlike_head_ready_T", "Antlike_unequal_T" });
		var player = add<Player> (playerObject);
		player.interactionCollider = add<BoxCollider> (playerObject);
		add<Rigidbody> (playerObject).isKinematic = true;
		// the costume parts the mirror asks for, each a placeholder that wearing shows
		var costume = add<CharacterCostume> (playerObject);
		// Each part is an inactive child object named by its id, paired with that id in a
		// one-object array.
		costume.costumeParts = new[] { "blackwool", "blacktexture", "pilotgoggles", "fakefilter" }.Select (part => {
			var worn = obj (part, playerObject);
			worn.SetActive (false);
			return new CostumePart { itemId = part, itemObj = new[] { worn } };
		}).ToArray ();
		add<CtrlCostume> (playerObject).costume = costume;
		// footsteps that sound by the sound scape the player is in
		var agent = add<SoundScapeAgent> (playerObject);
		var footsteps = child<TravelingSound> (playerObject, "Footsteps");
		footsteps.soundScapeAgent = agent;
		footsteps.audioID = "steps_default";
		footsteps.typedSounds = new[] { SoundScapeType.DEFAULT, SoundScapeType.INDOOR, SoundScapeType.OUTDOOR }.Select (type => {
			var sound = child<SoundElement> (footsteps.gameObject, type.ToString ());
			// The id is built from the enum name, so INDOOR gives "steps_indoor"; these match the
			// step items added to the audio controller above.
			sound.audioID = "steps_" + type.ToString ().ToLower ();
			return new TypedSound { type = type, sound = sound };
		}).ToArray ();
		var walker = add<Walker> (playerObject);
		walker.walkSound = footsteps;
		walker.lookRotationTransform = obj ("Look", playerObject).transform;
		// 1 << 8 | 1 << 2 is 256 + 4 = 260: the player's own layer 8 and Unity's built-in Ignore
		// Raycast layer 2.
		walker.ignoreLayer = 1 << 8 | 1 << 2;
		add<CtrlPlayerMovement> (playerObject);
		var perception = add<CtrlPerception> (playerObject);
		// Both masks are 1 << 0 = 1, that is Unity's Default layer only.
		perception.interactionLayers = perception.interactionBlockLayers = 1 << 0;
		// This file adds no CtrlPerceptionDialog itself, so one must already be on the player at
		// this point; otherwise GetComponent yields null and the assignment throws.
		playerObject.GetComponent<CtrlPerceptionDialog> ().speaker = speaker;
		add<PerceptionHotspot> (playerObject).cameraOffset = new Vector3 (0, 1, -1);
		var interaction = add<PerceptionInteraction> (playerObject);
		// Two separate question-mark chains, one for each side, both spoken by the player's
		// Speaker.
		interaction.errorRangeBubbleLeftChain = say (playerObject, "tooFarLeft", speaker);
		interaction.errorRangeBubbleRightChain = say (playerObject, "tooFarRight", speaker);

		// the cameras
		var mainCamera = obj ("MainCamera", null, "MainCamera");
		add<Camera> (mainCamera);
		add<Cam> (mainCamera);
		var follow = add<CtrlPlayerCamera> (mainCamera);
		// The follow camera sits 1.5 units up and 4 back from its target.
		follow.offset = new Vector3 (0, 1.5f, -4);
		var guiCameraObject = obj ("GUICamera");
		var guiCam = add<Camera> (guiCameraObject);
		guiCam.orthographic = true;
		// With the default rotation the camera looks along +z, so it stands 10 units in front of
		// the menu, UI and inventory, which are placed at z 0 to 1 around the same height.
		guiCameraObject.transform.position = new Vector3 (0, GuiHeight, -10);
		var guiCamera = add<GUICamera> (guiCameraObject);
		// Every public Cutscene field of GUICamera, except activeTransition, gets its own child
		// Cutscene named after the field; activeTransition stays unset.
		foreach (var field in typeof (GUICamera).GetFields ().Where (f => f.FieldType == typeof (Cutscene) && f.Name != "activeTransition"))
			field.SetValue (guiCamera, child<Cutscene> (guiCameraObject, field.Name));
		guiCamera.transitionGameTarget = obj ("GameTarget", guiCameraObject).transform;
		guiCamera.transitionGameTargetPos_169 = obj ("GameTarget169", guiCameraObject).transform;
		guiCamera.transitionGameTargetPos_43 = obj ("GameTarget43", guiCameraObject).transform;
		add<CtrlGUICamera> (guiCameraObject);

		// the menu
		var menuObject = obj ("Menu");
		menuObject.transform.position = new Vector3 (0, GuiHeight, 0);
		var menu = add<Menu> (menuObject);
		menu.menuBackgroundMusic = "menu_music";
		// after the intro level is loaded: the screen fades in and the player gets control
		var afterIntro = add<CtrlFiniteSequence> (obj ("AfterIntro"));
		afterIntro.actions.Add (child<FadeCamera> (afterIntro.gameObject, "fadeIn"));
		afterIntro.actions.Add (child<EnableInput> (afterIntro.gameObject, "enableInput"));
		menu.actionChainAfterIntro = afterIntro;
		// Every public SubMenu field of Menu gets a child SubMenu named after the field. This is
		// what makes mainMenuContainer and the other pages used below non-null.
		foreach (var field in typeof (Menu).GetFields ().Where (f => f.FieldType == typeof (SubMenu)))
			field.SetValue (menu, child<SubMenu> (menuObject, field.Name));
		menu.menuBackground = obj ("MenuBackground", menuObject);
		menu.cutscenePlaceholder = obj ("CutscenePlaceholder", menuObject);
		menu.renderTextureContainer = obj ("RenderTextureContainer", menuObject);
		// The render camera is a child of the main camera, so it follows it.
		var renderCamera = add<Camera> (obj ("RenderCamera", mainCamera));
		menu.renderTexture169 = renderImage ("RenderTexture169", menu.renderTextureContainer, renderCamera, 16, 9);
		menu.renderTexture43 = renderImage ("RenderTexture43", menu.renderTextureContainer, renderCamera, 4, 3);
		// The 16:9 image is the one in use at the start.
		menu.renderTexture = menu.renderTexture169;
		menu.panelImage_16_9 = obj ("PanelImage169", menuObject);
		menu.panelImage_4_3 = obj ("PanelImage43", menuObject);
		// menuItems stacks these at heights 4 down to -2, start at the top and quit at the bottom,
		// each pointing at the menu object.
		menuItems (menu.mainMenuContainer, menuObject, button ("start", "startGame", "menu_start"), button ("load", "openLoad", "menu_load"),
			button ("options", "openOptions", "menu_options"), button ("howto", "openHowTo", "menu_howto"),
			button ("achievements", "openAchivements", "menu_achievements"), button ("credits", "openCredits", "menu_credits"),
			button ("quit", "endGame", "menu_quit"));
		// The version object is added after menuItems, so it is neither positioned nor listed
		// among the page's elements; the next line finds it by name to give it a text.
		add<Version> (obj ("Version", menu.mainMenuContainer.gameObject));
		textMesh (menu.mainMenuContainer.transform.FindChild ("Version").gameObject, "text", "");
		menuItems (menu.inGameMenuContainer, menuObject, button ("continue", "continueGame", "menu_continue"), button ("save", "openSave", "menu_save"),
			button ("load", "openLoad", "menu_load"), button ("options", "openOptions", "menu_options"), button ("quit", "quitGame", "menu_quit"));
		// Kept in a variable because the gamepad input controller is pointed at this same toggle
		// further down.
		var controllerToggle = toggle ("controllerToggle");
		// Nine elements stacked from height 4 down to -4; each popup button also gets a
		// TextDisplay child that shows the active value.
		menuItems (menu.optionsMenuContainer, menuObject, slider ("masterSlider"), slider ("musicSlider"), slider ("effectsSlider"),
			toggle ("fullscreenToggle"), controllerToggle, toggle ("hotspotToggle"),
			display (button ("resolution", "resolutionPopup", ""), "displayActiveResolution"),
			display (button ("language", "languagePopup", ""), "displayActiveLanguage"),
			display (button ("quality", "qualityPopup", ""), "displayActiveQuality"));
		// Six load slots and five save slots, each page with its own MenuSaveLoad.
		slotPage (menu.loadMenuContainer, menuObject, "loadSlot", 6);
		slotPage (menu.saveMenuContainer, menuObject, "saveSlot", 5);
		var credits = add<OutroBuilder> (menu.creditsMenuContainer.gameObject);
		// The credit text presets are inactive text meshes under the menu, each with a TextColor.
		credits.titlePreset = preset ("titlePreset", menuObject);
		credits.namePreset = preset ("namePreset", menuObject);
		credits.companyPreset = preset ("companyPreset", menuObject);
		credits.subTitlePreset = preset ("subTitlePreset", menuObject);
		credits.textCurveTarget = obj ("textCurveTarget", menu.creditsMenuContainer.gameObject);
		menuItems (menu.achivementsMenuContainer, menuObject);
		var howTo = add<MenuHowTo> (menu.howToMenuContainer.gameObject);
		// Three pages named page1 to page3.
		howTo.howToPageArray = Enumerable.Range (1, 3).Select (i => obj ("page" + i, howTo.gameObject)).ToArray ();
		var arrows = new[] { button ("arrowLeft", "toLeft", ""), button ("arrowRight", "toRight", "") };
		// The arrows are given the MenuHowTo's object as the root to stack under; menuItems still
		// points them at the menu object, because their targetObject is unset.
		menuItems (menu.howToMenuContainer, howTo.gameObject, arrows);
		howTo.arrowLeft = arrows[0].gameObject;
		howTo.arrowRight = arrows[1].gameObject;
		var fonts = add<FontManager> (obj ("FontManager"));
		fonts.obdalorFonts = new[] { new ObdaLorFont { fontID = "default", fontDataFileName = "fonts/default" } };
		// The font object's name equals the fontDataFileName above, and Engine.resources stores it
		// under that same key, so a lookup by that file name finds it. It is inactive and, being
		// parentless, also a root.
		var font = obj ("fonts/default");
		add<tk2dFontData> (font);
		font.SetActive (false);
		Engine.resources["fonts/default"] = font;
		// the intro cutscene that a new game and the diary play: a blank placeholder of a few seconds
		var intro = add<Cutscene> (obj (menu.akt0introName));
		// The cutscene is named after menu.akt0introName and registered in Engine.resources under
		// that same name; it is 3 long.
		intro.cutsceneName = intro.name;
		intro.length = 3;
		Engine.resources[intro.name] = intro.gameObject;
		var popups = add<PopupFactory> (obj ("PopupFactory", menuObject));
		// The popup button template is made as a root, then moved under the factory and switched
		// off.
		popups.popupButton = button ("PopupButton", "", "");
		popups.popupButton.transform.parent = popups.transform;
		popups.popupButton.transform.localPosition = Vector3.zero;
		popups.popupButton.gameObject.SetActive (false);
		popups.msgPopup = child<MsgPopup> (popups.gameObject, "MsgPopup");
		popups.msgPopup.textMesh = textMesh (popups.msgPopup.gameObject, "text", "");
		// Each choice button calls the function of the same name on the message popup: accept sits
		// at x -2 and discard at x 2, one unit down and slightly toward the camera.
		foreach (var choice in new[] { "acceptPopup", "discardPopup" }) {
			var b = button (choice, choice, "");
			b.targetObject = popups.msgPopup.gameObject;
			b.transform.parent = popups.msgPopup.transform;
			b.transform.localPosition = new Vector3 (choice == "acceptPopup" ? -2 : 2, -1, -0.1f);
			popups.msgPopup.selecteableElements.Add (b);
		}
		// Switched off only after its buttons are attached.
		popups.msgPopup.gameObject.SetActive (false);
		popups.paginationPopup = child<PaginationPopup> (popups.gameObject, "PaginationPopup");
		// The pagination popup gets a 4 by 6 by 1 box collider before being switched off; its text
		// and arrows are added after that.
		add<BoxCollider> (popups.paginationPopup.gameObject).size = new Vector3 (4, 6, 1);
		popups.paginationPopup.gameObject.SetActive (false);
		popups.paginationPopup.paginationText = child<tk2dTextMesh> (popups.paginationPopup.gameObject, "pages");
		popups.paginationPopup.nextArrow = child<tk2dSprite> (popups.paginationPopup.gameObject, "next");
		popups.paginationPopup.prevArrow = child<tk2dSprite> (popups.paginationPopup.gameObject, "prev");

		var cutscenes = add<CutscenePlayer> (obj ("CutscenePlayer"));
		cutscenes.cutsceneRoot = obj ("CutsceneRoot", cutscenes.gameObject).transform;
		cutscenes.cutsceneRootPos43 = obj ("CutsceneRoot43", cutscenes.gameObject).transform;
		cutscenes.cutsceneRootPos169 = obj ("CutsceneRoot169", cutscenes.gameObject).transform;
		cutscenes.skipImage1 = obj ("Skip1", cutscenes.gameObject);
		cutscenes.skipImage2 = obj ("Skip2", cutscenes.gameObject);
		// Gameloop's Awake sets up the subsystems; its settings reach the menu, the GUI camera and the cutscene player
		add<Gameloop> (obj ("Gameloop"));

		// user interface and input
		var ui = obj ("UI");
		// The UI stands at the GUI height, in the GUI camera's view.
		ui.transform.position = new Vector3 (0, GuiHeight, 0);
		add<CtrlUI> (ui);
		var mouse = child<MouseDisplay> (ui, "MouseDisplay");
		mouse.cursorAnimations = add<tk2dAnimatedSprite> (mouse.gameObject);
		add<MeshRenderer> (mouse.gameObject);
		// The mouse display controller and its display component sit on the same MouseDisplay
		// object, and CtrlUI holds the controller.
		ui.GetComponent<CtrlUI> ().mouseDisplayController = add<CtrlMouseDisplay> (mouse.gameObject);
		ui.GetComponent<CtrlUI> ().mouseDisplayController.mouseDisplayComponent = mouse;
		var input = obj ("Input");
		add<CtrlInputMediator> (input);
		add<InputReceiverKeyboard> (input);
		var look = add<CtrlLookForInputController> (input);
		// The gamepad receiver refers to the look-for-controller component on the same Input
		// object, which in turn refers to the options page's controller toggle.
		add<InputReceiverGamepad> (input).lookForInputController = look;
		look.controllerToggle = controllerToggle;

		add<SceneLoader> (obj ("SceneLoader"));
		var saving = add<SaveGameData> (obj ("SaveGameData"));
		// Save screenshots are taken from the main camera's Camera.
		saving.menuScreenshotCam = mainCamera.GetComponent<Camera> ();
		var indexer = add<SaveObjectIndexer> (saving.gameObject);
		// The indexer shares the SaveGameData object; its list of savable objects is filled at the
		// end of build.
		indexer.indexerName = "main_indexer";
		add<Preloader> (obj ("Preloader")).preloaderImages = new[] { new Texture2D (8, 8) { name = "preloader1" }, new Texture2D (8, 8) { name = "preloader2" } };
		add<CheatEngine> (obj ("CheatEngine"));

		// inventory, items, diary, bubbles, achievements
		var inventoryObject = obj ("Inventory");
		// Starts at GuiHeight - 4 = 996, the same height as the open position set below.
		inventoryObject.transform.position = new Vector3 (0, GuiHeight - 4, 0);
		var inventory = add<Inventory> (inventoryObject);
		inventoryObject.tag = "Inventory";
		inventory.invntorySpeedRate = 2;
		inventory.items = obj ("Items", inventoryObject);
		var itemSprites = add<tk2dSpriteCollectionData> (inventory.items);
		itemSprites.spriteNames.Add ("blank");
		// Twelve slots in two rows of six: column i % 6 and row i / 6. For example slot 7 lands at
		// x = -2.5 + 1 = -1.5, y = -1; the columns run from -2.5 to 2.5.
		inventory.emptyItems = Enumerable.Range (0, 12).Select (i => {
			var slot = element ("slot" + i);
			// The slot is made as a root and only then moved under Items, so it stays in roots.
			slot.transform.parent = inventory.items.transform;
			slot.transform.localPosition = new Vector3 (-2.5f + i % 6, -(i / 6), -0.1f);
			var item = add<InventoryItem> (slot);
			// The slot's image is the tk2dSprite that element added, drawing from the shared
			// "blank" collection.
			item.itemImage = slot.GetComponent<tk2dSprite> ();
			item.itemImage.Collection = itemSprites;
			return item;
		}).ToArray ();
		// With GuiHeight 1000 the positions are 996 when open, 997 when fully open and 994 when
		// closed.
		inventory.inventoryOpenPosition = place ("OpenPosition", new Vector3 (0, GuiHeight - 4, 0));
		inventory.inventoryOpenFullPosition = place ("OpenFullPosition", new Vector3 (0, GuiHeight - 3, 0));
		inventory.inventoryClosedPosition = place ("ClosedPosition", new Vector3 (0, GuiHeight - 6, 0));
		// The collider is 7 wide, 2.5 high and 0.5 deep, its centre half a unit down and 0.2 back.
		inventory.inventoryCollider = add<BoxCollider> (inventoryObject);
		((BoxCollider)inventory.inventoryCollider).size = new Vector3 (7, 2.5f, 0.5f);
		((BoxCollider)inventory.inventoryCollider).center = new Vector3 (0, -0.5f, 0.2f);
		// The toggle calls doToggleInventoryCommands on the Input object, not on the inventory.
		inventory.inventoryToggle = simpleButton ("InventoryToggle", inventoryObject, input, "doToggleInventoryCommands");
		add<CtrlInventory> (inventoryObject);
		add<ItemData> (obj ("ItemData"));
		var diaryObject = obj ("Diary");
		diaryObject.transform.position = new Vector3 (0, GuiHeight, 1);
		var diary = add<Diary> (diaryObject);
		// The same SimpleButton fills both of the diary's toggle fields.
		diary.toggleButton = diary.diaryToggle = simpleButton ("DiaryToggle", diaryObject, input, "doToggleDiaryCommands");
		diary.playerSymbolTransform = obj ("PlayerSymbol", diaryObject).transform;
		diary.mapTransform = obj ("Map", diaryObject).transform;
		// its pages: the intro cutscene's symbol (a button that replays it) and the tutorial's map part
		var symbol = element ("introSymbol");
		symbol.transform.parent = diaryObject.transform;
		symbol.transform.localPosition = new Vector3 (-2, 1, -0.1f);
		// The replay chain is a child of the symbol, and the symbol's ActionChainButton runs it.
		var replay = add<ManagerPlayCutscene> (obj ("replayIntro", symbol));
		replay.cutsceneName = "Cutscene_Intro_JourneyOfARoach";
		add<ActionChainButton> (symbol).linkedActionChain = replay;
		symbol.SetActive (false);
		// The entry's name matches the cutscene the replay chain plays.
		diary.cutscenes = new[] { new DiaryCutscene { name = "Cutscene_Intro_JourneyOfARoach", symbol = symbol } };
		diary.maps = new[] { new DiaryMapPart { name = "tutorial", part = obj ("tutorialMask", diary.mapTransform.gameObject) } };
		add<CtrlDiary> (diaryObject);
		add<CtrlSpeechBubbles> (obj ("SpeechBubbles"));
		var highlights = obj ("Highlights");
		var token = sprite (highlights, "token");
		// The highlight token starts fully transparent, with alpha 0, and switched off.
		token.color = new Color (1, 1, 1, 0);
		token.gameObject.SetActive (false);
		add<HighlightTokenController> (highlights).sprite = token;
		var outline = add<OutlineController> (highlights);
		// Both outline materials take shaders looked up by name.
		outline.outlineMaterialDiffuse = new Material (Shader.Find ("Outlined/Diffuse"));
		outline.outlineMaterialTransparent = new Material (Shader.Find ("Outlined/Transparent"));
		add<PlaythroughTracker> (obj ("PlaythroughTracker"));
		add<AchievementController> (obj ("AchievementController"));

		// leaves Menustate.INTRO for the main menu once the game is unlocked (the menu list ticks only from PAUSE on)
		var toMain = add<ChangeMenustate> (obj ("IntroToMainMenu"));
		toMain.targetState = Menustate.MAIN;
		// The menu-state change is handed to Manager here, once the whole scene exists.
		Manager.hookMenuTriggerController (toMain);

		// Runs last, so every object built above is indexed; saveObjects only walks roots that are
		// still parentless.
		indexer.setSaveObjectData (saveObjects (roots));
	}

	/// The savable objects below these roots, each with a unique id from its object's path and its type, as the editor's indexer tool gave them.
	public static System.Collections.Generic.List<SaveObject> saveObjects (System.Collections.Generic.IEnumerable<GameObject> under) {
		// Reparented entries are dropped so no subtree is walked twice, and inactive objects are
		// included. A savable component of type T on slot3 under Inventory/Items would get the id
		// "Inventory/Items/slot3:T".
		return under.Where (r => r.transform.parent == null).SelectMany (r => r.GetComponentsInChildren<MonoBehaviour> (true)).Where (m => m is ISavableObject)
			.Select (m => new SaveObject { objectReference = m, uniqueId = path (m.transform) + ":" + m.GetType ().Name }).ToList ();
	}
	/// <summary>
	/// Joins the names from the root down with slashes, for example "Inventory/Items/slot3".
	/// </summary>
	static string path (Transform t) { return t.parent == null ? t.name : path (t.parent) + "/" + t.name; }

	static GameObject renderImage (string name, GameObject parent, Camera camera, int width, int height) {
		var image = child<RenderImage> (parent, name);
		image.cameraToRender = camera;
		// The ratio is stored as a two-number array, such as {16, 9}.
		image.aspectRatio = new[] { width, height };
		image.materialWithTheTexture = new Material ((Shader)null);
		return image.gameObject;
	}

	// a menu page: its elements one under the other, in the GUI camera's view
	static void menuItems (SubMenu page, GameObject menu, params UIElement[] elements) {
		for (int i = 0; i < elements.Length; i++) {
			elements[i].transform.parent = page.transform;
			// Element i is placed at height 4 - i, so the first is at 4 and the seventh at -2.
			elements[i].transform.localPosition = new Vector3 (0, 4 - i, 0);
			// Only elements without a target are pointed at the menu object; slot buttons keep the
			// page set by target.
			if (elements[i].targetObject == null) elements[i].targetObject = menu;
			page.childUIElements.Add (elements[i]);
		}
	}

	// a save or load page: slot buttons 0..count-1 for the page's MenuSaveLoad, each with its thumbnail below it
	static void slotPage (SubMenu page, GameObject menu, string function, int count) {
		var saveLoad = add<MenuSaveLoad> (page.gameObject);
		// Buttons are named, for example, loadSlot0 to loadSlot5. Each calls the same function on
		// the page's object with its index as a string parameter, so slot i's button and thumbnail
		// share index i.
		var buttons = Enumerable.Range (0, count).Select (i => target (button (function + i, function, ""), page.gameObject, i)).ToArray ();
		// Each slot is a "thumbnail" child of its button, carrying a MeshRenderer.
		saveLoad.slots = buttons.Select (b => { var slot = obj ("thumbnail", b.gameObject); add<MeshRenderer> (slot); return slot; }).ToArray ();
		menuItems (page, menu, buttons);
	}

	static GameObject preset (string name, GameObject parent) {
		var text = textMesh (parent, name, "");
		add<TextColor> (text.gameObject);
		text.gameObject.SetActive (false);
		return text.gameObject;
	}

	static tk2dTextMesh textMesh (GameObject parent, string name, string textKey) {
		var mesh = child<tk2dTextMesh> (parent, name);
		add<MeshRenderer> (mesh.gameObject);
		// Each text mesh gets its own font data component on its own object.
		mesh.font = add<tk2dFontData> (mesh.gameObject);
		// A TextLine is added only for a non-empty key, so an empty key leaves the text unset.
		if (textKey != "") add<TextLine> (mesh.gameObject).textKey = textKey;
		return mesh;
	}
	static tk2dSprite sprite (GameObject parent, string name) {
		var s = child<tk2dSprite> (parent, name);
		add<MeshRenderer> (s.gameObject);
		return s;
	}
	/// <summary>
	/// The object is made parentless, so it joins roots; callers move it under a page or parent
	/// afterwards.
	/// </summary>
	static GameObject element (string name) {
		var go = obj (name);
		add<MeshRenderer> (go);
		add<tk2dSprite> (go);
		add<BoxCollider> (go);
		return go;
	}

	/// <summary>
	/// The button gets a "text" and an "img" child; its targetObject stays unset until menuItems or
	/// target sets it.
	/// </summary>
	static Button button (string name, string function, string textKey) {
		var go = element (name);
		textMesh (go, "text", textKey);
		sprite (go, "img");
		var b = add<Button> (go);
		b.functionName = function;
		return b;
	}
	static SimpleButton simpleButton (string name, GameObject parent, GameObject target, string function) {
		var go = element (name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		sprite (go, "img");
		var b = add<SimpleButton> (go);
		b.targetObject = target;
		b.functionName = function;
		return b;
	}
	/// <summary>
	/// The parameter is stored as text, so 3 becomes "3".
	/// </summary>
	static Button target (Button b, GameObject to, int param) { b.targetObject = to; b.param = param.ToString (); return b; }
	static Button display (Button b, string function) {
		var shown = add<TextDisplay> (textMesh (b.gameObject, "display", "").gameObject);
		shown.functionName = function;
		return b;
	}

	static Toggle toggle (string function) {
		var go = element (function);
		textMesh (go, "text", "");
		var image = sprite (go, "img");
		image.Collection = add<tk2dSpriteCollectionData> (image.gameObject);
		// The image's collection holds exactly the checked and unchecked sprite names.
		image.Collection.spriteNames.AddRange (new[] { "option_checked", "option_unchecked" });
		var t = add<Toggle> (go);
		t.functionName = function;
		return t;
	}

	static Slider slider (string function) {
		var go = element (function);
		textMesh (go, "text", "");
		sprite (go, "slider");
		var bar = sprite (go, "sliderBar");
		bar.Collection = add<tk2dSpriteCollectionData> (bar.gameObject);
		bar.Collection.spriteNames.Add ("bar");
		// The bar is 4 wide, matching the curve below, which runs from x -2 to x 2.
		bar.Collection.spriteSizes.Add (new Vector2 (4, 0.2f));
		var curve = child<Curve> (go, "curve");
		curve.points.AddRange (new[] { new Vector3 (-2, 0, 0), new Vector3 (2, 0, 0) });
		var s = add<Slider> (go);
		s.functionName = function;
		return s;
	}
}
