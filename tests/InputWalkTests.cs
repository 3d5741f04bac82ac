/*
 * Drives the booted game in its loop state with simulated axes, keys and joystick names. Each test
 * advances a set number of frames and then checks the player's position, animation, camera fields
 * or which input receiver is active. Every test starts from the constructor's scene: a floor whose
 * top face sits at y 0 and a wall centred at z 4. Movement builds up over frames, so positions are
 * checked against ranges rather than exact values.
 */
using UnityEngine;
using Xunit;

// Input routed by state, walking the player, the camera, hotspots; a floor and a wall stand in for a level.
public class InputWalkTests : BootTest {
	readonly GameObject floor;

	public InputWalkTests () {
		behindTheLicenceCheck (Gamestate.LOOP);
		// Centred at y -0.5 with height 1, the collider's top face is at y 0, so a grounded player
		// stays between y 0 and 0.2, as the first test checks.
		floor = new GameObject ("floor") { tag = "Walkable" };
		floor.AddComponent<BoxCollider> ().size = new Vector3 (20, 1, 20);
		floor.transform.position = new Vector3 (0, -0.5f, 0);
		var wall = new GameObject ("wall");
		// The wall is 1 deep and centred at z 4, so its near face is at z 3.5, which caps the 2.5
		// to 3.5 range expected after long forward walking.
		wall.AddComponent<BoxCollider> ().size = new Vector3 (20, 5, 1);
		wall.transform.position = new Vector3 (0, 2, 4);
		// Two frames let the new colliders register before any test sends input.
		Engine.Frames (2);
	}

	/// <summary>
	/// Read on every access, so it gives the position after the most recent frames.
	/// </summary>
	static Vector3 player { get { return Manager.player.transform.position; } }

	[Fact]
	public void TheMovementAxisWalksThePlayerOnTheGroundUntilAWall () {
		Input.SetAxis ("Vertical", 1);
		// 30 frames of full forward input should carry the player about 1.5 units, within 1.2 to
		// 1.8.
		Engine.Frames (30);
		Assert.InRange (player.z, 1.2f, 1.8f);
		Assert.InRange (player.y, 0, 0.2f);
		Assert.True (Manager.player.isPlayingAnimation ("walk"));
		// At that speed, 150 frames in all would go far past z 3.5, so ending between 2.5 and 3.5
		// shows the wall stopped him.
		Engine.Frames (120);
		Assert.InRange (player.z, 2.5f, 3.5f);
		// Each axis is zeroed before the next is set, so every phase moves along one direction
		// only.
		Input.SetAxis ("Vertical", 0);
		Input.SetAxis ("Horizontal", -1);
		Engine.Frames (30);
		Assert.True (player.x < -1);
		Input.SetAxis ("Horizontal", 0);
		Input.SetAxis ("Vertical", -1);
		Engine.Frames (30);
		Assert.True (player.z < 2);
		Input.SetAxis ("Vertical", 0);
		// Five frames with all axes at zero give the animation time to return to idle.
		Engine.Frames (5);
		Assert.True (Manager.player.isPlayingAnimation ("idle"));
	}

	[Fact]
	public void ThePlayerSlidesAlongAWallHeWalksInto () {
		var wall = new GameObject ("side wall");
		wall.AddComponent<BoxCollider> ().size = new Vector3 (1, 4, 20);
		// Width 1 at x 2.5 puts the wall's near face at x 2, so pushing right leaves the player's
		// x at no more than about 2.
		wall.transform.position = new Vector3 (2.5f, 2, 0);
		Input.SetAxis ("Horizontal", 1);
		Engine.Frames (150);
		Assert.InRange (player.x, 1.4f, 2);
		// Pushing half right and fully forward into the wall must keep x in the same range while z
		// still grows past 1, which is the slide.
		Input.SetAxis ("Horizontal", 0.5f);
		Input.SetAxis ("Vertical", 1);
		Engine.Frames (30);
		Assert.InRange (player.x, 1.4f, 2);
		Assert.True (player.z > 1);
	}

	[Fact]
	public void ANewGamesPlayerWalksFromWhereTheLevelSetHimDown () {
		// The tutorial builder is replaced with one that returns only an empty container tagged
		// LevelContainer, so starting a game loads no real geometry.
		Engine.levelBuilders["tutorial"] = () => new GameObject ("MasterPivot_tutorial") { tag = "LevelContainer" };
		Manager.menu.startGame ();
		// First waits for the after-intro chain to be hooked, then for it to be removed, so the
		// intro has finished before the player is moved.
		Assert.True (framesUntil (() => Manager.triggerControllers.Contains (Manager.menu.actionChainAfterIntro)));
		Assert.True (framesUntil (() => !Manager.triggerControllers.Contains (Manager.menu.actionChainAfterIntro)));
		// The floor is doubled and moved under wherever the intro left the player, so 240 frames
		// of walking right can cover more than 10 units without running off it.
		floor.GetComponent<BoxCollider> ().size = new Vector3 (40, 1, 40);
		floor.transform.position = player - new Vector3 (0, 0.5f, 0);
		Vector3 start = player;
		Input.SetAxis ("Horizontal", 1);
		Engine.Frames (240);
		Assert.True (Vector3.Distance (start, player) > 10);
	}

	[Fact]
	public void TheCameraFollowsAndOffsetZonesChangeItUntilThePlayerLeaves () {
		var camera = Manager.ctrlPlayerCam;
		// Layer 2 is Unity's built-in Ignore Raycast layer.
		var zone = new GameObject ("zone") { layer = 2 };
		zone.AddComponent<BoxCollider> ().isTrigger = true;
		zone.transform.position = new Vector3 (0, 0.5f, 2);
		zone.AddComponent<CameraOffsetModifier> ().targetOffset = new Vector3 (0, 3, -3);
		zone.GetComponent<CameraOffsetModifier> ().targetAngle = 45;
		// 120 frames let the camera settle before its offset and position are sampled as the
		// baseline.
		Engine.Frames (120);
		Vector3 offset = camera.offset, before = camera.transform.position;
		Input.SetAxis ("Vertical", 1);
		// Walking forward enters the zone centred at z 2, which must switch the offset to the
		// modifier's target and the angle to 45.
		Assert.True (framesUntil (() => camera.offset == new Vector3 (0, 3, -3), 2));
		Assert.Equal (45, camera.angle);
		Assert.True (camera.transform.position.z > before.z);
		Input.SetAxis ("Vertical", -1);
		// Walking back out must restore the offset sampled before entry, so the zone's change
		// lasts only while the player is inside.
		Assert.True (framesUntil (() => camera.offset == offset, 3));
		camera.setScreenFade (1);
		Assert.Equal (1, camera.camComponent.fadeValue);
	}

	[Fact]
	public void HoldingSpaceTurnsHotspotsOnUntilReleased () {
		// Holding Space for two frames turns hotspot mode on and adds (0, 1, -1) to the camera
		// offset; releasing it must clear both.
		Input.SetKey (KeyCode.Space, true);
		Engine.Frames (2);
		Assert.True (Manager.perceptionController.getHotspotMode ());
		Assert.Equal (new Vector3 (0, 1, -1), Manager.ctrlPlayerCam.addOffset);
		Input.SetKey (KeyCode.Space, false);
		Engine.Frames (2);
		Assert.False (Manager.perceptionController.getHotspotMode ());
		Assert.Equal (Vector3.zero, Manager.ctrlPlayerCam.addOffset);
	}

	[Fact]
	public void AGamepadTakesOverWhenItIsUsedAndEscapePausesOnlyWithTheMouse () {
		// Naming a joystick only logs the connection; controller mode stays off until one of the
		// pad's axes moves.
		Input.SetJoystickNames ("pad");
		Engine.Frames (2);
		Assert.Contains ("Controller: pad connected.", log);
		Assert.False (Manager.settings.controllerEnabled);
		Input.SetAxis ("X axis", 0.5f);
		Engine.Frames (2);
		Input.SetAxis ("X axis", 0);
		Assert.True (Manager.settings.controllerEnabled);
		// After the axis moves, the keyboard receiver is inactive and the gamepad receiver is
		// active.
		Assert.False (Manager.inputMediatorController.GetComponent<InputReceiverKeyboard> ()._active);
		Assert.True (Manager.inputMediatorController.GetComponent<InputReceiverGamepad> ()._active);
		// With the gamepad active, Escape leaves the game in LOOP, while joystick button 7 pauses
		// it.
		press (KeyCode.Escape);
		Assert.Equal (Gamestate.LOOP, Manager.state);
		press ("joystick button 7");
		Assert.Equal (Gamestate.PAUSE, Manager.state);
		// Clearing the joystick names must turn controller mode off within the wait and reactivate
		// the keyboard receiver.
		Input.SetJoystickNames ();
		Assert.True (framesUntil (() => !Manager.settings.controllerEnabled, 1));
		Assert.True (Manager.inputMediatorController.GetComponent<InputReceiverKeyboard> ()._active);
	}
}
