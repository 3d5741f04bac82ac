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
	static Cutscene playing { get { return Manager.cutscenePlayer.cutsceneRoot.GetComponentInChildren<Cutscene> (); } }

	[Fact]
	public void AChainPlaysACutsceneBetweenCameraTransitionsAndEverythingComesBackAfterwards () {
		prefab ("Cutscene_Kitchen", "Cutscene_Intro_JourneyOfARoach", 1);
		var after = new GameObject ("after").AddComponent<Wait> ();
		after.duration = 5;
		play ("Cutscene_Kitchen", after);
		Engine.Frames (2);
		Assert.True (Manager.guiCamera.isTransitioning ());
		Assert.True (framesUntil (() => Manager.state == Gamestate.CUTSCENE, 2));
		Engine.Frames (2);
		Assert.NotNull (playing);
		Assert.True (playing.playing);
		Assert.True (framesUntil (() => Manager.inputMediatorController.getState () == MediatorState.CUTSCENE, 0.5));
		Assert.True (framesUntil (() => Manager.state == Gamestate.LOOP, 2));
		Assert.Null (playing);
		Assert.True (Manager.diary.cutscenes[0].unlocked);
		Assert.Contains (after, Manager.triggerControllers);
		Assert.Equal (GUICamera.GUICamState.Gameview, Manager.guiCamera.state);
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
		first.events.Add (new Cutscene.TimedEvent { time = 0.5f, target = switcher, method = "Play", arguments = new object[] { "Cutscene_Second", "", "PAUSE" } });
		var sprite = first.gameObject.AddComponent<tk2dSprite> ();
		var alpha = first.gameObject.AddComponent<Action_SpriteAlpha> ();
		alpha.sprite = sprite;
		first.gameObject.AddComponent<MeshRenderer> ();
		first.actions.Add (new Cutscene.TimedAction { start = 0, end = 0.4f, target = alpha, method = "setAlpha", curve = new Cutscene.Curve01 { from = 0, to = 1 } });
		Manager.cutscenePlayer.playCutscene ("Cutscene_First", null);
		Engine.Frames (15);
		Assert.InRange (playing.GetComponent<tk2dSprite> ().color.a, 0.3f, 0.9f);
		Assert.True (framesUntil (() => playing != null && playing.name.StartsWith ("Cutscene_Second"), 1));
		Assert.True (framesUntil (() => Manager.state == Gamestate.PAUSE, 2));
	}
}
