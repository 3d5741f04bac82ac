/*
 * These tests drive the whole game flow: the main menu start button, pause, restart and demo idle
 * restart, loading levels and cutscenes, intro movies and the cheat window. Unlike the other test
 * classes, the constructor does not boot the game. Each fact boots through newGame,
 * behindTheLicenceCheck or Engine.Reset itself. The constructor registers a tutorial level builder
 * that keeps its root in tutorial, so tests can check whether the level exists.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// New game, pause and continue, level loading, restart, intro movies and cheats.
public class GameFlowTests : BootTest {
	GameObject tutorial;

	public GameFlowTests () {
		Engine.levelBuilders["tutorial"] = () => { tutorial = new GameObject ("MasterPivot_tutorial") { tag = "LevelContainer" }; };
	}

	/// <summary>
	/// Clicking start first plays the intro as CUTSCENE and then reaches LOOP; two more frames let
	/// the tutorial setup settle.
	/// </summary>
	void newGame () {
		behindTheLicenceCheck ();
		click (find (Manager.menu.mainMenuContainer, "start"));
		Assert.Equal (Gamestate.CUTSCENE, Manager.state);
		Assert.True (framesUntil (() => Manager.state == Gamestate.LOOP));
		Engine.Frames (2);
	}

	[Fact]
	public void NewGameLoadsTheTutorialAfterTheIntroAndHandsOverToThePlayer () {
		newGame ();
		Assert.NotEqual (0, PlaythroughTracker.getInstance ().getCurrentPlayhtrough ());
		Assert.True (Manager.diary.cutscenes[0].unlocked);
		Assert.Equal (Menustate.INGAME, Manager.menu.getMenuState ());
		Assert.True (Manager.sceneLoader.getLoadedLevelsList ()["tutorial"]);
		Assert.Contains ("Level 'tutorial' loading done.", log);
		Assert.NotNull (tutorial);
		// The player must stand at the tutorial's start position.
		Assert.Equal (new Vector3 (3.1f, -0.05f, 1.6f), Manager.player.transform.position);
		// The after-intro chain runs until input is unblocked and then leaves the list.
		Assert.Contains (Manager.menu.actionChainAfterIntro, Manager.triggerControllers);
		Assert.True (framesUntil (() => log.Contains ("input unblocked")));
		Assert.DoesNotContain (Manager.menu.actionChainAfterIntro, Manager.triggerControllers);
	}

	[Fact]
	public void ALevelAlreadyLoadedIsNotLoadedTwice () {
		newGame ();
		int built = 0;
		// The builder is swapped for a counter after the tutorial is loaded, so a second load must
		// not call it.
		Engine.levelBuilders["tutorial"] = () => built++;
		Manager.sceneLoader.loadLevelAdditiv ("tutorial", () => {});
		Engine.Frames (5);
		Assert.Equal (0, built);
		Assert.Contains ("Level tutorial allready loaded.", log);
	}

	[Fact]
	public void TheCutsceneCallbackRunsOnceWhetherThePrefabIsMissingOrPlays () {
		behindTheLicenceCheck ();
		int calls = 0;
		// With no prefab, the callback runs at once, exactly once, and an error is logged. A
		// prefab registered in Engine.resources plays for its 0.5 s and then calls back, giving 2
		// calls in all.
		Manager.cutscenePlayer.playCutscene ("missing", () => calls++);
		Assert.Equal (1, calls);
		Assert.Contains ("ERROR: Cutscene 'missing' could not be loaded.", log);
		var prefab = new GameObject ("scene");
		prefab.AddComponent<Cutscene> ().length = 0.5f;
		Engine.resources["scene"] = prefab;
		Manager.cutscenePlayer.playCutscene ("scene", () => calls++);
		Assert.Equal (Gamestate.CUTSCENE, Manager.state);
		Assert.True (framesUntil (() => Manager.state != Gamestate.CUTSCENE));
		Engine.Frames (5);
		Assert.Equal (2, calls);
	}

	[Fact]
	public void PauseShowsTheInGameMenuAndContinueReturnsAfterTheCameraTransition () {
		newGame ();
		Assert.True (framesUntil (() => log.Contains ("input unblocked")));
		// The first P pauses and opens the in-game menu. A P pressed while the camera is still
		// moving leaves the menu open. Once the move ends, P starts the way back; the state stays
		// PAUSE until that move finishes and LOOP returns.
		press (KeyCode.P);
		Assert.Equal (Gamestate.PAUSE, Manager.state);
		Assert.True (framesUntil (() => Manager.menu.isOpen ()));
		Assert.True (Manager.menu.inGameMenuContainer.gameObject.activeSelf);
		Assert.True (framesUntil (() => Manager.guiCamera.isTransitioning ()));
		press (KeyCode.P);
		Assert.True (Manager.menu.isOpen ());
		Assert.True (framesUntil (() => !Manager.guiCamera.isTransitioning ()));
		press (KeyCode.P);
		Assert.True (framesUntil (() => Manager.guiCamera.isTransitioning ()));
		Assert.Equal (Gamestate.PAUSE, Manager.state);
		Assert.True (framesUntil (() => Manager.state == Gamestate.LOOP));
		Assert.False (Manager.guiCamera.isTransitioning ());
		Assert.False (Manager.menu.isOpen ());
	}

	[Fact]
	public void RestartStepResetsLevelsIndexersAndMenu () {
		newGame ();
		// Restart goes back to the paused main menu, unloads every level and puts the player back
		// under MainContainer. Unity's bool test on tutorial is false once its root is destroyed.
		var restart = new GameObject ("restart").AddComponent<RestartGame> ();
		Manager.hookTriggerController (restart);
		Engine.Frames (2);
		Assert.Equal (Gamestate.PAUSE, Manager.state);
		Assert.Equal (Menustate.MAIN, Manager.menu.getMenuState ());
		Assert.Empty (Manager.sceneLoader.getLoadedLevelsList ());
		Assert.False (tutorial);
		Assert.Same (GameObject.FindGameObjectWithTag ("MainContainer").transform, Manager.player.transform.parent);
	}

	[Fact]
	public void DemoAutoRestartPausesThenResetsAnIdleGame () {
		newGame ();
		new GameObject ("demo").AddComponent<DemoAutoRestart> ();
		// A fixed deltaTime of 0.25 s lets idle time add up fast. Idling first pauses into the
		// in-game menu, then resets to MAIN with no levels loaded.
		Time.deltaTime = 0.25f;
		Assert.True (framesUntil (() => Manager.state == Gamestate.PAUSE, 70));
		Assert.Equal (Menustate.INGAME, Manager.menu.getMenuState ());
		Assert.True (framesUntil (() => Manager.menu.getMenuState () == Menustate.MAIN, 40));
		Assert.Empty (Manager.sceneLoader.getLoadedLevelsList ());
	}

	[Fact]
	public void IntroMoviesPlayInTurnEscapeSkipsAndThenMainIsLoaded () {
		// Engine.Reset starts a fresh boot with the intro player and preloader in place of the
		// menu. Escape stops the 100 s first movie and starts the 0.5 s second one. After that,
		// main is built and the intro object is destroyed.
		Engine.Reset ();
		Engine.levelBuilders["main"] = () => new GameObject ("Gameloop");
		var intro = new GameObject ("Intro").AddComponent<IntroPlayer> ();
		var first = new MovieTexture { duration = 100 };
		var second = new MovieTexture { duration = 0.5f };
		intro.intros = new[] { new IntroMovie { movieTrack = first }, new IntroMovie { movieTrack = second } };
		new GameObject ("Preloader").AddComponent<Preloader> ().preloaderImages = new[] { new Texture2D (2, 2) };
		Engine.Frames (3);
		Assert.True (first.isPlaying);
		press (KeyCode.Escape);
		Assert.False (first.isPlaying);
		Assert.True (second.isPlaying);
		Engine.Frames (40);
		Assert.Equal ("Gameloop", GameObject.FindGameObjectWithTag ("Untagged").name);
		Assert.False (intro);
	}

	[Fact]
	public void TheCheatWindowGivesItemsAndTeleportsThePlayer () {
		newGame ();
		// The item list is set and the item data's Start is run again, so key can be given from
		// the Give Items list.
		Manager.itemData.itemTutorial = new[] { new Item { uid = "key" } };
		Manager.itemData.SendMessage ("Start");
		press (KeyCode.C);
		Assert.Contains (GUI.lastFrame, c => c.text == "Cheat Engine");
		GUI.Press ("Give Items");
		Engine.Frame ();
		GUI.Press ("key");
		Engine.Frame ();
		Assert.Contains ("key", Manager.player.getInventory ());
		GUI.Press ("Teleport");
		Engine.Frame ();
		// The teleport window's x, y and z fields are the last three text fields of the frame, at
		// x, x + 1 and x + 2. The second button labelled Teleport applies them.
		int x = System.Linq.Enumerable.Count (GUI.lastFrame, c => c.kind == "textfield") - 3;
		GUI.Type (x, "5");
		GUI.Type (x + 1, "1");
		GUI.Type (x + 2, "7");
		Engine.Frame ();
		GUI.Press ("Teleport", 1);
		Engine.Frames (2);
		Assert.Equal (new Vector3 (5, 1, 7), Manager.player.transform.position);
		// C toggles the window, so a second press closes it.
		press (KeyCode.C);
		Assert.DoesNotContain (GUI.lastFrame, c => c.text == "Cheat Engine");
	}
}
