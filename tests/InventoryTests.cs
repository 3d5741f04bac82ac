/*
 * Tests the inventory panel against a small item table written into ItemData before each test. The
 * table holds two plain items, one item that fails to combine with a, and one built from a plus b.
 * The constructor resends Start so ItemData takes up the table, and it adds a normal and a hover
 * sprite name for each item so slots can display them. Tests add items through trigger steps or
 * the player, open the panel by pickup, key or wheel, and read each slot through its sprite id.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The inventory: picking up, opening and closing, hovering, combining and dropping items the level defines in ItemData.
public class InventoryTests : BootTest {
	readonly tk2dSpriteCollectionData sprites;

	public InventoryTests () {
		behindTheLicenceCheck (Gamestate.LOOP);
		Manager.itemData.itemTutorial = new[] {
			new Item { uid = "a", inventoryBubble = new Bubble ("SB_Thinking", "QuestionMark_T") },
			new Item { uid = "b" },
			new Item { uid = "c", failComboItemList = { new FailComboItem { comboItem = "a", comboFailBubble = new Bubble ("SB_Thinking", "Antlike_ant_T") } } },
			new Item { uid = "ab", buildsFrom = { new Formula { item1 = "a", item2 = "b" } }, comboBubble = new Bubble ("SB_Thinking", "Antlike_equal_T") } };
		// Start is sent so ItemData processes the table assigned above.
		Manager.itemData.SendMessage ("Start");
		sprites = Manager.inventory.items.GetComponent<tk2dSpriteCollectionData> ();
		// Each uid gets an item_ sprite and an h_item_ hover sprite, which are the names the slot
		// checks expect.
		foreach (var uid in new[] { "a", "b", "c", "ab" }) sprites.spriteNames.AddRange (new[] { "item_" + uid, "h_item_" + uid });
	}

	InventoryItem slot (int i) { return Manager.inventory.emptyItems[i]; }
	/// <summary>
	/// A negative sprite id means the slot shows nothing, and it is read as an empty string.
	/// </summary>
	string shown (int i) { return slot (i).itemImage.spriteId < 0 ? "" : sprites.spriteNames[slot (i).itemImage.spriteId]; }
	static void mouseOnSlot (Component c) {
		// Four frames with the mouse on the slot collider's centre, projected through the GUI
		// camera, let the hover register.
		for (int i = 0; i < 4; i++) { Input.SetMousePosition (Manager.guiCamera.camera.WorldToScreenPoint (c.collider.bounds.center)); Engine.Frame (); }
	}
	/// <summary>
	/// Items are separated by ';' as in "a;b"; the step is hooked as a trigger controller and runs
	/// over the following frames.
	/// </summary>
	static void give (string items) {
		var step = new GameObject ("give").AddComponent<GiveItem> ();
		step.item = items;
		Manager.hookTriggerController (step);
	}
	void openWith (string a, string b) {
		Manager.player.addItem (a);
		Manager.player.addItem (b);
		press (KeyCode.I);
		Assert.True (framesUntil (() => Manager.inventory.isOpen (), 1));
	}

	[Fact]
	public void PickedUpItemsOpenTheInventoryShowThemAndItClosesAgain () {
		give ("a;b");
		Engine.Frames (2);
		Assert.Equal (new[] { "a", "b" }, Manager.player.getInventory ());
		// A pickup opens the inventory by itself, and once open, the panel closes again on its
		// own.
		Assert.Equal (InventoryState.OPENING, Manager.inventory.inventoryState);
		Assert.True (framesUntil (() => Manager.inventory.isOpen (), 1));
		Engine.Frames (2);
		Assert.Equal (Manager.inventory.inventoryOpenPosition.position, Manager.inventory.transform.position);
		// The third slot, which has no item, shows the blank sprite.
		Assert.Equal (new[] { "item_a", "item_b", "blank" }, new[] { shown (0), shown (1), shown (2) });
		Assert.True (AudioController.IsPlaying ("take_cup"));
		Assert.True (framesUntil (() => Manager.inventory.inventoryState == InventoryState.CLOSED, 3));
		var remove = new GameObject ("remove").AddComponent<RemoveItem> ();
		remove.item = "a";
		Manager.hookTriggerController (remove);
		Engine.Frames (2);
		Assert.Equal (new[] { "b" }, Manager.player.getInventory ());
	}

	[Fact]
	public void TheToggleKeyOpensAndASecondToggleCloses () {
		press (KeyCode.I);
		Assert.True (framesUntil (() => Manager.inventory.isOpen (), 1));
		// E closes the open panel; moving the mouse up to (640, 600) also closes it, and the
		// scroll wheel opens it again.
		press (KeyCode.E);
		Assert.True (framesUntil (() => Manager.inventory.inventoryState == InventoryState.CLOSED, 1));
		press (KeyCode.I);
		Assert.True (framesUntil (() => Manager.inventory.isOpen (), 1));
		mouseOnSlot (slot (0));
		Input.SetMousePosition (new Vector3 (640, 600, 0));
		Assert.True (framesUntil (() => Manager.inventory.inventoryState == InventoryState.CLOSED, 1));
		Input.SetAxis ("Mouse ScrollWheel", 1);
		Engine.Frame ();
		Input.SetAxis ("Mouse ScrollWheel", 0);
		Assert.True (framesUntil (() => Manager.inventory.isOpen (), 1));
	}

	[Fact]
	public void HoveringShowsTheItemClickingTakesItAndAFormulaCombinesEitherOrder () {
		// b is added first so it lands in slot 0; holding b and clicking a still builds ab, so the
		// formula works in either order.
		openWith ("b", "a");
		mouseOnSlot (slot (0));
		Assert.Equal (MediatorState.INVENTORY, Manager.inputMediatorController.getState ());
		Assert.Equal ("h_item_b", shown (0));
		press ("mouse 0");
		Assert.True (Manager.player.isHasItemAtHand ());
		Assert.Equal (0, Manager.player.getItemIDAtHand ());
		mouseOnSlot (slot (1));
		press ("mouse 0");
		Engine.Frames (2);
		Assert.Equal (new[] { "ab" }, Manager.player.getInventory ());
		Assert.Contains ("item_ab", shown (0));
		Assert.True (Manager.player.isPlayingAnimation ("jim_combine"));
		Assert.True (Manager.player.getSpeakerComponent ().isDisplaying ());
	}

	[Fact]
	public void AWrongPairSaysTheFailBubbleAndRightClickDropsTheHeldItem () {
		openWith ("a", "c");
		mouseOnSlot (slot (0));
		press ("mouse 0");
		mouseOnSlot (slot (1));
		press ("mouse 0");
		Engine.Frames (2);
		Assert.Equal (new[] { "a", "c" }, Manager.player.getInventory ());
		// c lists a as a failing combination, so its fail bubble's content sprite is spoken and
		// both items stay in the inventory.
		Assert.Equal ("Antlike_ant_T", Manager.player.getSpeakerComponent ().bubble.contentSprite[0]);
		press ("mouse 1");
		Assert.False (Manager.player.isHasItemAtHand ());
	}
}
