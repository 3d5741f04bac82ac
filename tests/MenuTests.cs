/*
 * Drives the main, options, credits, how-to and in-game menus the way a player would. Tests click
 * or hover named child elements and press keys or gamepad buttons, then read the menu state,
 * active containers, labels, settings, saved preferences and playing audio. The constructor passes
 * the licence check with no game state given, and the first test confirms the game then opens on
 * the main menu. Helpers find elements by name under a page container. Popup buttons are found
 * among the UI selector's selectables by their function name and parameter.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Main menu, options and language, through the game's input path: receivers, mediator, UI controller, Menu.
public class MenuTests : BootTest {
	public MenuTests () { behindTheLicenceCheck (); }

	Transform page (SubMenu menu, string element) { return find (menu, element); }
	Transform main (string element) { return page (Manager.menu.mainMenuContainer, element); }
	Transform options (string element) { return page (Manager.menu.optionsMenuContainer, element); }
	/// <summary>
	/// A button's caption is read from its child named text.
	/// </summary>
	static string label (Transform button) { return find (button, "text").GetComponent<tk2dTextMesh> ().text; }
	static UIElement popupButton (string function, string param) {
		// First throws when no selectable matches, so a missing popup entry fails the test at this
		// point.
		return Manager.uiController.getSelector ().getSelectables ().First (b => b.functionName == function && b.param == param);
	}

	[Fact]
	public void ButtonsOpenTheirPagesByMouseOrKeyAndEscapeGoesBack () {
		Assert.Equal (Menustate.MAIN, Manager.menu.getMenuState ());
		Assert.True (AudioController.IsPlaying ("menu_music"));
		click (main ("options"));
		Assert.Equal (Menustate.OPTIONS, Manager.menu.getMenuState ());
		Assert.True (AudioController.IsPlaying ("menu_01"));
		Assert.True (Manager.menu.optionsMenuContainer.gameObject.activeSelf);
		Assert.False (Manager.menu.mainMenuContainer.gameObject.activeSelf);
		// Escape from the options page returns to MAIN.
		press (KeyCode.Escape);
		Assert.Equal (Menustate.MAIN, Manager.menu.getMenuState ());
		// Hovering only selects the button; Return then activates the current selection.
		mouseOn (main ("howto"));
		Assert.Equal ("howto", Manager.uiController.getSelector ().getSelected ().name);
		press (KeyCode.Return);
		Assert.Equal (Menustate.HOWTO, Manager.menu.getMenuState ());
		press (KeyCode.Escape);
		// A second Escape on the main page leaves the state at MAIN.
		press (KeyCode.Escape);
		Assert.Equal (Menustate.MAIN, Manager.menu.getMenuState ());
	}

	[Fact]
	public void SlidersAndTogglesChangeSettingsWhichAreSavedOnlyOnLeavingThePage () {
		click (main ("options"));
		mouseOn (options ("musicSlider"));
		// Keypad 4 lowers the hovered slider by one step, here to 0.8, and the value reaches both
		// the setting and the Music audio category at once.
		press (KeyCode.Keypad4);
		Assert.Equal (0.8f, Manager.settings.soundMusicVolume, 3);
		Assert.Equal (0.8f, AudioController.GetCategoryVolume ("Music"), 3);
		// dragging the knob a quarter along the bar gives a quarter
		var bar = find (options ("musicSlider"), "sliderBar").GetComponent<tk2dSprite> ();
		// The quarter point is the bar's world x, plus its bounds' left edge, plus a quarter of
		// its width, so the drag should give a volume of 0.25.
		float quarter = bar.transform.position.x + bar.GetBounds ().min.x + bar.GetBounds ().size.x / 4;
		options ("musicSlider").GetComponent<Slider> ().drag (new Vector3 (quarter, 0, 1));
		Assert.Equal (0.25f, Manager.settings.soundMusicVolume, 2);
		var hotspotImage = find (options ("hotspotToggle"), "img").GetComponent<tk2dSprite> ();
		Assert.Equal ("option_checked", hotspotImage.Collection.spriteNames[hotspotImage.spriteId]);
		click (options ("hotspotToggle"));
		Assert.False (Manager.settings.hotspotsEnabled);
		Assert.Equal ("option_unchecked", hotspotImage.Collection.spriteNames[hotspotImage.spriteId]);
		// Nothing is saved while still on the page; Escape then writes the volume as 0.25 and the
		// hotspot flag as 0.
		Assert.False (PlayerPrefs.HasKey ("obdalor_soundMusicVolume"));
		press (KeyCode.Escape);
		Assert.Equal (Menustate.MAIN, Manager.menu.getMenuState ());
		Assert.Equal (0.25f, PlayerPrefs.GetFloat ("obdalor_soundMusicVolume"), 2);
		Assert.Equal (0, PlayerPrefs.GetInt ("obdalor_hotspots"));
	}

	[Fact]
	public void ChosenLanguageReloadsTheTextsAndEscapeClosesAPopupFirst () {
		Assert.Equal ("New game", label (main ("start")));
		click (main ("options"));
		Assert.Equal ("<English>", find (options ("language"), "display").GetComponent<tk2dTextMesh> ().text);
		click (options ("language"));
		// The German entry is the popup selectable that calls changeLanguage with "deu".
		var deutsch = popupButton ("changeLanguage", "deu");
		Assert.True (deutsch.gameObject.activeInHierarchy);
		// Escape closes the popup first and leaves the menu on OPTIONS.
		press (KeyCode.Escape);
		Assert.False (deutsch.gameObject.activeInHierarchy);
		Assert.Equal (Menustate.OPTIONS, Manager.menu.getMenuState ());
		click (options ("language"));
		click (deutsch);
		Assert.Equal ("deu", Manager.settings.languageID);
		Assert.Equal ("<Deutsch>", find (options ("language"), "display").GetComponent<tk2dTextMesh> ().text);
		press (KeyCode.Escape);
		Assert.Equal ("Neues Spiel", label (main ("start")));
		Assert.Equal ("deu", PlayerPrefs.GetString ("obdalor_language"));
		// Rebuilding the boot scene from the same data and passing the licence check again shows
		// the saved language is loaded at start.
		BootScene.Build (data);
		behindTheLicenceCheck ();
		Assert.Equal ("Neues Spiel", label (main ("start")));
	}

	[Fact]
	public void VersionCreditsAndHowToPages () {
		Assert.Equal ("v1.0.001", find (main ("Version"), "text").GetComponent<tk2dTextMesh> ().text);
		click (main ("credits"));
		var lines = Manager.menu.creditsMenuContainer.GetComponentsInChildren<tk2dTextMesh> ().Select (t => t.text).ToList ();
		Assert.Contains ("Game Idea", lines);
		Assert.Contains ("Special Thanks", lines);
		press (KeyCode.Escape);
		click (main ("howto"));
		var howTo = Manager.menu.howToMenuContainer;
		var pages = howTo.GetComponent<MenuHowTo> ().howToPageArray;
		// On opening, only the first page is active and the left arrow is hidden.
		Assert.Equal (new[] { true, false, false }, pages.Select (p => p.activeSelf));
		Assert.False (page (howTo, "arrowLeft").gameObject.activeSelf);
		mouseOn (page (howTo, "arrowRight"));
		press (KeyCode.Return);
		Assert.Equal (new[] { false, true, false }, pages.Select (p => p.activeSelf));
		click (page (howTo, "arrowLeft"));
		Assert.Equal (new[] { true, false, false }, pages.Select (p => p.activeSelf));
		// with the gamepad in use, the page opens on the controller's page
		Input.SetJoystickNames ("pad");
		Input.SetAxis ("X axis", 0.5f);
		Engine.Frames (2);
		Input.SetAxis ("X axis", 0);
		// Moving the X axis switches to the gamepad, and button 1 then backs out of how-to to the
		// main page.
		press ("joystick button 1");
		Assert.Equal (Menustate.MAIN, Manager.menu.getMenuState ());
		// back on the main page the stick moves the selection down from "start" to "howto"
		for (int i = 0; i < 3; i++) { Input.SetAxis ("5th axis", -1); Engine.Frames (2); Input.SetAxis ("5th axis", 0); Engine.Frames (2); }
		// Button 0 activates the selection and opens how-to.
		press ("joystick button 0");
		Assert.Equal (Menustate.HOWTO, Manager.menu.getMenuState ());
		Engine.Frame ();
		// One frame later only the third page is shown and the left arrow holds the selection.
		Assert.Equal (new[] { false, false, true }, pages.Select (p => p.activeSelf));
		Assert.Equal ("arrowLeft", Manager.uiController.getSelector ().getSelected ().name);
	}

	[Fact]
	public void InGameQuitAsksFirstDiscardKeepsTheMenuAndAcceptResetsTheGameThenTheMainMenuQuitEndsIt () {
		Manager.menu.afterContinueGameTransition ();
		Engine.Frames (3);
		press (KeyCode.P);
		// The wait runs until the in-game menu is open and the GUI camera's transition has ended,
		// so the click lands on a settled menu.
		Assert.True (framesUntil (() => Manager.menu.isOpen () && !Manager.guiCamera.isTransitioning ()));
		var inGameQuit = find (Manager.menu.inGameMenuContainer, "quit");
		click (inGameQuit);
		var popup = PopupFactory.getInstance ().msgPopup;
		Assert.True (popup.gameObject.activeSelf);
		Assert.Equal ("Do you really want to quit?", popup.textMesh.text);
		// Discarding closes the popup and keeps the in-game menu; accepting raises eResetGame,
		// pauses the game and returns to the main menu.
		click (find (popup, "discardPopup"));
		Assert.False (popup.gameObject.activeSelf);
		Assert.Equal (Menustate.INGAME, Manager.menu.getMenuState ());
		bool reset = false;
		Manager.eResetGame += () => reset = true;
		click (inGameQuit);
		click (find (popup, "acceptPopup"));
		Assert.True (reset);
		Assert.Equal (Gamestate.PAUSE, Manager.state);
		Assert.Equal (Menustate.MAIN, Manager.menu.getMenuState ());
		click (main ("quit"));
		// Quit on the main menu asks the engine to quit.
		Assert.True (Engine.quitRequested);
	}

	[Fact]
	public void WithAGamepadTheStickMovesTheSelectionAndItsButtonClicks () {
		Input.SetJoystickNames ("pad");
		Input.SetAxis ("X axis", 0.5f);
		Engine.Frames (2);
		Input.SetAxis ("X axis", 0);
		Engine.Frames (2);
		Assert.True (Manager.settings.controllerEnabled);
		Assert.Equal ("start", Manager.uiController.getSelector ().getSelected ().name);
		// One downward push of the 5th axis moves the selection from start to load; button 0 then
		// opens the load page and button 1 goes back to MAIN.
		Input.SetAxis ("5th axis", -1);
		Engine.Frame ();
		Input.SetAxis ("5th axis", 0);
		Engine.Frames (2);
		Assert.Equal ("load", Manager.uiController.getSelector ().getSelected ().name);
		press ("joystick button 0");
		Assert.Equal (Menustate.LOAD, Manager.menu.getMenuState ());
		press ("joystick button 1");
		Assert.Equal (Menustate.MAIN, Manager.menu.getMenuState ());
	}
}
