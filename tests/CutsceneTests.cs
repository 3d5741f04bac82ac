using UnityEngine;
using Xunit;

// Cutscenes from the game's Resources (registered here as that folder would hold them), played from chains and events.
public class CutsceneTests : BootTest {
	public CutsceneTests () { behindTheLicenceCheck (Gamestate.LOOP); }

	static Cutscene prefab (string path, string diaryName, float length) {
		var go = new GameObject (path);
		var cut = go.AddComponent<Cutscene> ();
		cut.cutsceneName = diaryName;
		cut.length = length;
		// Registered under the same name the play step asks for.
		Engine.resources[path] = go;
		return cut;
	}
	static ManagerPlayCutscene play (string name, CtrlFinite after = null) {
		var step = new GameObject ("play").AddComponent<ManagerPlayCutscene> ();
		step.cutsceneName = name;
		step.actionChainAfterFinish = after;
		Manager.hookTriggerController (step);
		return step;
	}
	/// <summary>
	/// The running clone under the cutscene root, or null when none is playing.
	/// </summary>
	static Cutscene playing { get { return Manager.cutscenePlayer.cutsceneRoot.GetComponentInChildren<Cutscene> (); } }

	[Fact]
	public void AChainPlaysACutsceneBetweenCameraTransitionsAndEverythingComesBackAfterwards () {
		prefab ("Cutscene_Kitchen", "Cutscene_Intro_JourneyOfARoach", 1);
		var after = new GameObject ("after").AddComponent<Wait> ();
		after.duration = 5;
		// Set apart from the settings value, so both the change during the cutscene and the 0
		// afterwards are visible.
		AudioController.SetCategoryVolume ("Music", 0.2f);
		play ("Cutscene_Kitchen", after).fadeMusic = true;
		Engine.Frames (2);
		// The camera transition starts before the state becomes CUTSCENE.
		Assert.True (Manager.guiCamera.isTransitioning ());
		Assert.True (framesUntil (() => Manager.state == Gamestate.CUTSCENE, 2));
		Engine.Frames (2);
		Assert.NotNull (playing);
		Assert.True (playing.playing);
		Assert.True (framesUntil (() => Manager.inputMediatorController.getState () == MediatorState.CUTSCENE, 0.5));
		Assert.Equal (Manager.settings.soundMusicVolume, AudioController.GetCategoryVolume ("Music"));
		Assert.True (framesUntil (() => Manager.state == Gamestate.LOOP, 2));
		Assert.Null (playing);
		// The diary name given to the prefab unlocks diary entry 0.
		Assert.True (Manager.diary.cutscenes[0].unlocked);
		Assert.Contains (after, Manager.triggerControllers);
		Assert.Equal (GUICamera.GUICamState.Gameview, Manager.guiCamera.state);
		Engine.Frames (2);
		Assert.Equal (0, AudioController.GetCategoryVolume ("Music"));
	}

	[Fact]
	public void WithoutPanelViewTheStepFinishesAtOnceAndAnEventWithoutStateLeavesTheGameWhereItReturns () {
		prefab ("Cutscene_Short", "none", 0.5f);
		var step = play ("Cutscene_Short");
		// Set after hooking but before any frame runs, so it takes effect.
		step.goToPanelView = false;
		Engine.Frames (2);
		Assert.False (step.isTicking);
		Assert.True (framesUntil (() => Manager.state == Gamestate.LOOP, 2));
		// Called with only a name: state goes to CUTSCENE at once and back to LOOP when it ends.
		new GameObject ("events").AddComponent<Event_PlayCutscene> ().Play ("Cutscene_Short");
		Assert.Equal (Gamestate.CUTSCENE, Manager.state);
		Assert.True (framesUntil (() => playing == null, 2));
		Engine.Frames (2);
		Assert.Equal (Gamestate.LOOP, Manager.state);
	}

	[Fact]
	public void EscapeSkipsTheCutsceneAndTheSameEndFollows () {
		prefab ("Cutscene_Long", "none", 100);
		play ("Cutscene_Long");
		Assert.True (framesUntil (() => playing != null && playing.playing, 3));
		press (KeyCode.Escape);
		Assert.True (framesUntil (() => Manager.state == Gamestate.LOOP, 1));
		Assert.Null (playing);
	}

	[Fact]
	public void AnEventSwitchesToTheNextCutsceneAndTheLastCallbackSetsItsState () {
		var first = prefab ("Cutscene_First", "none", 2);
		var second = prefab ("Cutscene_Second", "none", 0.5f);
		var switcher = first.gameObject.AddComponent<Event_PlayCutscene> ();
		// At 0.5 s it switches to the second cutscene. "PAUSE" is the state set when that one
		// ends.
		first.events.Add (new Cutscene.TimedEvent { time = 0.5f, target = switcher, method = "Play", arguments = new object[] { "Cutscene_Second", "", "PAUSE" } });
		var sprite = first.gameObject.AddComponent<tk2dSprite> ();
		var alpha = first.gameObject.AddComponent<Action_SpriteAlpha> ();
		alpha.sprite = sprite;
		first.gameObject.AddComponent<MeshRenderer> ();
		// Alpha rises from 0 to 1 over 0.4 s. It is checked mid-fade.
		first.actions.Add (new Cutscene.TimedAction { start = 0, end = 0.4f, target = alpha, method = "setAlpha", curve = new Cutscene.Curve01 { from = 0, to = 1 } });
		Manager.cutscenePlayer.playCutscene ("Cutscene_First", null);
		Engine.Frames (15);
		Assert.InRange (playing.GetComponent<tk2dSprite> ().color.a, 0.3f, 0.9f);
		Assert.True (framesUntil (() => playing != null && playing.name.StartsWith ("Cutscene_Second"), 1));
		Assert.True (framesUntil (() => Manager.state == Gamestate.PAUSE, 2));
	}

	[Fact]
	public void TheTimelinesEventsAndActionsRunAtTheirTimes () {
		var cut = prefab ("Cutscene_Events", "none", 3);
		var go = cut.gameObject;
		var shown = go.AddComponent<MeshRenderer> ();
		var rendering = go.AddComponent<Event_SetRendering> ();
		rendering.setRenderers = new Renderer[] { shown };
		var sprite = go.AddComponent<tk2dSprite> ();
		sprite.color = new Color (1, 1, 1, 0);
		var spriteFade = go.AddComponent<Event_SpriteFade> ();
		spriteFade.sprite = sprite;
		spriteFade.fadeSpeed = 4;
		var loader = go.AddComponent<Event_LoadScene> ();
		var screen = go.AddComponent<Action_GameScreenFade> ();
		var slides = go.AddComponent<Action_Slideshow> ();
		var slideA = new GameObject ("slideA").AddComponent<MeshRenderer> ();
		var slideB = new GameObject ("slideB").AddComponent<MeshRenderer> ();
		slideA.transform.parent = slideB.transform.parent = go.transform;
		slides.slideshowRenderers = new Renderer[] { slideA, slideB };
		int built = 0;
		Engine.levelBuilders["kitchen"] = () => built++;
		cut.events.Add (new Cutscene.TimedEvent { time = 0.5f, target = rendering, method = "Hide" });
		cut.events.Add (new Cutscene.TimedEvent { time = 1f, target = spriteFade, method = "FadeIn" });
		cut.events.Add (new Cutscene.TimedEvent { time = 1f, target = loader, method = "LoadScene", arguments = new object[] { "kitchen" } });
		cut.actions.Add (new Cutscene.TimedAction { start = 0, end = 2, target = screen, method = "SetFadeValue", curve = new Cutscene.Curve01 { from = 1, to = 0 } });
		// The curve from 4 to 4 holds the slideshow at one value the whole time.
		cut.actions.Add (new Cutscene.TimedAction { start = 0, end = 3, target = slides, method = "Slide", curve = new Cutscene.Curve01 { from = 4, to = 4 } });
		Manager.cutscenePlayer.playCutscene ("Cutscene_Events", null);
		Engine.Frames (20);
		// Assertions go to the played instance, not the prefab.
		var clone = playing.gameObject;
		Assert.True (clone.GetComponent<MeshRenderer> ().enabled);
		// The screen fade runs 1→0 over 2 s, so early on it is still near 1.
		Assert.InRange (Manager.ctrlPlayerCam.camComponent.fadeValue, 0.8f, 0.95f);
		Engine.Frames (25);
		Assert.False (clone.GetComponent<MeshRenderer> ().enabled);
		Engine.Frames (35);
		Assert.True (clone.GetComponent<tk2dSprite> ().color.a > 0.5f);
		Assert.True (framesUntil (() => built == 1, 0.5));
		var renderers = clone.GetComponent<Action_Slideshow> ().slideshowRenderers;
		Assert.NotEqual (renderers[0].enabled, renderers[1].enabled);
	}
}
