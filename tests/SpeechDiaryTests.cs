/*
 * Tests drive chain steps by building them on fresh GameObjects, handing them to
 * Manager.hookTriggerController and stepping Engine frames, then reading bubble state and sprite
 * names from the player's Speaker component. The say helper builds a player-bound CtrlFiniteSay
 * with a thinking bubble, and bubbleSprite turns the shown sprite id into its name. Every test
 * starts from LOOP, set up in the constructor. The diary test ends by saving to a slot and loading
 * it again within the same test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Speech bubbles said by chain steps, and the diary with its unlocked cutscenes and map parts.
public class SpeechDiaryTests : BootTest {
	/// <summary>
	/// The constructor runs before each test, so every test body starts with the game already in
	/// LOOP.
	/// </summary>
	public SpeechDiaryTests () { behindTheLicenceCheck (Gamestate.LOOP); }

	static Speaker jim { get { return Manager.player.getSpeakerComponent (); } }
	/// <summary>
	/// Indexes the collection's name list with the current sprite id; the corner suffix the edge
	/// test checks is part of this name.
	/// </summary>
	static string bubbleSprite { get { var s = jim.bubbleSpriteObj; return s.Collection.spriteNames[s.spriteId]; } }
	/// <summary>
	/// content defaults to the question-mark sprite; the tests pass durations of 2, 0, -1 and 5 to
	/// reach the timed, end-at-once, stay-up and long-running paths.
	/// </summary>
	static CtrlFiniteSay say (float duration, string content = "QuestionMark_T") {
		var step = new GameObject ("say").AddComponent<CtrlFiniteSay> ();
		step.player = true;
		step.bubble = new Bubble ("SB_Thinking", content);
		step.duration = duration;
		return step;
	}

	[Fact]
	public void ASayStepOpensTheBubbleShowsItsContentForTheDurationThenClosesAndFinishes () {
		var step = say (2);
		Manager.hookTriggerController (step);
		Engine.Frames (10);
		Assert.True (jim.isDisplaying ());
		Assert.StartsWith ("SB_Thinking_", bubbleSprite);
		Assert.Same (Manager.guiCamera.transform, jim.bubbleSpriteObj.transform.parent);
		var content = jim.contentSpriteObjs[0];
		Assert.Equal ("QuestionMark_T", content.Collection.spriteNames[content.spriteId]);
		Assert.True (framesUntil (() => jim.state == BubbleState.SHOWING, 1));
		// A scale within 0.01 of (1, 1, 1) shows the bubble has grown to full size by the time
		// SHOWING is reached.
		Assert.True ((jim.bubbleSpriteObj.transform.localScale - Vector3.one).magnitude < 0.01f);
		Engine.Frames (60);
		// After 60 more frames the two-second step is still ticking; the step stops only after
		// that, and the bubble hides after the step stops.
		Assert.True (step.isTicking);
		Assert.True (framesUntil (() => !step.isTicking, 3));
		Assert.True (framesUntil (() => !jim.isDisplaying (), 3));
		Assert.Equal (BubbleState.HIDDEN, jim.state);
	}

	[Fact]
	public void ASayOfZeroEndsAtOnceAndMinusOneKeepsTheBubbleUp () {
		var quick = say (0);
		Manager.hookTriggerController (quick);
		Engine.Frames (2);
		Assert.False (quick.isTicking);
		// with no one to say it, the step ends too, and gives the look-at bubbles back
		var nobody = say (2);
		nobody.player = false;
		nobody.surpressLookAtBubbles = true;
		// Counting LOOP entries in the log before and after shows that the ended step did not
		// cause a new entry into LOOP.
		int loops = log.Split ("Enter state LOOP").Length;
		Manager.hookTriggerController (nobody);
		Engine.Frames (2);
		Assert.False (nobody.isTicking);
		// The step had set surpressLookAtBubbles, and ending without a speaker must clear it again
		// on the perception controller's dialog.
		Assert.False (Manager.perceptionController.getDialog ().isSurpressLookAtBubble ());
		Assert.Equal (loops, log.Split ("Enter state LOOP").Length);
		var forever = say (-1);
		Manager.hookTriggerController (forever);
		// 600 frames is far past every timed duration used here, so a bubble still showing means
		// -1 never times out.
		Engine.Frames (600);
		Assert.True (jim.isDisplaying ());
	}

	[Fact]
	public void SayMultipleTakesTheNextBubbleEachTimeAndTheMirrorShowsTheCostume () {
		var many = new GameObject ("many").AddComponent<CtrlFiniteSayMultiple> ();
		many.player = true;
		// With random off the picks follow array order, which the assert on said depends on.
		many.random = false;
		many.duration = 0.2f;
		many.bubble = new[] { new Bubble ("SB_Thinking", "Antlike_ant_T"), new Bubble ("SB_Thinking", "Antlike_equal_T") };
		var said = new System.Collections.Generic.List<string> ();
		for (int i = 0; i < 2; i++) {
			Manager.hookTriggerController (many);
			Engine.Frames (5);
			// The first content sprite is read five frames in, while the bubble is still up.
			said.Add (jim.bubble.contentSprite[0]);
			Assert.True (framesUntil (() => !many.isTicking, 3));
		}
		Assert.Equal (new[] { "Antlike_ant_T", "Antlike_equal_T" }, said);
		var mirror = new GameObject ("mirror").AddComponent<CtrlFiniteMirrorCostumeBubble> ();
		Engine.Frame ();
		Manager.hookTriggerController (mirror);
		Engine.Frames (5);
		Assert.Contains ("Antlike_unequal_T", jim.bubble.contentSprite);
		// The layer count must match the number of content sprites.
		Assert.Equal (jim.bubble.contentSprite.Length, jim.bubble.imageLayerCount);
		Assert.True (framesUntil (() => !mirror.isTicking));
		var costume = Manager.player.GetComponent<CharacterCostume> ();
		// With these four parts worn, the mirror's bubble becomes the five-sprite list asserted
		// below.
		foreach (var part in new[] { "blackwool", "blacktexture", "pilotgoggles", "fakefilter" }) costume.wearPart (part);
		Manager.hookTriggerController (mirror);
		Engine.Frames (5);
		Assert.Equal (new[] { "Antlike_ant_T", "Antlike_but_ready_T", "Antlike_belly_ready_T", "Antlike_head_ready_T", "Antlike_equal_T" }, jim.bubble.contentSprite);
	}

	[Fact]
	public void TheDiaryTogglesShowsUnlockedCutscenesAndMapPartsAndTheyStayUnlockedThroughSaveAndLoad () {
		// The first cutscene's symbol starts hidden, and unlocking the intro is what makes it
		// visible once the diary opens.
		var symbol = Manager.diary.cutscenes[0].symbol;
		Assert.False (symbol.activeSelf);
		Manager.diary.unlockCutscene ("Cutscene_Intro_JourneyOfARoach");
		var unlock = new GameObject ("unlockMap").AddComponent<UnlockMapPart> ();
		unlock.mapPartName = "tutorial";
		unlock.mapPartMask = new GameObject ("mask").AddComponent<MeshRenderer> ();
		unlock.fadeSpeed = 2;
		Manager.hookTriggerController (unlock);
		Engine.Frames (10);
		// While the mask is fading its alpha drops below 1, and when the step ends the mask is
		// deactivated.
		Assert.True (unlock.mapPartMask.material.color.a < 1);
		Assert.True (framesUntil (() => !unlock.isTicking, 1));
		Assert.False (unlock.mapPartMask.gameObject.activeSelf);
		press (KeyCode.M);
		// M opens the diary, and while it is open the input mediator stays in DIARY.
		Assert.True (framesUntil (() => Manager.diary.state == DiaryState.OPEN, 1));
		Assert.Equal (MediatorState.DIARY, Manager.inputMediatorController.getState ());
		Assert.True (symbol.activeSelf);
		// maps[0].part is still inactive here, although the unlock step has already run.
		Assert.False (Manager.diary.maps[0].part.activeSelf);
		Manager.player.transform.position = new Vector3 (20, 40, 0);
		Engine.Frames (2);
		// Worked example: a player at (20, 40, 0) puts the diary's player symbol at local (1, 2,
		// 0), a factor of 20 on both axes.
		Assert.Equal (new Vector3 (1, 2, 0), Manager.diary.playerSymbolTransform.localPosition);
		// the intro's symbol replays it
		mouseOn (symbol.GetComponent<ActionChainButton> ());
		Assert.Same (symbol, Manager.uiController.getSelector ().getSelected ().gameObject);
		press ("mouse 0");
		// Clicking the symbol plays the cutscene, and when it ends input goes back to the diary,
		// not the game.
		Assert.True (framesUntil (() => Manager.state == Gamestate.CUTSCENE, 3));
		Assert.True (framesUntil (() => Manager.inputMediatorController.getState () == MediatorState.DIARY));
		press (KeyCode.Escape);
		Assert.True (framesUntil (() => Manager.diary.state == DiaryState.CLOSED, 1));

		// Save and load round trip through slot1: both unlocked flags must survive, and the symbol
		// is active again a few frames after loading.
		Manager.saveGameData.saveGame ("slot1");
		Manager.saveGameData.loadGame ("slot1");
		Assert.True (framesUntil (() => log.Contains ("Game successfully loaded.")));
		Assert.True (Manager.diary.cutscenes[0].unlocked && Manager.diary.maps[0].unlocked);
		Engine.Frames (3);
		Assert.True (symbol.activeSelf);
	}

	[Fact]
	public void ABubbleNearTheScreensEdgeTurnsItsCornerAway () {
		Engine.Frames (120);
		Manager.hookTriggerController (say (5));
		Engine.Frames (90);
		Assert.Equal ("SB_Thinking_TR", bubbleSprite);
		// Moving the head to 100 pixels from the right edge, half-way up and at depth 5, turns the
		// bubble from the TR sprite to the TL sprite.
		jim.headbone.position = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width - 100, Screen.height / 2, 5));
		Engine.Frames (10);
		Assert.Equal ("SB_Thinking_TL", bubbleSprite);
	}
}
