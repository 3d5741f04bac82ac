/*
 * These tests place character controllers with BootTest's placed helper and a setup lambda. They
 * drive them through steps, input messages or frames, and check states, hooked chains and
 * positions. speakerLikeJims lends an NPC the player's speech-bubble objects so it can speak. run
 * hooks one step and gives it two frames. The scripted-character tests share the scripted builder,
 * which walks an NPC from a fixed start over the given waypoint sections.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Ants, cup and balls, costumes, the flamethrower and scripted characters.
public class CharacterTests : BootTest {
	public CharacterTests () { behindTheLicenceCheck (Gamestate.LOOP); }

	/// <summary>
	/// Unlike the chain tests, step here only builds CtrlFinite steps and always names the
	/// GameObject after the type.
	/// </summary>
	static T step<T> () where T : CtrlFinite { return new GameObject (typeof (T).Name).AddComponent<T> (); }
	static Wait wait (float seconds) { var w = step<Wait> (); w.duration = seconds; return w; }
	static void run (CtrlFinite step) { Manager.hookTriggerController (step); Engine.Frames (2); }
	/// <summary>
	/// The bubble objects are the player's own, and headbone is the object's own transform.
	/// </summary>
	static Speaker speakerLikeJims (GameObject on) {
		var s = on.AddComponent<Speaker> ();
		s.speechBubble = Manager.player.getSpeakerComponent ().speechBubble;
		s.speechBubbleContent = Manager.player.getSpeakerComponent ().speechBubbleContent;
		s.headbone = on.transform;
		return s;
	}

	[Fact]
	public void AnAntWatcherSeesOrHearsThePlayerThenCatchesHimUnlessSomethingHidesHim () {
		var caught = wait (10);
		var ant = new GameObject ("ant");
		// The ant faces 180° at z = 4. The 3×3 wall at z = 2 stands between it and the player, so
		// for 60 frames nothing should catch him.
		ant.transform.position = new Vector3 (0, 0.5f, 4);
		ant.transform.rotation = Quaternion.Euler (0, 180, 0);
		var wall = new GameObject ("wall");
		wall.AddComponent<BoxCollider> ().size = new Vector3 (3, 3, 0.2f);
		wall.transform.position = new Vector3 (0, 0.5f, 2);
		var watcher = placed<CtrlAntWatcher> (w => { speakerLikeJims (w.gameObject); w.reactionTime = 0.5f; w.gotYouWaitTime = 0.5f; w.actionChain = caught; });
		watcher.transform.position = ant.transform.position;
		watcher.transform.rotation = ant.transform.rotation;
		Engine.Frames (60);
		Assert.DoesNotContain (caught, Manager.triggerControllers);
		// With the wall gone, the camera is expected to turn to the watcher first, then the caught
		// chain is hooked.
		wall.SetActive (false);
		Assert.True (framesUntil (() => Manager.ctrlPlayerCam.followTarget == watcher.transform, 2));
		Assert.True (framesUntil (() => Manager.triggerControllers.Contains (caught), 2));
		// By the time the caught chain runs, the camera must no longer follow the watcher.
		Assert.Null (Manager.ctrlPlayerCam.followTarget == watcher.transform ? watcher : null);
	}

	[Fact]
	public void ADancingAntDancesToItsTrackAndSearchesWhenMadeSuspicious () {
		var radio = new GameObject ("radio").AddComponent<Radio> ();
		radio.trackIDs = new[] { "a", "b", "c" };
		var noise = new GameObject ("noise").AddComponent<Interaction> ();
		noise.elements = new[] { new InteractionElement () };
		var lookout = new GameObject ("lookout");
		var search = step<ActivateGameObject> ();
		search.gameObjects = new[] { lookout };
		var dancing = step<Wait> ();
		dancing.duration = 10;
		// The ant dances only to track 2 of three, so the radio is set to that track before it
		// plays.
		var ant = placed<CtrlDancingAnt> (d => { d.antComponent = d.GetComponent<Ant> (); d.radio = radio; d.dancingTrack = 2;
			d.searchActionChain = search; d.startDanceActionChain = dancing; d.stopDanceActionChain = wait (0.1f); d.suspicionTrigger = noise; });
		Engine.Frames (2);
		radio.setTrack (2);
		radio.setPlaying (true);
		Engine.Frames (2);
		Assert.Equal (Ant.AntState.DANCING, ant.antComponent.currentState);
		Assert.Contains (dancing, Manager.triggerControllers);
		// Stopping the radio ends the dance and brings the ant back to WAITING.
		radio.setPlaying (false);
		Assert.True (framesUntil (() => ant.antComponent.currentState == Ant.AntState.WAITING, 1));
		// The lookout starts active, so finding it inactive shows the search chain ran on the
		// suspicious noise. The ant stays in WAITING.
		noise.interact ();
		Engine.Frames (3);
		Assert.False (lookout.activeSelf);
		Assert.Equal (Ant.AntState.WAITING, ant.antComponent.currentState);
	}

	[Fact]
	public void CupAndBallsCheatsUnlessTheOpponentIsDistracted () {
		var won = wait (10);
		var lost = wait (10);
		var opponent = new GameObject ("bugdog").AddComponent<CupNBallsPlayer> ();
		opponent.winActionChain = won;
		opponent.lostActionChain = lost;
		var cups = Enumerable.Range (0, 3).Select (i => new GameObject ("cup" + i).AddComponent<tk2dSprite> ()).ToArray ();
		var game = new GameObject ("table").AddComponent<CupNBalls> ();
		game.playerList = new[] { opponent };
		game.cups = cups;
		game.ball = new GameObject ("ball");
		var pick = step<CtrlFiniteChangePlayer> ();
		pick.cupNBalls = game;
		// Index 0 picks the only entry of playerList as the opponent.
		pick.cupNBallsPlayer = 0;
		run (pick);
		var ctrl = placed<CtrlCupNBalls> (c => c.cupNBalls = game);
		var enable = step<EnableController> ();
		enable.controllers = new CtrlBase[] { ctrl };
		enable.targetEnabled = true;
		run (enable);
		ctrl.SendMessage ("playerClickShuffle");
		Engine.Frames (2);
		Assert.Equal (CupNBalls.CupNBallsState.WAITFORGUESS, game.state);
		// guessCorrect 0, 1 or 2 maps to the message playerClickCup1, Cup2 or Cup3. The right cup
		// is clicked, yet an undistracted opponent still wins, so his winActionChain runs.
		ctrl.SendMessage ("playerClick" + new[] { "Cup1", "Cup2", "Cup3" }[game.guessCorrect]);
		Assert.True (framesUntil (() => !ctrl.isTicking, 2));
		Assert.True (game.playerLost);
		Assert.Contains (won, Manager.triggerControllers);

		// The same enable step is hooked again to start a second round.
		run (enable);
		ctrl.SendMessage ("playerClickShuffle");
		Engine.Frames (2);
		// While the 0.5 s distraction lasts, the right guess counts: playerLost stays false and
		// the opponent's lostActionChain runs.
		var distract = step<CtrlFiniteDistractPlayer> ();
		distract.cupNBallsPlayer = opponent;
		distract.duration = 0.5f;
		run (distract);
		Assert.True (opponent.isDistracted);
		ctrl.SendMessage ("playerClick" + new[] { "Cup1", "Cup2", "Cup3" }[game.guessCorrect]);
		Assert.True (framesUntil (() => !ctrl.isTicking, 3));
		Assert.False (game.playerLost);
		Assert.Contains (lost, Manager.triggerControllers);
	}

	[Fact]
	public void WearingShowsThePartsAndTheFlamethrowerLightsFlammablesItReaches () {
		var costume = Manager.player.GetComponent<CharacterCostume> ();
		// The goggles are a child of the player and start hidden; wearing shows them, and
		// unwearing hides them again.
		var goggles = find (Manager.player, "pilotgoggles").gameObject;
		var wear = step<CtrlFiniteWear> ();
		wear.itemId = "pilotgoggles";
		Engine.Frame ();
		Assert.False (goggles.activeSelf);
		run (wear);
		Engine.Frames (2);
		Assert.True (costume.wearsPart ("pilotgoggles") && goggles.activeSelf);
		var unwear = step<CtrlFiniteUnwear> ();
		unwear.itemId = "pilotgoggles";
		Engine.Frame ();
		run (unwear);
		Engine.Frames (2);
		Assert.False (goggles.activeSelf);

		var burnt = wait (10);
		// burnt must be listed right after the flamethrower is switched on, while the 0.01 s chain
		// may already be over.
		var always = wait (0.01f);
		var curtain = new GameObject ("curtain");
		curtain.AddComponent<BoxCollider> ();
		// The curtain sits 1.5 above the origin and has a collider. Layer 8 is masked out of the
		// flamethrower's reach through the bit 1 << 8.
		curtain.transform.position = new Vector3 (0, 1.5f, 0);
		var flammable = curtain.AddComponent<Flammable> ();
		flammable.burnActionChain = burnt;
		flammable.alwaysBurnActionChain = always;
		var flame = Manager.player.gameObject.AddComponent<CtrlFlamethrower> ();
		flame.ignoreLayers = 1 << 8;
		Engine.Frame ();
		var on = step<EnableController> ();
		on.controllers = new CtrlBase[] { flame };
		on.targetEnabled = true;
		run (on);
		Assert.Contains (burnt, Manager.triggerControllers);
		Assert.True (flammable.getFlamming ());
	}

	[Fact]
	public void AScriptedCharacterWalksTheWaypointsOfEachSectionProcessesThemAndEnds () {
		// wp1 leads to wp2 in the first section. wp3 alone forms the next section, and its
		// actionSequence shows done once it is processed.
		var first = new GameObject ("wp1").AddComponent<Waypoint> ();
		first.transform.position = new Vector3 (2, 0, 6);
		var second = new GameObject ("wp2").AddComponent<Waypoint> ();
		second.transform.position = new Vector3 (2, 0, 8);
		first.nextWaypoint = second;
		var nextSection = new GameObject ("wp3").AddComponent<Waypoint> ();
		nextSection.transform.position = new Vector3 (-1, 0, 8);
		var done = new GameObject ("done");
		done.SetActive (false);
		var show = step<ActivateGameObject> ();
		show.gameObjects = new[] { done };
		show.targetActive = true;
		nextSection.actionSequence = show;
		var npc = scripted (first, nextSection);
		var sc = npc.scriptedCharacter;
		Assert.True (framesUntil (() => Vector3.Distance (npc.transform.position, second.transform.position) < 0.3f, 5));
		// saved between the sections, and once in the second
		Assert.True (framesUntil (() => sc.state == ScriptedCharacterState.INIT_NEXT_SECTIONS, 5));
		// Two saves are taken one frame apart, one between the sections and one inside the second.
		// Loading them later restores INIT_NEXT_SECTIONS and wp3 as the target.
		var between = sc.getSaveObject ();
		Engine.Frame ();
		var later = sc.getSaveObject ();
		Assert.True (framesUntil (() => done.activeSelf, 5));
		Assert.True (Vector3.Distance (npc.transform.position, nextSection.transform.position) < 0.3f);
		Assert.True (framesUntil (() => sc.state == ScriptedCharacterState.END, 5));
		sc.setLoadedData (between);
		Assert.Equal (ScriptedCharacterState.INIT_NEXT_SECTIONS, sc.state);
		sc.setLoadedData (later);
		Assert.Same (nextSection, sc.getTargetWaypoint ());
	}

	/// <summary>
	/// Each section is given by its first waypoint. The state starts at LOOKING_FOR_WAYPOINT so the
	/// NPC sets off from (-2, 0, 6) without further prompting.
	/// </summary>
	static CtrlScriptedCharacter scripted (params Waypoint[] sections) {
		var npc = placed<CtrlScriptedCharacter> (c => {
			c.gameObject.AddComponent<Animation> ();
			c.gameObject.AddComponent<Character> ();
			var sc = c.gameObject.AddComponent<ScriptedCharacter> ();
			sc.firstWaypoints = sections;
			sc.speaker = speakerLikeJims (c.gameObject);
			sc.state = ScriptedCharacterState.LOOKING_FOR_WAYPOINT;
			c.gameObject.AddComponent<Walker> ().lookRotationTransform = new GameObject ("look").transform;
		});
		npc.transform.position = new Vector3 (-2, 0, 6);
		return npc;
	}

	[Fact]
	public void AWaypointSpeakingThroughThePlayerDoesNotTalkOverHisNextBubble () {
		var wp = new GameObject ("wp").AddComponent<Waypoint> ();
		wp.transform.position = new Vector3 (-2, 0, 7);
		wp.overwriteSpeakerWithPlayer = true;
		// The bubble is shown through the player's speaker. processCondition is an empty
		// Condition, which evaluates to false, so the waypoint keeps waiting on it.
		wp.bubble = new Bubble ("SB_Thinking", "QuestionMark_T");
		wp.processCondition = new GameObject ("never").AddComponent<Condition> ();
		scripted (wp);
		var jim = Manager.player.getSpeakerComponent ();
		Assert.True (framesUntil (() => jim.isDisplaying (), 5));
		Assert.Equal ("QuestionMark_T", jim.bubble.contentSprite[0]);
		// The player says a new bubble with -1 as the second argument; five frames later the
		// waypoint must not have put its own bubble back.
		jim.say (new Bubble ("SB_Thinking", "Antlike_ant_T"), -1);
		Engine.Frames (5);
		Assert.Equal ("Antlike_ant_T", jim.bubble.contentSprite[0]);
	}
}
