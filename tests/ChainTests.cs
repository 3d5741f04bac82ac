/*
 * Each test builds action chains the way a level designer would, from fresh GameObjects, hooks
 * them into Manager and advances the engine frame by frame. It then checks the world they should
 * have changed. The helpers make one component per GameObject, give a Wait its duration and pack
 * steps into a composite's actions list. A chain counts as running only while
 * Manager.triggerControllers holds it. framesUntil comes from BootTest and polls a condition until
 * it holds or the given limit runs out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Action chains as level designers compose them: what starts them, how they run, the steps that move and switch things.
public class ChainTests : BootTest {
	/// <summary>
	/// xUnit builds a new instance for each fact, so every test starts from a booted game in the
	/// LOOP state.
	/// </summary>
	public ChainTests () { behindTheLicenceCheck (Gamestate.LOOP); }

	/// <summary>
	/// The GameObject is named after the component type unless a name is given.
	/// </summary>
	static T step<T> (string name = null) where T : Component { return new GameObject (name ?? typeof (T).Name).AddComponent<T> (); }
	static Wait wait (float seconds) { var w = step<Wait> (); w.duration = seconds; return w; }
	/// <summary>
	/// The steps are added in argument order; the composite type T decides whether they run one
	/// after another or all at once.
	/// </summary>
	static T sequence<T> (params CtrlFinite[] steps) where T : CtrlFiniteComposite {
		var chain = step<T> ();
		chain.actions.AddRange (steps);
		return chain;
	}
	/// <summary>
	/// A chain that has not started yet or has already finished is absent from the list, so both
	/// cases give false.
	/// </summary>
	static bool running (CtrlFinite chain) { return Manager.triggerControllers.Contains (chain); }

	[Fact]
	public void ChainsStartOnStartByTriggerButtonTimerAndAfterAnotherChain () {
		// ActionChainOnStart should start this chain with no other prompt; the 5 s wait keeps it
		// listed when it is checked.
		var onStart = wait (5);
		step<ActionChainOnStart> ().actionChain = onStart;
		var enter = wait (5);
		var exit = wait (5);
		// The trigger sits at x = 10, so the player is outside it until moved there. Moving in
		// fires enterActionChain, and moving back to the origin fires exitActionChain.
		var trigger = new GameObject ("trigger");
		trigger.AddComponent<BoxCollider> ().isTrigger = true;
		trigger.transform.position = new Vector3 (10, 0, 0);
		var hook = trigger.AddComponent<ActionChainTrigger> ();
		hook.enterActionChain = enter;
		hook.exitActionChain = exit;
		hook.reactOnlyToPlayer = true;
		var byButton = wait (5);
		var button = step<ActionChainButton> ();
		button.linkedActionChain = byButton;
		// The sprite names are added in index order: lever 0, lever_hover 1, lever_down 2. That is
		// why spriteId reads 1 on hover, 2 while pressed and 1 again after the click.
		var look = button.gameObject.AddComponent<tk2dSprite> ();
		look.Collection = button.gameObject.AddComponent<tk2dSpriteCollectionData> ();
		look.Collection.spriteNames.AddRange (new[] { "lever", "lever_hover", "lever_down" });
		button.hoverSprite = "lever_hover";
		button.pressedSprite = "lever_down";
		// The timer waits 0.2 to 0.3 s before starting its chain, so the chain is not listed after
		// two frames. The short 0.01 s chain is caught by polling.
		var timed = wait (0.01f);
		var timer = step<CtrlActionChainTimed> ();
		timer.actionChain = timed;
		timer.waittimeMin = 0.2f;
		timer.waittimeMax = 0.3f;
		// ChainActionChain hooks after to first, so after starts only once the 0.2 s wait in first
		// has ended. That is also when first leaves the list.
		var first = wait (0.2f);
		var after = wait (5);
		var chainer = step<ChainActionChain> ();
		chainer.actionChainToHook = after;
		chainer.actionChainToHookTo = first;
		Manager.hookTriggerController (first);
		Manager.hookTriggerController (chainer);
		Engine.Frames (2);

		// Only the start-up chain is expected after two frames; the timed and the chained ones are
		// still waiting.
		Assert.True (running (onStart));
		Assert.False (running (timed));
		Assert.False (running (after));
		Manager.player.transform.position = new Vector3 (10, 0, 0);
		Engine.Frames (2);
		Assert.True (running (enter));
		Assert.False (running (exit));
		Manager.player.transform.position = Vector3.zero;
		Engine.Frames (2);
		Assert.True (running (exit));
		button.activateHoover ();
		Assert.Equal (1, look.spriteId);
		button.pressed (Vector3.zero);
		Assert.Equal (2, look.spriteId);
		button.click (Vector3.zero);
		Assert.Equal (1, look.spriteId);
		// A chain started by a button goes to menuTriggerControllers, not to triggerControllers.
		Assert.Contains (byButton, Manager.menuTriggerControllers);
		Assert.True (framesUntil (() => running (timed), 0.5));
		Assert.True (framesUntil (() => running (after), 0.5));
		Assert.False (running (first));
	}

	[Fact]
	public void SequencesRunStepByStepParallelsTogetherAndConditionsPickABranch () {
		var moved = new GameObject ("moved");
		var hidden = new GameObject ("hidden");
		var place = step<SetLocalPosition> ();
		place.targetTransform = moved.transform;
		place.localPosition = new Vector3 (1, 2, 3);
		var hide = step<ActivateGameObject> ();
		hide.gameObjects = new[] { hidden };
		// Step order matters here: the position is set at once, the 0.5 s wait holds the hide step
		// back, and only then is hidden switched off.
		var chain = sequence<CtrlFiniteSequence> (place, wait (0.5f), hide);
		// The same chain is hooked twice. Further down the test checks that it still leaves the
		// list when it ends and leaves no null entry behind.
		Manager.hookTriggerController (chain);
		Manager.hookTriggerController (chain);
		Engine.Frames (3);
		Assert.Equal (new Vector3 (1, 2, 3), moved.transform.localPosition);
		// After three frames the wait is still running, so hidden has not been switched yet.
		// ActivateGameObject without targetActive turns its objects off.
		Assert.True (hidden.activeSelf);
		Assert.True (framesUntil (() => !hidden.activeSelf, 1));
		Engine.Frames (2);
		Assert.False (running (chain));
		Assert.DoesNotContain (null, Manager.triggerControllers);

		// After 20 frames the 0.2 s wait has ended and the 0.5 s one has not. The parallel stays
		// listed while any of its steps still ticks.
		Wait a = wait (0.2f), b = wait (0.5f);
		var both = sequence<CtrlFiniteParallel> (a, b);
		Manager.hookTriggerController (both);
		Engine.Frames (20);
		Assert.False (a.isTicking);
		Assert.True (b.isTicking && running (both));
		Assert.True (framesUntil (() => !running (both), 0.5));

		// The condition has one AND group holding one OR group with a single switch. The switch
		// starts unmet, so the first run takes the false branch to -Vector3.one.
		var condition = new GameObject ("condition").AddComponent<Condition> ();
		var @switch = condition.gameObject.AddComponent<ConditionSwitch> ();
		condition.andTests.Add (new OrTests { orTests = new System.Collections.Generic.List<ConditionItem> { @switch } });
		var choice = step<CtrlFiniteCondition> ();
		choice.condition = condition;
		var whenTrue = step<SetLocalPosition> ();
		whenTrue.targetTransform = moved.transform;
		whenTrue.localPosition = Vector3.one;
		var whenFalse = step<SetLocalPosition> ();
		whenFalse.targetTransform = moved.transform;
		whenFalse.localPosition = -Vector3.one;
		choice.actionChainTrue = whenTrue;
		choice.actionChainFalse = whenFalse;
		Manager.hookTriggerController (choice);
		Engine.Frames (3);
		Assert.Equal (-Vector3.one, moved.transform.localPosition);
		var flip = step<SetConditionSwitch> ();
		flip.conditionSwitch = @switch;
		flip.conditionMet = true;
		// The sequence flips the switch before running the same choice again, so this time it
		// takes the true branch to Vector3.one.
		Manager.hookTriggerController (sequence<CtrlFiniteSequence> (flip, choice));
		Engine.Frames (4);
		Assert.Equal (Vector3.one, moved.transform.localPosition);
		// A Condition with no tests evaluates to false.
		Assert.False (new GameObject ("empty").AddComponent<Condition> ().checkCondition ());
	}

	[Fact]
	public void ASequenceStopsWhenAStepIsStoppedAndFinishActionChainEndsAnother () {
		// The 10 s wait keeps the sequence on its first step when FinishActionChain is hooked.
		var long1 = wait (10);
		var never = step<SetLocalPosition> ();
		never.targetTransform = new GameObject ("x").transform;
		never.localPosition = Vector3.one;
		var chain = sequence<CtrlFiniteSequence> (long1, never);
		Manager.hookTriggerController (chain);
		Engine.Frames (3);
		var finisher = step<FinishActionChain> ();
		finisher.chain = chain;
		Manager.hookTriggerController (finisher);
		Engine.Frames (3);
		Assert.False (running (chain));
		Assert.False (long1.isTicking);
		// The second step never ran, so the target keeps its default local position of zero.
		// Finishing a sequence stops its current step and skips the rest.
		Assert.Equal (Vector3.zero, never.targetTransform.localPosition);
	}

	[Fact]
	public void MovingStepsEndOnTheirTargets () {
		var box = new GameObject ("box");
		var goal = new GameObject ("goal");
		goal.transform.position = new Vector3 (4, 0, 0);
		// SetTransform copies both position and rotation from goal over 0.5 s. Meanwhile
		// SetRotation turns goal itself to 180° over 0.3 s, so only the box's position is checked
		// against a fixed value.
		goal.transform.rotation = Quaternion.Euler (0, 90, 0);
		var move = step<SetTransform> ();
		move.target = box.transform;
		move.targetTransform = goal.transform;
		move.setPosition = move.setRotation = true;
		move.duration = 0.5f;
		var turn = step<SetRotation> ();
		turn.target = goal.transform;
		turn.targetRotation = new Vector3 (0, 180, 0);
		turn.duration = 0.3f;
		var knock = step<SetKnockBack> ();
		// SetKnockBack acts on the player; the test expects him to end at (0, 0, -1).
		knock.setBackVector = new Vector3 (0, 0, -1);
		knock.duration = 0.2f;
		var path = new[] { new GameObject ("p1").transform, new GameObject ("p2").transform };
		path[0].position = new Vector3 (0, 0, 1);
		path[1].position = new Vector3 (0, 0, 2);
		// The follower runs the two waypoints at speed 10 and must finish on the last one, (0, 0,
		// 2).
		var follow = step<FollowPath> ();
		follow.waypoints = path;
		follow.followingTransform = new GameObject ("follower").transform;
		follow.speed = 10;
		var rotator = new GameObject ("wheel").AddComponent<CtrlRotator> ();
		rotator.rotationPivot = rotator.transform;
		rotator.anglePerSecond = 0;
		// The rotator starts at 0°/s and the step raises it to 90°/s.
		var speedUp = step<CtrlFiniteChangeRotatorSpeed> ();
		speedUp.rotatorControllers = new[] { rotator };
		speedUp.targetSpeed = 90;
		var parent = step<SetTransformParent> ();
		parent.parent = goal.transform;
		parent.target = box.transform;
		// All five moving steps run in one parallel. The third argument to framesUntil is the
		// limit for all four tweens to stop ticking.
		Manager.hookTriggerController (sequence<CtrlFiniteParallel> (move, turn, knock, follow, speedUp));
		Engine.Frames (2);
		Assert.True (move.isTicking);
		Assert.True (framesUntil (() => !move.isTicking && !turn.isTicking && !knock.isTicking && !follow.isTicking, 3));
		Assert.Equal (new Vector3 (4, 0, 0), box.transform.position);
		Assert.True (Quaternion.Angle (Quaternion.Euler (0, 180, 0), goal.transform.localRotation) < 0.5f);
		Assert.Equal (new Vector3 (0, 0, -1), Manager.player.transform.position);
		Assert.Equal (path[1].position, follow.followingTransform.position);
		Assert.Equal (90, rotator.anglePerSecond);
		// Reparenting runs on its own after the parallel.
		Manager.hookTriggerController (parent);
		Engine.Frames (2);
		Assert.Same (goal.transform, box.transform.parent);
	}

	[Fact]
	public void SwitchingStepsChangeObjectsItemsMenuAndLevels () {
		var shown = new GameObject ("shown");
		shown.SetActive (false);
		var show = step<ActivateGameObject> ();
		show.gameObjects = new[] { shown };
		show.targetActive = true;
		var wall = new GameObject ("wall").AddComponent<BoxCollider> ();
		var noCollider = step<EnableCollider> ();
		noCollider.colliders = new Collider[] { wall };
		var body = new GameObject ("body").AddComponent<Rigidbody> ();
		var physics = step<EnablePhysics> ();
		physics.rigidBodys = new[] { body };
		physics.targetEnabled = true;
		body.isKinematic = true;
		var timer = step<CtrlActionChainTimed> ();
		var stopTimer = step<EnableController> ();
		stopTimer.controllers = new CtrlBase[] { timer };
		var give = step<GiveItem> ();
		// GiveItem takes a semicolon-separated list, so both key and cup are given; removing key
		// leaves only cup.
		give.item = "key;cup";
		var take = step<RemoveItem> ();
		take.item = "key";
		int built = 0;
		// The level builder counts its calls and makes a LevelContainer-tagged root named after
		// the scene. UnLoadScene is checked by that root disappearing.
		Engine.levelBuilders["storeroom"] = () => { built++; new GameObject ("MasterPivot_storeroom") { tag = "LevelContainer" }; };
		var load = step<LoadScene> ();
		load.sceneName = "storeroom";
		// The steps run in order within one sequence. EnableCollider and EnableController have no
		// target state set and switch their objects off.
		Manager.hookTriggerController (sequence<CtrlFiniteSequence> (show, noCollider, physics, stopTimer, give, take, load));
		Engine.Frames (12);
		Assert.True (shown.activeSelf);
		Assert.False (wall.enabled);
		Assert.False (body.isKinematic);
		Assert.False (timer.isTicking);
		Assert.Equal (new[] { "cup" }, Manager.player.getInventory ());
		Assert.True (framesUntil (() => built == 1, 1));
		var unload = step<UnLoadScene> ();
		unload.sceneName = "storeroom";
		Manager.hookTriggerController (unload);
		Engine.Frames (3);
		Assert.Null (GameObject.FindGameObjectWithTag ("LevelContainer"));
		var toMenu = step<ChangeMenustate> ();
		// Changing to a menu state pauses the game as well, as the PAUSE check below shows.
		toMenu.targetState = Menustate.OPTIONS;
		Manager.hookTriggerController (toMenu);
		Engine.Frames (2);
		Assert.Equal (Gamestate.PAUSE, Manager.state);
		Assert.Equal (Menustate.OPTIONS, Manager.menu.getMenuState ());
	}

	[Fact]
	public void PlayerAndInteractionStepsSwitchWhatTheyName () {
		var cup = new GameObject ("cup").AddComponent<Interaction> ();
		cup.gameObject.AddComponent<BoxCollider> ();
		cup.transform.position = new Vector3 (0, 0.5f, 1.5f);
		// cup has a collider and gives "cup"; other has none and gives "saucer". SwitchInteraction
		// moves the collection's active entry from 0 to 1.
		cup.elements = new[] { new InteractionElement { giveItem = "cup" } };
		var other = new GameObject ("other").AddComponent<Interaction> ();
		other.elements = new[] { new InteractionElement { giveItem = "saucer" } };
		var set = new GameObject ("set").AddComponent<InteractionCollection> ();
		set.interactionList = new[] { cup, other };
		var noLook = step<EnableHeadlookController> ();
		// With disable set, the head-look effect is expected to drop to 0. EnablePlayerController
		// with no settings is expected to stop player movement ticking.
		noLook.disable = true;
		var freeze = step<EnablePlayerController> ();
		var off = step<EnableInteractionObject> ();
		off.interactionObjects = new InteractionObject[] { cup };
		var cursor = step<SetInteractionCursor> ();
		cursor.interactionObjects = new InteractionObject[] { other };
		cursor.targetCursorType = CursorType.TALK;
		var next = step<SwitchInteraction> ();
		next.interactionCollection = set;
		var use = step<DoInteraction> ();
		// DoInteraction runs other's element directly, which puts saucer into the inventory.
		use.interactions = new[] { other };
		var water = new GameObject ("water").AddComponent<FlowController> ();
		var flow = step<SetFlowSpeed> ();
		flow.flowController = water;
		flow.targetSpeed = 3;
		var hide = step<DisablePlayerInteraction> ();
		var camTarget = step<SwitchPlayerCamTarget> ();
		camTarget.newTarget = cup.transform;
		camTarget.duration = 5;
		var platform = new GameObject ("platform").transform;
		var ride = step<SetPlayerParent> ();
		ride.parent = platform;
		// Ten steps run in order; 25 frames give them time to take effect before the checks.
		Manager.hookTriggerController (sequence<CtrlFiniteSequence> (freeze, noLook, off, cursor, next, use, flow, hide, ride, camTarget));
		Engine.Frames (25);
		Assert.Equal (0, Manager.player.GetComponent<HeadLookController> ().effect);
		Assert.False (Manager.player.GetComponent<CtrlPlayerMovement> ().isTicking);
		Assert.False (cup.isEnabled);
		Assert.Equal (CursorType.TALK, other.getFixedMouseCursorType ());
		Assert.Equal (1, set.activeInteraction);
		Assert.Contains ("saucer", Manager.player.getInventory ());
		Assert.Equal (3, water.speed);
		Assert.False (Manager.player.interactionCollider.enabled);
		Assert.Same (cup.transform, Manager.ctrlPlayerCam.followTarget);
		Assert.Same (platform, Manager.player.transform.parent);
	}

	[Fact]
	public void WalkTowardsWalksAnotherCharacterAlongItsWaypoints () {
		var ant = new GameObject ("ant");
		// The ant starts 5 units from the goal along x and must come within 0.3 of it.
		ant.transform.position = new Vector3 (-3, 0, 6);
		ant.AddComponent<Animation> ();
		ant.AddComponent<Character> ();
		var walker = ant.AddComponent<Walker> ();
		walker.lookRotationTransform = new GameObject ("look").transform;
		var goal = new GameObject ("goal").transform;
		goal.position = new Vector3 (2, 0, 6);
		var walk = step<WalkTowards> ();
		walk.walker = walker;
		walk.waypoints = new[] { goal };
		Manager.hookTriggerController (walk);
		Assert.True (framesUntil (() => Vector3.Distance (ant.transform.position, goal.position) < 0.3f, 4));
	}
}
