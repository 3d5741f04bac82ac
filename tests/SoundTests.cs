/*
 * Checks sound scapes with their footsteps, the radio and the rubber duck song. The constructor
 * brings the game to Gamestate.LOOP, adds an audio category "Sounds" holding four items with
 * 100-unit clips, and lays a Walkable floor around the origin for the player to walk on. step and
 * run create a controller named after its type, hook it and advance two frames. Tests move the
 * player by setting the Vertical axis and resetting it to 0 once the wanted state is reached.
 */
using UnityEngine;
using Xunit;

// Sound scapes, footsteps, the radio and the rubber ducks.
public class SoundTests : BootTest {
	readonly AudioCategory ambient;

	public SoundTests () {
		behindTheLicenceCheck (Gamestate.LOOP);
		ambient = new AudioCategory { Name = "Sounds", Volume = 0.5f };
		// The category volume 0.5 times the item volume 0.8 gives 0.4, the upper bound the fade-in
		// check allows.
		foreach (var id in new[] { "wind", "track1", "track2", "noise" }) ambient.AudioItems.Add (new AudioItem { Name = id, Volume = 0.8f, subItems = { new AudioSubItem { ClipLength = 100 } } });
		BootScene.Root ("AudioController").GetComponent<AudioController> ().AudioCategories.Add (ambient);
		var floor = new GameObject ("floor") { tag = "Walkable" };
		floor.AddComponent<BoxCollider> ().size = new Vector3 (40, 1, 40);
		floor.transform.position = new Vector3 (0, -0.5f, 0);
	}

	static T step<T> () where T : CtrlFinite { return new GameObject (typeof (T).Name).AddComponent<T> (); }
	static void run (CtrlFinite step) { Manager.hookTriggerController (step); Engine.Frames (2); }

	[Fact]
	public void EnteringASoundScapeFadesItsSoundsInLeavingFadesThemOutAndFootstepsChange () {
		var wind = placed<SoundElement> (e => { e.audioID = "wind"; e.playsFromStart = true; });
		// The scape is an outdoor trigger of 4 by 4 by 4, placed below at (0,0,5), so it spans z
		// from 3 to 7, ahead of the player.
		var scape = placed<SoundScape> (sc => { sc.sounds = new[] { wind }; sc.type = SoundScapeType.OUTDOOR; var box = sc.gameObject.AddComponent<BoxCollider> (); box.size = new Vector3 (4, 4, 4); box.isTrigger = true; });
		scape.transform.position = new Vector3 (0, 0, 5);
		scape.gameObject.AddComponent<SoundScapeController> ();
		Engine.Frames (5);
		var playing = wind.GetComponentInChildren<AudioObject> ();
		// Before the player enters, the sound plays at volume 0.
		Assert.Equal (0, playing.volume);
		Input.SetAxis ("Vertical", 1);
		Assert.True (framesUntil (() => scape.containsAgent, 3));
		// Inside the outdoor scape the outdoor steps play instead of the default ones.
		Assert.True (AudioController.IsPlaying ("steps_outdoor"));
		Assert.False (AudioController.IsPlaying ("steps_default"));
		Input.SetAxis ("Vertical", 0);
		Engine.Frames (120);
		Assert.InRange (playing.volume, 0.38f, 0.4f);
		Input.SetAxis ("Vertical", -1);
		Assert.True (framesUntil (() => !scape.containsAgent, 3));
		Input.SetAxis ("Vertical", 0);
		Engine.Frames (120);
		// After leaving and 120 frames, the volume has faded to 0 within two decimal places.
		Assert.Equal (0, playing.volume, 2);
		Input.SetAxis ("Vertical", 1);
		Assert.True (framesUntil (() => scape.containsAgent, 3));
		Input.SetAxis ("Vertical", 0);
		// Resetting the game clears containsAgent even though the player is inside.
		Manager.resetGame ();
		Assert.False (scape.containsAgent);
		// a plays-from-start sound not playing yet starts where the save had it
		var rain = placed<SoundElement> (e => { e.audioID = "noise"; e.playsFromStart = true; });
		var saved = new SaveData ();
		saved.addData ("audioPlaying", true);
		saved.addData ("audioTime", 12f);
		// Loaded data marking the sound as playing at 12 seconds sets its time to 12 before it has
		// started.
		rain.setLoadedData (saved);
		Assert.Equal (12f, rain.getAudioTime ());
	}

	[Fact]
	public void TheRadioShowsItsTrackAndPlaysItUntilThePlayerWalks () {
		var radio = new GameObject ("radio").AddComponent<Radio> ();
		radio.trackIDs = new[] { "noise", "track1", "track2" };
		radio.displayText = new GameObject ("display").AddComponent<tk2dTextMesh> ();
		var listen = new GameObject ("listening").AddComponent<CtrlPlayerRadio> ();
		listen.radio = radio;
		Engine.Frames (2);
		var next = step<CtrlFiniteChangeTrack> ();
		next.radio = radio;
		// Changing the track twice moves to index 2, track2, which the display shows as "002".
		run (next);
		run (next);
		var on = step<CtrlFinitePlayRadio> ();
		on.radio = radio;
		on.playing = true;
		run (on);
		var enable = step<EnableController> ();
		enable.controllers = new CtrlBase[] { listen };
		enable.targetEnabled = true;
		run (enable);
		Engine.Frames (2);
		Assert.Equal ("002", radio.displayText.text);
		Assert.True (AudioController.IsPlaying ("track2"));
		// Walking forward makes the listening controller stop ticking.
		Input.SetAxis ("Vertical", 1);
		Engine.Frames (5);
		Assert.False (listen.isTicking);
	}

	[Fact]
	public void TheRubberDucksHookTheSongsChainOnlyForItsMelodyInTime () {
		var success = step<Wait> ();
		success.duration = 10;
		var ducks = new GameObject ("ducks").AddComponent<RubberDuckSystem> ();
		ducks.rubberDuckSongs = new[] { new RubberDuckSong { name = "tune", melody = new[] { 1, 3, 2 }, successActionChain = success } };
		Engine.Frame ();
		void hit (int id) { var h = step<HitRubberDuck> (); h.rubberDuckSystem = ducks; h.rubberDuckID = id; run (h); }
		// The sequence 1,3,3 breaks the melody 1,3,2, so no chain is hooked.
		hit (1); hit (3); hit (3);
		Assert.DoesNotContain (success, Manager.triggerControllers);
		hit (1); hit (3);
		// A 240-frame gap before the last note makes the otherwise correct melody too slow, and
		// only a prompt 1,3,2 hooks the success chain.
		Engine.Frames (240);
		hit (2);
		Assert.DoesNotContain (success, Manager.triggerControllers);
		hit (1); hit (3); hit (2);
		Assert.Contains (success, Manager.triggerControllers);
	}
}
