/*
 * Tests how the player selects, highlights and uses objects. Each test builds boxed objects
 * carrying an Interaction through the thing helper, then aims the mouse or a gamepad at them over
 * several frames. It then checks the selector, highlight states, cursor clip, head-look target,
 * speech bubble, inventory and hooked trigger controllers. Conditions are built as components and
 * wired into an and-of-ors list, and the order of an interaction's elements decides which one a
 * click runs. The last test adds the separate perception components to the player by hand and
 * checks the same behaviour through them.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Selecting, highlighting and interacting with objects a level places in front of the player.
public class InteractionTests : BootTest {
	public InteractionTests () {
		behindTheLicenceCheck (Gamestate.LOOP);
		// 120 frames let the player and camera settle, so the screen points of placed objects stay
		// stable.
		Engine.Frames (120);
	}

	/// <summary>
	/// Builds a default one-unit box at the given position so rays can hit it; elements are tried
	/// in the order given, and the look-at bubble gives the player something to say when he looks
	/// at the object.
	/// </summary>
	static Interaction thing (string name, Vector3 at, params InteractionElement[] elements) {
		var go = new GameObject (name);
		go.AddComponent<BoxCollider> ();
		go.transform.position = at;
		var it = go.AddComponent<Interaction> ();
		it.elements = elements;
		it.lookAtBubble = new Bubble ("SB_Thinking", "QuestionMark_T");
		return it;
	}
	static InteractionObject selected { get { return Manager.perceptionController.getSelector ().getSelected (); } }
	/// <summary>
	/// The screen point is recomputed every frame so the cursor stays on the object even if the
	/// camera moves during the frames.
	/// </summary>
	static void pointAt (Component c, int frames = 30) {
		for (int i = 0; i < frames; i++) { Input.SetMousePosition (Camera.main.WorldToScreenPoint (c.transform.position)); Engine.Frame (); }
	}
	static string cursor { get { return Manager.uiController.mouseDisplayController.mouseDisplayComponent.cursorAnimations.playingClip; } }
	/// <summary>
	/// The condition's single and-group holds one or-group containing only this switch, so the
	/// condition is met exactly when the switch is; once is cleared so the switch can be checked on
	/// every interaction.
	/// </summary>
	static Condition switchCondition (out ConditionSwitch item) {
		var condition = new GameObject ("condition").AddComponent<Condition> ();
		item = condition.gameObject.AddComponent<ConditionSwitch> ();
		item.once = false;
		condition.andTests.Add (new OrTests { orTests = new List<ConditionItem> { item } });
		return condition;
	}

	[Fact]
	public void TheMouseSelectsWhatItPointsAtTheHeadLooksAndThePlayerSaysWhatHeSees () {
		// The cup at z 1.5 is close enough to use, so pointing at it gives the SELECTED highlight,
		// the active grab cursor and the head's look target.
		var cup = thing ("cup", new Vector3 (0, 0.5f, 1.5f), new InteractionElement { giveItem = "cup" });
		pointAt (cup);
		Assert.Same (cup, selected);
		Assert.Same (cup.transform, Manager.player.GetComponent<HeadLookController> ().targetTransform);
		Assert.Equal ("GrabActive", cursor);
		Assert.Equal (HighlightType.SELECTED, cup.getHighlighter ().getHighlight ());
		// After 60 more frames of looking, the look-at bubble is showing.
		Engine.Frames (60);
		Assert.True (Manager.player.getSpeakerComponent ().isDisplaying ());
		// At (3, 0.5, 4) the object can still be selected but is out of range, so it gets the
		// out-of-range highlight and the inactive grab cursor.
		var far = thing ("far", new Vector3 (3, 0.5f, 4), new InteractionElement { giveItem = "far" });
		pointAt (far);
		Assert.Same (far, selected);
		Assert.Equal (HighlightType.SELECTEDOUTOFRANGE, far.getHighlighter ().getHighlight ());
		Assert.Equal ("GrabInactive", cursor);
	}

	[Fact]
	public void WithAGamepadTheNearestIsChosenAndTheStickPicksByDirection () {
		var left = thing ("left", new Vector3 (-1.2f, 0.5f, 1.4f), new InteractionElement ());
		var right = thing ("right", new Vector3 (0.8f, 0.5f, 1.5f), new InteractionElement ());
		Input.SetJoystickNames ("pad");
		// A tiny X axis value is enough to switch to the gamepad, and the gamepad then picks the
		// right-hand object without any pointing.
		Input.SetAxis ("X axis", 0.01f);
		Engine.Frames (5);
		Assert.True (Manager.settings.controllerEnabled);
		Assert.Same (right, selected);
		Input.SetAxis ("X axis", 0);
		Engine.Frames (5);
		// A brief full-left push on the 4th axis, followed by release, moves the selection to the
		// object on the left.
		Input.SetAxis ("4th axis", -1);
		Engine.Frames (2);
		Input.SetAxis ("4th axis", 0);
		Engine.Frames (2);
		Assert.Same (left, selected);
	}

	[Fact]
	public void AnObjectBehindABlockerIsNotSelected () {
		var cup = thing ("cup", new Vector3 (0, 0.5f, 3f));
		var wall = new GameObject ("wall");
		// A 4 by 4 wall at z 1.5 lies between the player and the cup at z 3, so the cup is never
		// selected even with the mouse on it.
		wall.AddComponent<BoxCollider> ().size = new Vector3 (4, 4, 0.2f);
		wall.transform.position = new Vector3 (0, 1, 1.5f);
		pointAt (cup);
		Assert.Null (selected);
	}

	[Fact]
	public void ObjectsInRangeAreHighlightedAndHotspotModeMarksTheOthers () {
		var near = thing ("near", new Vector3 (-1, 0.5f, 1), new InteractionElement ());
		var far = thing ("far", new Vector3 (2, 0.5f, 5), new InteractionElement ());
		// With the mouse in the screen corner nothing is selected, so the highlights reflect range
		// alone: NORMAL for the near object and NONE for the far one.
		Input.SetMousePosition (Vector3.zero);
		Engine.Frames (5);
		Assert.Equal (HighlightType.NORMAL, near.getHighlighter ().getHighlight ());
		Assert.Equal (HighlightType.NONE, far.getHighlighter ().getHighlight ());
		// While Space is held, hotspot mode marks the far object HOTSPOTED; releasing Space
		// returns it to NONE.
		Input.SetKey (KeyCode.Space, true);
		Engine.Frames (3);
		Assert.Equal (HighlightType.HOTSPOTED, far.getHighlighter ().getHighlight ());
		Input.SetKey (KeyCode.Space, false);
		Engine.Frames (3);
		Assert.Equal (HighlightType.NONE, far.getHighlighter ().getHighlight ());
	}

	[Fact]
	public void ClickingRunsTheFirstElementWhoseItemAndConditionMatchOrTheErrorChain () {
		ConditionSwitch @switch;
		var withKey = new GameObject ("opened").AddComponent<ActivateGameObject> ();
		var shown = new GameObject ("shown");
		shown.SetActive (false);
		withKey.gameObjects = new[] { shown };
		withKey.targetActive = true;
		var error = new GameObject ("error").AddComponent<Wait> ();
		error.duration = 5;
		// Both elements need the key; the first also needs the switch and runs the chain that
		// reveals the hidden object, and the second only gives a note.
		var door = thing ("door", new Vector3 (0, 0.5f, 1.5f),
			new InteractionElement { usedItem = "key", condition = switchCondition (out @switch), interactActionChain = withKey },
			new InteractionElement { usedItem = "key", giveItem = "note" });
		door.errorActionChain = error;
		pointAt (door);
		// Clicking with nothing in hand matches neither element, so the error chain is hooked and
		// the player plays the nope animation.
		press ("mouse 0");
		Assert.Contains (error, Manager.triggerControllers);
		Assert.True (Manager.player.isPlayingAnimation ("jim_nope"));
		Manager.player.addItem ("key");
		// With the key in hand and the switch off, the first element is skipped and the second
		// gives the note without revealing the hidden object.
		Manager.player.setItemIDAtHand (0);
		door.interact ();
		Assert.False (shown.activeSelf);
		Assert.Contains ("note", Manager.player.getInventory ());
		Assert.True (Manager.player.isPlayingAnimation ("jim_takeItem"));
		@switch.conditionMet = true;
		// The key is put back in hand before the next interaction; with the switch on, the first
		// element now matches, and three frames let its chain activate the hidden object.
		Manager.player.setItemIDAtHand (0);
		door.interact ();
		Engine.Frames (3);
		Assert.True (shown.activeSelf);
		Assert.True (Manager.player.isPlayingAnimation ("jim_interact"));
		// Clicking an out-of-range object hooks the player's range-error chain instead of
		// interacting.
		var far = thing ("far", new Vector3 (-3, 0.5f, 4), new InteractionElement ());
		pointAt (far);
		press ("mouse 0");
		Assert.Contains (Manager.player.GetComponent<PerceptionInteraction> ().errorRangeBubbleLeftChain, Manager.triggerControllers);
	}

	[Fact]
	public void ACollectionPassesOnToItsActiveEntryAndSwitchesAfterASuccess () {
		var first = thing ("first", new Vector3 (5, 0, 5), new InteractionElement { giveItem = "a" });
		var second = thing ("second", new Vector3 (5, 0, 5), new InteractionElement { giveItem = "b" });
		var collection = new GameObject ("collection").AddComponent<InteractionCollection> ();
		collection.interactionList = new[] { first, second };
		collection.autoSwitch = true;
		// interact is called directly, so the far position of the entries does not stop them; with
		// autoSwitch the first call goes to first and, after it succeeds, the second call goes to
		// second, giving a then b.
		collection.interact ();
		collection.interact ();
		Assert.Equal (new[] { "a", "b" }, Manager.player.getInventory ());
	}

	[Fact]
	public void ConditionsAnswerFromTheGameStateTheyName () {
		var go = new GameObject ("conditions");
		var hasItem = go.AddComponent<ConditionPlayerHasItem> ();
		var active = go.AddComponent<ConditionGameObjectActive> ();
		var inventoryOpen = go.AddComponent<ConditionInventoryOpen> ();
		var moving = go.AddComponent<ConditionPlayerMove> ();
		var opening = go.AddComponent<ConditionAnimationPlaying> ();
		// once is cleared on every condition item so each one can be checked several times within
		// this test.
		foreach (var c in go.GetComponentsInChildren<ConditionItem> ()) c.once = false;
		hasItem.itemId = "key";
		var lamp = new GameObject ("lamp");
		active.gameObjects = new[] { lamp };
		Assert.False (hasItem.checkConditionItem ());
		Manager.player.addItem ("key");
		Assert.True (hasItem.checkConditionItem ());
		// A newly created object is active, so this condition holds until the lamp is switched
		// off.
		Assert.True (active.checkConditionItem ());
		lamp.SetActive (false);
		Assert.False (active.checkConditionItem ());
		Assert.False (inventoryOpen.checkConditionItem ());
		Assert.False (moving.checkConditionItem ());
		opening.animationComponent = new GameObject ("door").AddComponent<Animation> ();
		opening.clip = new AnimationClip { name = "open", length = 1 };
		opening.animationComponent.AddClip (new AnimationClip { name = "shut", length = 1 }, "shut");
		opening.animationComponent.AddClip (opening.clip, "open");
		// The condition is false while its clip is not playing and becomes true once open is
		// played.
		Assert.False (opening.checkConditionItem ());
		opening.animationComponent.Play ("open");
		Assert.True (opening.checkConditionItem ());
	}

	[Fact]
	public void TheOlderPerceptionSetFocusesHighlightsAndInteractsWhereASceneUsesIt () {
		var jim = Manager.player.gameObject;
		// The older perception components are added to the player by hand; both layer masks cover
		// the default layer (bit 0) and the Highlight layer.
		var perception = jim.AddComponent<PlayerPerception> ();
		perception.speaker = Manager.player.getSpeakerComponent ();
		perception.headLookController = jim.GetComponent<HeadLookController> ();
		jim.AddComponent<CtrlMouseLook> ().layerMask = 1 | 1 << LayerMask.NameToLayer ("Highlight");
		jim.AddComponent<CtrlFocusHighlight> ();
		jim.AddComponent<CtrlInteractionDistance> ().spotLayer = 1 | 1 << LayerMask.NameToLayer ("Highlight");
		jim.AddComponent<CtrlNormalHighlight> ();
		jim.AddComponent<CtrlPlayerInteract> ();
		var cup = thing ("cup", new Vector3 (0, 0.5f, 1.5f), new InteractionElement { giveItem = "cup" });
		pointAt (cup);
		Assert.Same (cup, perception.focusInteraction);
		Assert.True (perception.focusInRange);
		Assert.Same (cup.transform, perception.headLookController.targetTransform);
		Assert.Contains (cup, perception.highlightNormal);
		// Highlighting moves the object onto the Highlight layer.
		Assert.Equal (LayerMask.NameToLayer ("Highlight"), cup.gameObject.layer);
		Assert.True (perception.speaker.isDisplaying ());
		// where only the focus highlights, focusing the next object in range unmarks the last
		Object.Destroy (jim.GetComponent<CtrlInteractionDistance> ());
		// The plate at x 0.8 is also in range, so focusing it adds it to the normal highlights and
		// the cup drops out.
		var plate = thing ("plate", new Vector3 (0.8f, 0.5f, 1.5f), new InteractionElement ());
		pointAt (plate);
		Assert.Same (plate, perception.focusInteraction);
		Assert.Contains (plate, perception.highlightNormal);
		Assert.DoesNotContain (cup, perception.highlightNormal);
		pointAt (cup);
		// Fire1 is held for one frame and then released, and two more frames let the interaction
		// give the cup.
		Input.SetHeld ("Fire1", true);
		Engine.Frame ();
		Input.SetHeld ("Fire1", false);
		Engine.Frames (2);
		Assert.Contains ("cup", Manager.player.getInventory ());
	}
}
