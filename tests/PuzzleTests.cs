/*
 * Drives level puzzles through their controllers: the Safe and its keys, the electricity generator
 * and receiver linker, the walk wheel, the flies and the fish eye. Wait chains of 10 seconds serve
 * as markers, and a test checks whether a given one has been hooked into
 * Manager.triggerControllers. step creates a controller on a GameObject named after its type, run
 * hooks it and advances two frames, and enable turns a controller on by running an
 * EnableController through run. atHand puts a newly added inventory item into the player's hand,
 * and several tests let a frame pass before enabling or clicking so that placed components have
 * started.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Level puzzles: the safe, electricity, the walk wheel, the flies and the fish eye.
public class PuzzleTests : BootTest {
	public PuzzleTests () { behindTheLicenceCheck (Gamestate.LOOP); }

	static T step<T> () where T : CtrlFinite { return new GameObject (typeof (T).Name).AddComponent<T> (); }
	/// <summary>
	/// Callers that need a distinct marker call this each time, so every chain is its own object
	/// even though all share the same duration.
	/// </summary>
	static Wait wait (float seconds = 10) { var w = step<Wait> (); w.duration = seconds; return w; }
	static void run (CtrlFinite step) { Manager.hookTriggerController (step); Engine.Frames (2); }
	static void enable (CtrlBase controller) {
		var on = step<EnableController> ();
		on.controllers = new[] { controller };
		on.targetEnabled = true;
		run (on);
	}
	static void atHand (string item) {
		Manager.player.addItem (item);
		// The index is looked up after adding, so the item at hand is the one just added.
		Manager.player.setItemIDAtHand (Manager.player.getItemIndex (item));
	}

	[Fact]
	public void KeysThatFitGoIntoTheSafeTheRightOnesUnlockItAndAnEmptyHandTakesTheTopKeyBack () {
		// Each key's sprite name is its item id plus "_sprite"; only "redKey_sprite" exists in the
		// collection, at index 1 after "hole".
		SafeKey key (string item) { var k = new GameObject (item).AddComponent<SafeKey> (); k.itemID = item; k.spriteID = item + "_sprite"; return k; }
		SafeKey red = key ("redKey"), blue = key ("blueKey");
		var keyholeSprite = new GameObject ("hole").AddComponent<tk2dSprite> ();
		keyholeSprite.Collection = keyholeSprite.gameObject.AddComponent<tk2dSpriteCollectionData> ();
		keyholeSprite.Collection.spriteNames.AddRange (new[] { "hole", "redKey_sprite" });
		var hole = new GameObject ("keyhole").AddComponent<SafeKeyhole> ();
		hole.keyholeSprite = keyholeSprite;
		// Red is both needed and fitting for the keyhole, while blue is neither, so clicking with
		// blue leaves it in the inventory and the Safe locked.
		hole.neededKeys.Add (red);
		hole.fittingKeys.Add (red);
		var unlocked = wait ();
		var safe = placed<Safe> (s => { s.keys.AddRange (new[] { red, blue }); s.keyholes.Add (hole); });
		var control = placed<CtrlSafe> (c => { c.safe = safe; c.unlockActionChain = unlocked; });
		var panel = placed<SafePanel> (p => { p.panelTransform = p.transform; p.safe = safe; p.safeController = control; });
		var button = placed<SafeButton> (b => { b.safeController = control; b.representedKeyhole = hole; });
		// Two frames let the placed components start before the first click.
		Engine.Frames (2);
		atHand ("blueKey");
		button.click (Vector3.zero);
		Assert.Contains ("blueKey", Manager.player.getInventory ());
		Assert.False (safe.isUnlocked ());
		atHand ("redKey");
		button.click (Vector3.zero);
		// The fitting key leaves the inventory, the Safe unlocks and the unlock chain is hooked.
		Assert.DoesNotContain ("redKey", Manager.player.getInventory ());
		Assert.True (safe.isUnlocked ());
		Assert.Contains (unlocked, Manager.triggerControllers);
		// A child sprite other than the keyhole itself must now show spriteId 1, the index of
		// "redKey_sprite".
		Assert.Contains (keyholeSprite.GetComponentsInChildren<tk2dSprite> (), s => s != keyholeSprite && s.spriteId == 1);
		// With an empty hand, clicking takes the last inserted key back, which returns redKey and
		// locks the Safe again.
		Manager.player.dropItemAtHand ();
		button.click (Vector3.zero);
		Assert.Contains ("redKey", Manager.player.getInventory ());
		Assert.False (safe.isUnlocked ());
	}

	[Fact]
	public void TheGeneratorPowersItsReceiverAtItsLevelAndSwitchingMovesThePower () {
		// Each receiver gets two start and two stop chains, one per power level: level 1 hooks
		// index 0 and level 2 hooks index 1, as the asserts below check.
		ElectricityReceiver receiver (string name, out CtrlFinite[] starts, out CtrlFinite[] stops) {
			var r = new GameObject (name).AddComponent<ElectricityReceiver> ();
			r.startActionChains = starts = new CtrlFinite[] { wait (), wait () };
			r.stopActionChains = stops = new CtrlFinite[] { wait (), wait () };
			return r;
		}
		var lamp = receiver ("lamp", out var lampStarts, out var lampStops);
		var fan = receiver ("fan", out var fanStarts, out _);
		var generator = new GameObject ("generator").AddComponent<ElectricityGenerator> ();
		generator.electricityReceivers = new[] { new ERElement { electricityReceiver = lamp, startActionChain = wait (), stopActionChain = wait () },
			new ERElement { electricityReceiver = fan, startActionChain = wait (), stopActionChain = wait () } };
		generator.gameObject.AddComponent<CtrlElectricityGenerator> ().electricityGenerator = generator;
		// After two frames the generator powers its first receiver, the lamp, at level 1.
		Engine.Frames (2);
		Assert.Equal (1, lamp.powerLevel);
		Assert.Contains (lampStarts[0], Manager.triggerControllers);
		var more = step<CtrlFiniteChangeGeneratorPower> ();
		more.electricityGenerator = generator;
		// Raising the power moves the lamp from level 1 to 2 and hooks its second start chain.
		run (more);
		Assert.Equal (2, lamp.powerLevel);
		Assert.Contains (lampStarts[1], Manager.triggerControllers);
		var hasPower = new GameObject ("check").AddComponent<ConditionHasPower> ();
		// With once false the condition can be checked again; it is false first because the fan
		// has no power yet.
		hasPower.once = false;
		hasPower.checkingReceiver = fan;
		Assert.False (hasPower.checkConditionItem ());
		var swap = step<CtrlFiniteSwitchGeneratorReceiver> ();
		swap.electricityGenerator = generator;
		// Switching moves the whole level 2 from the lamp to the fan, so the lamp drops to 0 and
		// the fan's second start chain is hooked.
		run (swap);
		Assert.Equal (0, lamp.powerLevel);
		Assert.Equal (2, fan.powerLevel);
		Assert.Contains (fanStarts[1], Manager.triggerControllers);
		Assert.True (hasPower.checkConditionItem ());
	}

	[Fact]
	public void TheWalkWheelTurnsWhileThePlayerWalksOnIt () {
		// A Walkable floor centred at the origin, which the wheel test needs for the player to
		// walk.
		var floor = new GameObject ("floor") { tag = "Walkable" };
		floor.AddComponent<BoxCollider> ().size = new Vector3 (40, 1, 40);
		floor.transform.position = new Vector3 (0, -0.5f, 0);
		var rotator = new GameObject ("wheel").AddComponent<CtrlRotator> ();
		rotator.rotationPivot = rotator.transform;
		// The large acceleration lets the wheel reach a nonzero speed within the 30 frames that
		// follow.
		rotator.angleAcceleration = 1000;
		var started = wait ();
		var wheel = placed<CtrlWalkWheel> (w => { w.controlledRotator = rotator; w.maximumSpeed = 90; w.startRotationChain = started; });
		Engine.Frame ();
		enable (wheel);
		// A horizontal input of -1 keeps the player walking for 30 frames, after which the start
		// chain must be hooked and the pivot turned.
		Input.SetAxis ("Horizontal", -1);
		Engine.Frames (30);
		Assert.Contains (started, Manager.triggerControllers);
		Assert.NotEqual (0, rotator.anglePerSecond);
		Assert.NotEqual (Quaternion.identity, rotator.transform.localRotation);
	}

	[Fact]
	public void AnAnnoyingFlyFliesUpWhenThePlayerComesNearAndTheFishEyeWatchesHim () {
		var up = new GameObject ("ceiling");
		up.transform.position = new Vector3 (1, 4, 1);
		var down = new GameObject ("floorSpot");
		down.transform.position = new Vector3 (1, 0, 1);
		// The fly's route up is a single point at (1,4,1) and its route down a single point at
		// (1,0,1), and it starts on the floor spot.
		var fly = placed<CtrlAnnoyingFly> (f => { f.wayToCeiling = new[] { up }; f.wayToFloor = new[] { down }; f.conditionToStopFly = f.gameObject.AddComponent<Condition> (); });
		fly.transform.position = new Vector3 (1, 0, 1);
		// The fly must come within 0.1 of the ceiling point.
		Assert.True (framesUntil (() => Vector3.Distance (fly.transform.position, up.transform.position) < 0.1f, 3));
		var eye = new GameObject ("eye").AddComponent<CtrlFishEyeFollow> ();
		eye.transform.position = new Vector3 (0, 0.5f, 5);
		Engine.Frame ();
		enable (eye);
		// Once enabled, the eye must face the player's head bone to within one degree.
		Assert.True (Vector3.Angle (eye.transform.forward, Manager.player.getSpeakerComponent ().headbone.position - eye.transform.position) < 1);
	}

	[Fact]
	public void TheReceiverLinkerEmpowersTheItemBreaksOnDistanceOrObstaclesAndOnceLinkedPassesPowerOn () {
		// Receiver a doubles as the tesla object and has two chains per side, so it can reach
		// power level 2; b has one of each.
		var a = new GameObject ("tesla").AddComponent<ElectricityReceiver> ();
		a.startActionChains = new CtrlFinite[] { wait (), wait () };
		a.stopActionChains = new CtrlFinite[] { wait (), wait () };
		var b = new GameObject ("lamp").AddComponent<ElectricityReceiver> ();
		b.startActionChains = new CtrlFinite[] { wait () };
		b.stopActionChains = new CtrlFinite[] { wait () };
		var bolts = new GameObject ("bolts").AddComponent<BoltEffect> ();
		ParticleSystem particles () { return new GameObject ("particles").AddComponent<ParticleSystem> (); }
		bolts.bolt1Flash = particles (); bolts.bolt2Flash = particles (); bolts.bolt1Brzl = particles (); bolts.bolt2Brzl = particles ();
		var linker = new GameObject ("linker").AddComponent<ReceiverLinker> ();
		linker.electricityReceiverA = a;
		linker.electricityReceiverB = b;
		linker.teslaObject = a.gameObject;
		// The tesla is put at (0,1,3), and breakLayer below is set to 1.
		linker.teslaObject.transform.position = new Vector3 (0, 1, 3);
		linker.empoweredItemObject = new GameObject ("glowingFork");
		linker.empoweredItemObject.SetActive (false);
		linker.effectboltTesla = new GameObject ("boltA").transform;
		linker.effectboltPlayer = new GameObject ("boltB").transform;
		linker.normalItem = "fork";
		linker.empoweredItem = "glowingFork";
		linker.breakLayer = 1;
		linker.boltEffect = bolts;
		var control = new GameObject ("link").AddComponent<CtrlReceiverLinker> ();
		control.receiverLinker = linker;
		Engine.Frame ();
		Manager.player.addItem ("fork");
		// Enabling the link swaps the fork for glowingFork, shows the tesla bolt and sets the
		// first flash's start size to 0.5.
		enable (control);
		Assert.Contains ("glowingFork", Manager.player.getInventory ());
		Assert.True (linker.effectboltTesla.gameObject.activeSelf);
		Assert.Equal (0.5f, bolts.bolt1Flash.startSize);
		var wall = new GameObject ("wall");
		wall.AddComponent<BoxCollider> ().size = new Vector3 (4, 4, 0.2f);
		// The wall is a thin 4 by 4 box across the z=1.5 plane; with it there, the link must stop
		// ticking within two frames and give the plain fork back.
		wall.transform.position = new Vector3 (0, 1, 1.5f);
		Engine.Frames (2);
		Assert.False (control.isTicking);
		Assert.Contains ("fork", Manager.player.getInventory ());
		wall.SetActive (false);
		enable (control);
		// After the wall is gone and the link enabled again, activating the empowered item object
		// lets the linker become linked.
		linker.empoweredItemObject.SetActive (true);
		Engine.Frames (2);
		Assert.True (linker.linked);
		// Once linked, power set on a must reach b at the same level.
		a.powerLevel = 1;
		Engine.Frames (2);
		Assert.Equal (1, b.powerLevel);
	}

	[Fact]
	public void ARunningFlyCirclesDodgesThePlayerAndIsCaughtInAFixedNet () {
		GameObject point (string name, float x, float z) { var g = new GameObject (name); g.transform.position = new Vector3 (x, 0, z); return g; }
		// Each waypoint has an alternate point 3 units further along z, used when the fly dodges.
		RunningFlyWaypoint wp (string name, float x, float z) { return new RunningFlyWaypoint { normalWP = point (name, x, z), alterWP = point (name + "Alt", x, z + 3) }; }
		var hit = wait ();
		var caught = wait ();
		var fly = new GameObject ("fly").AddComponent<CtrlRunningFly> ();
		fly.transform.position = new Vector3 (-6, 0, 0);
		// The circle runs along the x axis at z=0, and the jump waypoints carry on past x=6
		// towards the net.
		fly.circleWaypoints = new[] { wp ("Waypoint0", -6, 0), wp ("Waypoint1", -3, 0), wp ("Waypoint2", 3, 0), wp ("Waypoint0StartJump", 6, 0) };
		fly.jumpWaypoints = new[] { wp ("WaypointJump1JumpNow", 8, 0), wp ("WaypointJump4Net", 10, 0), wp ("WaypointJump5", 12, 0) };
		fly.hitJimChain = hit;
		fly.flyInNetChain = caught;
		fly.flyNetFixed = new GameObject ("net");
		fly.flyInNet = new GameObject ("netWithFly");
		fly.flyInNet.SetActive (false);
		// The player stands at x=3.6, close to Waypoint2 at x=3, so the fly first hits him and
		// hooks the hit chain, then moves onto alternate points with z above 1.
		Manager.player.transform.position = new Vector3 (3.6f, 0, 0);
		Assert.True (framesUntil (() => Manager.triggerControllers.Contains (hit), 3));
		Assert.True (framesUntil (() => fly.transform.position.z > 1, 2));
		// Moving the player far away lets the fly finish its jump; it must end inactive, with the
		// fixed net hidden, the net holding the fly shown and the caught chain hooked.
		Manager.player.transform.position = new Vector3 (0, 0, -20);
		Assert.True (framesUntil (() => !fly.gameObject.activeSelf, 15));
		Assert.True (fly.flyInNet.activeSelf && !fly.flyNetFixed.activeSelf);
		Assert.Contains (caught, Manager.triggerControllers);
	}
}
