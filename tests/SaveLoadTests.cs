/*
 * Covers saving and loading through the in-game menus, autosave, debug keys and direct calls to
 * Manager.saveGameData. The constructor registers a builder for the "tutorial" level that creates
 * MasterPivot_tutorial holding an ExampleData, a SaveTransfomData, a Wait and the level's own
 * indexer, then starts a game from the main menu and waits for "input unblocked". The builder
 * reassigns level each time it runs, so tests reach the current copy through inLevel rather than
 * by keeping references. slot maps a file name to the save folder under data, where the tests read
 * the written XML and thumbnail files.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Saving and loading games: slots from the menus, thumbnails, levels reloaded, objects given their data back.
public class SaveLoadTests : BootTest {
	GameObject level;

	public SaveLoadTests () {
		// the tutorial level as its scene would hold it: savable objects and the level's own indexer
		Engine.levelBuilders["tutorial"] = () => {
			level = new GameObject ("MasterPivot_tutorial") { tag = "LevelContainer" };
			new GameObject ("example").AddComponent<ExampleData> ().transform.parent = level.transform;
			new GameObject ("box").AddComponent<SaveTransfomData> ().transform.parent = level.transform;
			var wait = new GameObject ("wait").AddComponent<Wait> ();
			wait.duration = 100;
			wait.transform.parent = level.transform;
			var indexer = level.AddComponent<SaveObjectIndexer> ();
			indexer.indexerName = "tutorial";
			// The indexer is filled with the save objects found under the level container.
			indexer.setSaveObjectData (BootScene.saveObjects (new[] { level }));
		};
		behindTheLicenceCheck ();
		click (find (Manager.menu.mainMenuContainer, "start"));
		Assert.True (framesUntil (() => log.Contains ("input unblocked")));
	}

	T inLevel<T> () where T : Component { return level.GetComponentInChildren<T> (); }
	string slot (string file) { return Path.Combine (data, "save", file); }

	/// <summary>
	/// Waits for the loop with no GUI camera transition, presses P, then waits for the opening
	/// transition to start and end, so the click lands on a settled menu.
	/// </summary>
	void openInGameMenuPage (string button) {
		Assert.True (framesUntil (() => Manager.state == Gamestate.LOOP && !Manager.guiCamera.isTransitioning ()));
		press (KeyCode.P);
		Assert.True (framesUntil (() => Manager.menu.isOpen () && Manager.guiCamera.isTransitioning ()));
		Assert.True (framesUntil (() => !Manager.guiCamera.isTransitioning ()));
		click (find (Manager.menu.inGameMenuContainer, button));
	}

	[Fact]
	public void SaveFromTheMenuWritesTheSlotAndItsThumbnailThenAUsedSlotAsksFirst () {
		openInGameMenuPage ("save");
		Assert.Equal (Menustate.SAVE, Manager.menu.getMenuState ());
		click (find (Manager.menu.saveMenuContainer, "saveSlot1"));
		Assert.Contains ("Game successfully saved.", log);
		Assert.Contains ("<key><string>loadedLevelList</string></key>", File.ReadAllText (slot ("slot1.xml")));
		// The thumbnail must begin with a fixed four-byte signature.
		Assert.Equal (new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes (slot ("slot1.png")).Take (4));
		Assert.Equal (Gamestate.LOOP, Manager.state);

		// The write time is kept to show that discarding the overwrite popup leaves the file
		// untouched.
		var saved = File.GetLastWriteTimeUtc (slot ("slot1.xml"));
		openInGameMenuPage ("save");
		click (find (Manager.menu.saveMenuContainer, "saveSlot1"));
		var popup = PopupFactory.getInstance ().msgPopup;
		Assert.Equal ("Overwrite this saved game?", popup.textMesh.text);
		click (find (popup, "discardPopup"));
		Assert.Equal (saved, File.GetLastWriteTimeUtc (slot ("slot1.xml")));
		Assert.Equal (Menustate.SAVE, Manager.menu.getMenuState ());
		// The pause gives the accepted overwrite a write time that can differ from the first one.
		System.Threading.Thread.Sleep (20);
		click (find (Manager.menu.saveMenuContainer, "saveSlot1"));
		click (find (popup, "acceptPopup"));
		Assert.NotEqual (saved, File.GetLastWriteTimeUtc (slot ("slot1.xml")));
	}

	[Fact]
	public void LoadingASlotBringsBackLevelsObjectsItemsAndRunningChains () {
		inLevel<ExampleData> ().testInt = 7;
		inLevel<ExampleData> ().testString = "changed";
		inLevel<SaveTransfomData> ().transform.localPosition = new Vector3 (1, 2, 3);
		// The Wait is hooked before saving, so after loading it must be hooked and ticking again.
		Manager.hookTriggerController (inLevel<Wait> ());
		Manager.player.addItem ("key");
		Manager.player.transform.position = new Vector3 (5, 0, 5);
		Manager.saveGameData.saveGame ("slot2");
		// Changes made after the save must all be undone by the load: the position goes back to
		// (5,0,5) and the inventory to just "key".
		Manager.player.transform.position = Vector3.zero;
		Manager.player.addItem ("cup");
		var before = level;

		openInGameMenuPage ("load");
		var slotButton = find (Manager.menu.loadMenuContainer, "loadSlot2");
		// Two frames let the slot buttons fill in their labels and thumbnails.
		Engine.Frames (2);
		// A used slot's label is the XML file's creation time in the game's time format, and an
		// unused slot reads "empty".
		Assert.Equal (HelperFunctions.getTimeFormat (File.GetCreationTime (slot ("slot2.xml"))), find (slotButton, "text").GetComponent<tk2dTextMesh> ().text);
		Assert.True (find (slotButton, "thumbnail").gameObject.activeSelf);
		Assert.Equal ("empty", find (find (Manager.menu.loadMenuContainer, "loadSlot3"), "text").GetComponent<tk2dTextMesh> ().text);
		click (slotButton);
		Assert.True (framesUntil (() => log.Contains ("Game successfully loaded.")));
		// The old level object has been destroyed, so it compares as false; inLevel now searches
		// the rebuilt copy.
		Assert.False (before);
		Assert.Equal (7, inLevel<ExampleData> ().testInt);
		Assert.Equal ("changed", inLevel<ExampleData> ().testString);
		Assert.Equal (new Vector3 (1, 2, 3), inLevel<SaveTransfomData> ().transform.localPosition);
		Assert.Contains (inLevel<Wait> (), Manager.triggerControllers);
		Assert.True (inLevel<Wait> ().isTicking);
		Assert.Equal (new[] { "key" }, Manager.player.getInventory ());
		Assert.Equal (new Vector3 (5, 0, 5), Manager.player.transform.position);
		Assert.True (framesUntil (() => Manager.state == Gamestate.LOOP));
	}

	[Fact]
	public void ClickingAnEmptySlotLoadsNothingAndTheMenuStaysUsable () {
		openInGameMenuPage ("load");
		click (find (Manager.menu.loadMenuContainer, "loadSlot3"));
		// An empty slot starts no load, and Escape still returns the menu to INGAME.
		Assert.DoesNotContain ("Loading game...", log);
		press (KeyCode.Escape);
		Assert.Equal (Menustate.INGAME, Manager.menu.getMenuState ());
	}

	[Fact]
	public void ObjectsKeepTheirStateWhenTheFileHasNoDataForThemAndDuplicateIdsAreSavedOnce () {
		var extra = new GameObject ("extra").AddComponent<ExampleData> ();
		var copy = new GameObject ("copy").AddComponent<ExampleData> ();
		copy.testInt = 99;
		var indexer = extra.gameObject.AddComponent<SaveObjectIndexer> ();
		indexer.setSaveObjectData (new System.Collections.Generic.List<SaveObject> {
			new SaveObject { objectReference = copy, uniqueId = "MasterPivot_tutorial/example:ExampleData" } });
		Engine.Frames (2);
		Manager.saveGameData.saveGame ("slot3");
		Assert.Contains ("could not be saved", log);
		Assert.Single (System.Text.RegularExpressions.Regex.Matches (File.ReadAllText (slot ("slot3.xml")), "example:ExampleData"));
		inLevel<ExampleData> ().testInt = 1;
		extra.testInt = 5;
		Manager.saveGameData.loadGame ("slot3");
		// Either outcome of the load ends the wait.
		Assert.True (framesUntil (() => log.Contains ("Game successfully loaded.") || log.Contains ("Error while loading.")));
		// Loading overwrites the 1 with 42 rather than with the copy's 99, and extra, which has no
		// entry of its own in the file, keeps 5.
		Assert.Equal (42, inLevel<ExampleData> ().testInt);
		Assert.Equal (5, extra.testInt);
	}

	[Fact]
	public void AutosaveWritesSlotFiveAndDebugKeysSaveAndLoadSlotNine () {
		var autosave = new GameObject ("autosave").AddComponent<AutoSave> ();
		// Hooking AutoSave writes both files of slot 5 within two frames.
		Manager.hookTriggerController (autosave);
		Engine.Frames (2);
		Assert.True (File.Exists (slot ("slot5.xml")) && File.Exists (slot ("slot5.png")));
		Assert.Contains ("Autosave completed.", log);
		Assert.True (Manager.saveGameData.hasSaveGame (5));
		// TestKeyInput maps K to saving slot 9 and L to loading it.
		new GameObject ("keys").AddComponent<TestKeyInput> ();
		press (KeyCode.K);
		Assert.True (File.Exists (slot ("slot9.xml")));
		press (KeyCode.L);
		Assert.True (framesUntil (() => log.Contains ("Game successfully loaded.")));
	}

	[Fact]
	public void ValuesKeepTheirTypesThroughTheFile () {
		var values = new SaveData ();
		values.addData ("b", true);
		values.addData ("i", 3);
		values.addData ("f", 2.5f);
		values.addData ("s", "text");
		var file = new SaveGameObject ();
		file.data.Add ("x", values);
		// Round-trips the data through XmlSerializer in memory, with no save file involved.
		var serializer = new System.Xml.Serialization.XmlSerializer (typeof (SaveGameObject));
		var text = new StringWriter ();
		serializer.Serialize (text, file);
		var back = ((SaveGameObject)serializer.Deserialize (new StringReader (text.ToString ()))).data["x"];
		// Comparing as objects uses Equals, so each value must come back with its own type: bool,
		// int, float and string.
		Assert.Equal (new object[] { true, 3, 2.5f, "text" }, new[] { "b", "i", "f", "s" }.Select (back.getData));
	}
}
