/*
 * Exercises physics props and small level behaviours inside the running game loop. The constructor
 * brings the game to Gamestate.LOOP and lays a 40 by 40 floor whose top sits at y=0, and the
 * static body helper drops boxes onto it. Each test builds its own objects, advances the engine by
 * frames, and checks transforms, active flags, Manager.triggerControllers, the log or values put
 * back by loading. Save and load checks follow one order: save, disturb the state by hand, load,
 * wait for the success log line, then assert.
 */
using UnityEngine;
using Xunit;

// Physics props and small level behaviours.
public class PropTests : BootTest {
	public PropTests () {
		behindTheLicenceCheck (Gamestate.LOOP);
		var floor = new GameObject ("floor");
		floor.AddComponent<BoxCollider> ().size = new Vector3 (40, 1, 40);
		// The collider is 1 unit tall and centred at y=-0.5, so its top is at y=0; it spans z from
		// 0 to 40, which covers the z=10 and z=30 spots the tests use.
		floor.transform.position = new Vector3 (0, -0.5f, 20);
	}

	/// <summary>
	/// Builds a 0.5-unit cube with a Rigidbody at the given point; passing kinematic=true keeps
	/// physics from moving it.
	/// </summary>
	static GameObject body (string name, Vector3 at, bool kinematic = false) {
		var go = new GameObject (name);
		go.AddComponent<BoxCollider> ().size = new Vector3 (0.5f, 0.5f, 0.5f);
		go.AddComponent<Rigidbody> ().isKinematic = kinematic;
		go.transform.position = at;
		return go;
	}

	[Fact]
	public void ABreakableFallsBreaksIntoItsBrokenSelfAndStaysBrokenThroughSaveAndLoad () {
		// The vase only groups the two states: whole carries the collider and rigidbody and falls
		// from y=3, and broken starts inactive under the same parent.
		var vase = new GameObject ("vase");
		var whole = body ("whole", new Vector3 (0, 3, 10));
		whole.transform.parent = vase.transform;
		var broken = new GameObject ("broken");
		broken.transform.parent = vase.transform;
		new GameObject ("shard").transform.parent = broken.transform;
		broken.SetActive (false);
		// The chain is a Wait lasting 10 seconds, and its presence in Manager.triggerControllers
		// shows the break hooked it.
		var chain = new GameObject ("crash").AddComponent<Wait> ();
		chain.duration = 10;
		var breaking = whole.AddComponent<BreakingObject> ();
		breaking.breakingObjectWhole = whole;
		breaking.breakingObjectBroken = broken;
		breaking.objectBrokenChain = chain;
		var indexer = BootScene.Root ("SaveGameData").GetComponent<SaveObjectIndexer> ();
		// Builds a new list from the indexer's gatheredData plus the vase's BreakingObject under
		// the id "vase", so the later save covers the vase as well as everything already gathered.
		indexer.setSaveObjectData (new System.Collections.Generic.List<SaveObject> (indexer.gatheredData) { new SaveObject { objectReference = breaking, uniqueId = "vase" } });
		// a plate with no chain of its own breaks beside it and is saved broken too
		var plate = body ("plate", new Vector3 (2, 3, 10));
		var shards = new GameObject ("shards");
		shards.SetActive (false);
		var breakingPlate = plate.AddComponent<BreakingObject> ();
		breakingPlate.breakingObjectWhole = plate;
		breakingPlate.breakingObjectBroken = shards;
		// Both the vase and the plate must show their broken objects.
		Assert.True (framesUntil (() => broken.activeSelf && shards.activeSelf, 2));
		// The plate has no objectBrokenChain, yet its save data must still record chainHooked as
		// true once broken.
		Assert.Equal (true, breakingPlate.getSaveObject ().getData ("chainHooked"));
		Assert.False (whole.activeSelf);
		Assert.Contains (chain, Manager.triggerControllers);
		// The broken object's height must lie between the floor top at 0 and 0.5.
		Assert.InRange (broken.transform.position.y, 0, 0.5f);
		Manager.saveGameData.saveGame ("slot1");
		// Flipping the flags back by hand after saving means only loadGame can bring back the
		// broken state checked below.
		broken.SetActive (false);
		whole.SetActive (true);
		Manager.saveGameData.loadGame ("slot1");
		// Loading is not finished when loadGame returns, so the test polls the log for the success
		// line.
		Assert.True (framesUntil (() => log.Contains ("Game successfully loaded.")));
		Assert.True (broken.activeSelf && !whole.activeSelf);
	}

	[Fact]
	public void FloatingBodiesArePushedUpWhileKinematicOnesStay () {
		// The pool is a trigger on the Water layer, 10 by 2 by 10 around (0,5,30), so it spans y 4
		// to 6 and x -5 to 5.
		var water = new GameObject ("water") { layer = LayerMask.NameToLayer ("Water") };
		var pool = water.AddComponent<BoxCollider> ();
		pool.size = new Vector3 (10, 2, 10);
		pool.isTrigger = true;
		water.transform.position = new Vector3 (0, 5, 30);
		var duck = body ("duck", new Vector3 (0, 5, 30));
		duck.AddComponent<FloatingObject> ().floatHeight = 2;
		var cork = body ("cork", new Vector3 (5, 5, 30));
		// Floater is given its waterLevel of 5 explicitly, the pool's centre height, with
		// floatHeight 2 like the duck.
		var floater = cork.AddComponent<Floater> ();
		floater.waterLevel = 5;
		floater.floatHeight = 2;
		var stone = body ("stone", new Vector3 (-5, 5, 30), true);
		// The sinker sits in the same water with no float component; after 30 frames the floating
		// bodies must rise more than 2 units per second faster than it does.
		var sinker = body ("sinker", new Vector3 (-3, 5, 30));
		Engine.Frames (30);
		Assert.True (duck.GetComponent<Rigidbody> ().velocity.y > sinker.GetComponent<Rigidbody> ().velocity.y + 2);
		Assert.True (cork.GetComponent<Rigidbody> ().velocity.y > sinker.GetComponent<Rigidbody> ().velocity.y + 2);
		// The kinematic stone is not moved by physics, so its height stays exactly 5.
		Assert.Equal (5, stone.transform.position.y);
	}

	[Fact]
	public void SomethingEnteringAPhysicTriggerWakesItsBodyAndSpawnsItsEffect () {
		// The shelf is a kinematic trigger of 2 by 8 by 2 centred at (0,3,5), spanning y -1 to 7,
		// so moving the player to (0,0,5) places him inside it.
		var shelf = body ("book", new Vector3 (0, 3, 5), true);
		shelf.GetComponent<BoxCollider> ().isTrigger = true;
		shelf.GetComponent<BoxCollider> ().size = new Vector3 (2, 8, 2);
		var effect = new GameObject ("dust");
		shelf.AddComponent<PhysicOnCollision> ().effectPrefab = effect;
		Manager.player.transform.position = new Vector3 (0, 0, 5);
		Engine.Frames (3);
		Assert.False (shelf.GetComponent<Rigidbody> ().isKinematic);
		// Instantiated copies get the "(Clone)" suffix, so the test looks for a copy of the dust
		// object among untagged objects.
		Assert.Contains (GameObject.FindGameObjectsWithTag ("Untagged"), g => g.name == "dust(Clone)");
	}

	[Fact]
	public void ShakingLinesAndTimedChains () {
		var bell = new GameObject ("bell").AddComponent<ShakingObject> ();
		var line = new GameObject ("rope").AddComponent<LineRenderer> ();
		var end = new GameObject ("end").transform;
		end.position = new Vector3 (1, 2, 3);
		var rope = line.gameObject.AddComponent<LineRendererTargetController> ();
		rope.lineRenderer = line;
		rope.targetTransform = end;
		Engine.Frames (20);
		Assert.NotEqual (Quaternion.identity, bell.transform.localRotation);
		// The controller writes the target's world position into point 1 and its own position into
		// point 0.
		Assert.Equal (end.position, line.GetPosition (1));
		Assert.Equal (line.transform.position, line.GetPosition (0));
		var fade = Manager.ctrlPlayerCam.camComponent;
		// A fade of 0.5 must produce a texture draw among the GUI calls recorded for the next
		// frame.
		fade.setScreenFade (0.5f);
		Engine.Frame ();
		Assert.Contains (GUI.lastFrame, c => c.kind == "texture");
	}

	[Fact]
	public void TheMenuRendersTheGameIntoItsTextureGuiThingsSitByTheGuiCameraAndCostumesAreSaved () {
		// With the border on, the menu's RenderImage renders into a texture that is also the
		// material's main texture, and the main camera draws nothing; removing the border clears
		// that target and restores a nonzero culling mask.
		Manager.menu.addMenuBorder ();
		var image = Manager.menu.renderTexture.GetComponent<RenderImage> ();
		Assert.True (image.isRendering);
		Assert.NotNull (image.cameraToRender.targetTexture);
		Assert.Same (image.cameraToRender.targetTexture, image.materialWithTheTexture.mainTexture);
		Assert.Equal (0, Camera.main.cullingMask);
		Manager.menu.removeMenuBorder ();
		Assert.Null (image.cameraToRender.targetTexture);
		Assert.NotEqual (0, Camera.main.cullingMask);

		var hint = new GameObject ("hint").AddComponent<SetGUIPosition> ();
		hint.offset = new Vector3 (1, 2, 5);
		Engine.Frame ();
		// SetGUIPosition places its object at the GUI camera's position plus its offset.
		Assert.Equal (Manager.guiCamera.transform.position + new Vector3 (1, 2, 5), hint.transform.position);

		var costume = Manager.player.GetComponent<CharacterCostume> ();
		costume.wearPart ("blackwool");
		// The costume is changed after saving, and loading slot2 must put back blackwool and
		// remove pilotgoggles.
		Manager.saveGameData.saveGame ("slot2");
		costume.unwearPart ("blackwool");
		costume.wearPart ("pilotgoggles");
		Manager.saveGameData.loadGame ("slot2");
		Assert.True (framesUntil (() => log.Contains ("Game successfully loaded.")));
		Assert.True (costume.wearsPart ("blackwool"));
		Assert.False (costume.wearsPart ("pilotgoggles"));
	}
}
