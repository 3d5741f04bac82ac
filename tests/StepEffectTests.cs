/*
 * Each test builds a chain step with step<T>, wires it to objects created on the spot and hooks it
 * through run, which also advances two frames so the step has started before the asserts. The
 * constructor puts the game in LOOP. It also registers an Effects audio category on the boot
 * scene's AudioController, holding creak and hum, so sound steps can find those ids. Saved state
 * is checked through getSaveObject and, for sounds, restored with setLoadedData.
 */
using UnityEngine;
using Xunit;

// Chain steps that animate, fade, sound and film, run from the boot scene on objects a level places.
public class StepEffectTests : BootTest {
	readonly AudioCategory effects = new AudioCategory { Name = "Effects" };

	public StepEffectTests () {
		behindTheLicenceCheck (Gamestate.LOOP);
		// Each id gets a single five-second sub-item, so hum is still playing past the one-second
		// mark that the save test reads.
		foreach (var id in new[] { "creak", "hum" }) effects.AudioItems.Add (new AudioItem { Name = id, subItems = { new AudioSubItem { ClipLength = 5 } } });
		BootScene.Root ("AudioController").GetComponent<AudioController> ().AudioCategories.Add (effects);
	}

	/// <summary>
	/// Asserts on isTicking right after run depend on these two frames having passed.
	/// </summary>
	static T run<T> (T step) where T : CtrlFinite { Manager.hookTriggerController (step); Engine.Frames (2); return step; }
	static T step<T> () where T : CtrlFinite { return new GameObject (typeof (T).Name).AddComponent<T> (); }
	static Animation animated (params AnimationClip[] clips) {
		var a = new GameObject ("door").AddComponent<Animation> ();
		foreach (var c in clips) a.AddClip (c, c.name);
		return a;
	}

	[Fact]
	public void AnimationStepsWaitForTheirClipOrItsRangeAndALoopFinishesAtOnce () {
		var open = new AnimationClip { name = "open", length = 1, frameRate = 30 };
		var spin = new AnimationClip { name = "spin", length = 1, wrapMode = WrapMode.Loop };
		var door = animated (open, spin);
		var play = step<PlayAnimation> ();
		play.animationComponent = door;
		play.clip = open;
		play.animationSound = "creak";
		run (play);
		Assert.True (door.IsPlaying ("open") && play.isTicking);
		Assert.True (AudioController.IsPlaying ("creak"));
		Assert.True (framesUntil (() => !play.isTicking, 1.2));
		Assert.False (door.isPlaying);
		play.playPart = true;
		// Worked example: open is 30 fps, so frames 6 to 12 last 0.2 s, inside the 0.25 bound;
		// played whole, its 1 s length finishes inside the 1.2 bound above.
		play.playFromTo = new Vector2 (6, 12);
		run (play);
		Assert.True (framesUntil (() => !play.isTicking, 0.25));
		var loop = step<PlayAnimation> ();
		loop.animationComponent = door;
		loop.clip = spin;
		// A looping clip has no end, so the step finishes at once while the clip keeps playing
		// until StopAnimation.
		run (loop);
		Assert.False (loop.isTicking);
		Assert.True (door.IsPlaying ("spin"));
		var stop = step<StopAnimation> ();
		stop.animationComponent = door;
		run (stop);
		Assert.False (door.isPlaying);
		Manager.player.GetComponent<Animation> ().AddClip (new AnimationClip { name = "jim_wave", length = 0.5f }, "jim_wave");
		var wave = step<PlayPlayerAnimation> ();
		wave.clip = Manager.player.GetComponent<Animation> ().GetClip ("jim_wave");
		run (wave);
		Assert.True (Manager.player.isPlayingAnimation ("jim_wave"));
	}

	[Fact]
	public void FadesAndLightsReachTheirTargetsAndMaterialsComeBack () {
		var lamp = new GameObject ("lamp").AddComponent<Light> ();
		var dim = step<SetLightIntensity> ();
		dim.targetLights = new[] { lamp };
		dim.targetIntensity = 0.25f;
		dim.targetDuration = 0.5f;
		run (dim);
		Assert.True (framesUntil (() => !dim.isTicking, 1));
		Assert.Equal (0.25f, lamp.intensity);
		var wall = new GameObject ("wall").AddComponent<MeshRenderer> ();
		// A null shader gives bare materials; only their names are compared.
		wall.sharedMaterials = new[] { new Material ((Shader)null) { name = "plaster" } };
		var fade = placed<FadeMaterialAlpha> (f => { f.renderer = wall; f.targetValue = 0.2f; f.duration = 0.5f; });
		run (fade);
		Assert.True (framesUntil (() => !fade.isTicking, 1));
		Assert.Equal (0.2f, wall.material.color.a, 2);
		var glow = step<SetMaterials> ();
		glow.targetRenderer = wall;
		glow.materialArray = new[] { new Material ((Shader)null) { name = "glow" } };
		// resetAfter 0.5 swaps the earlier material back within the one-second wait below.
		glow.resetAfter = 0.5f;
		run (glow);
		Assert.Equal ("glow", wall.sharedMaterials[0].name);
		Assert.True (framesUntil (() => wall.sharedMaterials[0].name != "glow", 1));
		// A fresh SetMaterials that never ran saves false under mats.
		Assert.Equal (false, step<SetMaterials> ().getSaveObject ().getData ("mats"));
		var smoke = new GameObject ("smoke").AddComponent<ParticleSystem> ();
		var puff = step<PlayParticles> ();
		puff.myParticleSystem = smoke;
		run (puff);
		Assert.True (smoke.isPlaying);
		var calm = step<StopParticles> ();
		calm.myParticleSystem = smoke;
		run (calm);
		Assert.False (smoke.isPlaying);
	}

	[Fact]
	public void SoundStepsPlayStopAndSetVolumeAndARunningSoundKeepsItsTimeThroughSaveAndLoad () {
		var radio = new GameObject ("radio");
		var play = step<PlaySound> ();
		play.sound = "hum";
		play.soundTarget = radio.transform;
		run (play);
		Assert.True (AudioController.IsPlaying ("hum"));
		Assert.NotNull (radio.GetComponentInChildren<AudioObject> ());
		var volume = step<SetSoundVolume> ();
		volume.sound = "hum";
		volume.targetVolume = 0.3f;
		run (volume);
		Assert.True (framesUntil (() => !volume.isTicking, 2));
		Assert.Equal (0.3f, AudioController.GetAudioItem ("hum").Volume, 2);
		Engine.Frames (60);
		var saved = play.getSaveObject ();
		// The snapshot is taken 60 frames after the fade, and its audioTime must fall between 1
		// and 1.2.
		Assert.InRange ((float)saved.getData ("audioTime"), 1f, 1.2f);
		var stop = step<StopSound> ();
		stop.sound = "hum";
		run (stop);
		Assert.False (AudioController.IsPlaying ("hum"));
		// Loading the snapshot after the sound was stopped brings the audio object back near the
		// saved time, allowing up to 1.3.
		play.setLoadedData (saved);
		Engine.Frame ();
		Assert.InRange (radio.GetComponentInChildren<AudioObject> ().audioTime, 1f, 1.3f);
		var silent = step<PlaySound> ();
		silent.sound = "unknown";
		// An id that is in no category plays nothing, and running the step does not stop the test.
		run (silent);
		Assert.False (AudioController.IsPlaying ("unknown"));
	}

	[Fact]
	public void APanShotFlysTheCameraAlongItsWaypointsAndEscapeStopsIt () {
		var a = new GameObject ("a").AddComponent<PanShotWaypoint> ();
		a.transform.position = new Vector3 (5, 2, 0);
		a.approachSpeed = 2;
		var b = new GameObject ("b").AddComponent<PanShotWaypoint> ();
		b.transform.position = new Vector3 (10, 2, 0);
		b.approachSpeed = 2;
		// The long pause on the last waypoint keeps the shot there until Escape ends it.
		b.pauseTime = 100;
		var pan = step<PanShot> ();
		pan.cameraWaypoints = new[] { a, b };
		run (pan);
		Assert.Equal (Gamestate.CUTSCENE, Manager.state);
		var camera = Manager.ctrlPlayerCam.camComponent.transform;
		// Exact equality: the camera lands on b's position, not merely near it.
		Assert.True (framesUntil (() => camera.position == b.transform.position, 4));
		Assert.Equal (MediatorState.PANSHOT, Manager.inputMediatorController.getState ());
		// Escape clears the current pan shot and returns to LOOP at once; the step stops ticking
		// within a few frames, and the GUI camera goes back to Gameview.
		press (KeyCode.Escape);
		Assert.Null (Manager.currentPanShot);
		Assert.Equal (Gamestate.LOOP, Manager.state);
		Assert.True (framesUntil (() => !pan.isTicking, 3));
		Assert.Equal (GUICamera.GUICamState.Gameview, Manager.guiCamera.state);
	}

	[Fact]
	public void SoundElementStepsAndCharacterAnimationsRunThroughTheirComponents () {
		var hum = placed<SoundElement> (e => e.audioID = "hum");
		var play = step<PlaySoundElement> ();
		play.soundElement = hum;
		run (play);
		Assert.True (hum.isPlaying ());
		var stop = step<StopSoundElement> ();
		stop.soundElement = hum;
		run (stop);
		Assert.False (hum.isPlaying ());
		var bug = new GameObject ("bug");
		var clips = bug.AddComponent<Animation> ();
		clips.AddClip (new AnimationClip { name = "wave", length = 0.5f }, "wave");
		var character = bug.AddComponent<Character> ();
		var wave = step<PlayCharacterAnimation> ();
		wave.character = character;
		wave.clip = clips.GetClip ("wave");
		run (wave);
		Assert.True (character.isPlayingAnimation ("wave"));
		Assert.True (framesUntil (() => !wave.isTicking, 1));
		// a clip that has played out is saved as this step's clip, no longer playing
		var take = step<PlayPlayerAnimation> ();
		take.clip = Manager.player.GetComponent<Animation> ().GetClip ("jim_takeItem");
		take.doResetCrossfade = false;
		run (take);
		Assert.True (framesUntil (() => !take.isTicking, 2));
		var saved = take.getSaveObject ();
		Assert.Equal (true, saved.getData ("animation_thisClip"));
		Assert.Equal (false, saved.getData ("animation_isplaying"));
	}
}
