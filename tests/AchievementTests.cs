/*
 * Tests the achievement system as the game runs it, with each test starting in the game loop
 * behind the licence check. Most tests build a chain step on a fresh GameObject, hook it into the
 * trigger controller, run two frames, then check AchievementController's achievements. Playthrough
 * state is injected by loading a SaveData into PlaythroughTracker, with its start time counted in
 * whole seconds by `now`. The last test goes through saveGame and loadGame and waits for the
 * load's log line.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Achievements through the chain steps and trackers that drive them.
public class AchievementTests : BootTest {
	/// <summary>
	/// Every test begins after the menu has handed over to the game, as continuing a game does.
	/// </summary>
	public AchievementTests () { behindTheLicenceCheck (Gamestate.LOOP); }

	static AchievementController achievements { get { return AchievementController.getInstance (); } }
	/// <summary>
	/// The step is hooked and given two frames to act before a test asserts on its effect.
	/// </summary>
	static void run (CtrlFinite step) { Manager.hookTriggerController (step); Engine.Frames (2); }
	/// <summary>
	/// The component is added to an active GameObject, so it wakes at once, unlike BootTest.placed,
	/// which sets it up first.
	/// </summary>
	static T step<T> () where T : CtrlFinite { return new GameObject (typeof (T).Name).AddComponent<T> (); }
	/// <summary>
	/// Whole seconds from a fixed epoch to the local clock; the tests compare stored times against
	/// it with a tolerance of one second.
	/// </summary>
	static int now { get { return (int)(DateTime.Now - new DateTime (2000, 1, 1)).TotalSeconds; } }
	/// <summary>
	/// Loads an unsaved playthrough with id 7 that began the given seconds ago; for example,
	/// startedAgo (60) stores playthrough_time as now - 60.
	/// </summary>
	static void startedAgo (int seconds) {
		var data = new SaveData ();
		data.addData ("playthrough_id", 7);
		data.addData ("playthrough_time", now - seconds);
		data.addData ("playthrough_saved", false);
		PlaythroughTracker.getInstance ().setLoadedData (data);
	}

	[Fact]
	public void BasicStepsUnlockTheirAchievement () {
		var unlock = step<UnlockAchievementBasic> ();
		unlock.achivementName = BasicAchievementName.achvm_bugcity;
		run (unlock);
		Assert.True (achievements.achievementBugcity.isDone ());
		Assert.False (achievements.achievementTutorial.isDone ());
	}

	[Fact]
	public void CountersAreDoneOnlyAtTheirGoal () {
		// Two steps leave the cleaning bug counter below its goal and the third reaches it; the
		// other two counters are done after five steps each.
		for (int i = 0; i < 2; i++) run (step<AddCountCleaningBug> ());
		Assert.False (achievements.achievementCleaningBug.isDone ());
		run (step<AddCountCleaningBug> ());
		Assert.True (achievements.achievementCleaningBug.isDone ());
		for (int i = 0; i < 5; i++) { run (step<AddCountNoAdditives> ()); run (step<AddCountHonestSoul> ()); }
		Assert.True (achievements.achievementNoAdditives.isDone () && achievements.achievementHonestSoul.isDone ());
	}

	[Fact]
	public void TrackersCompleteTheirAchievementWhenEveryTrackedThingIsFound () {
		// One tracker for each Worms value; all but the first are unlocked through steps, and the
		// first directly, so the achievement must stay undone until the last one.
		var worms = ((AchievementHakunaMatata.Worms[])Enum.GetValues (typeof (AchievementHakunaMatata.Worms)))
			.Select (w => { var t = new GameObject ("worm").AddComponent<TrackerHakunaMatata> (); t.worm = w; return t; }).ToList ();
		foreach (var worm in worms.Skip (1)) {
			var unlock = step<UnlockAchievementTracker> ();
			unlock.tracker = worm;
			run (unlock);
		}
		Assert.False (achievements.achievementHakunaMatata.isDone ());
		worms[0].unlock ();
		Assert.True (achievements.achievementHakunaMatata.isDone ());
	}

	[Fact]
	public void PlaythroughAchievementsLookAtTheTimeTheRunAndTheSaves () {
		PlaythroughTracker.getInstance ().newPlaythrough ();
		Assert.NotEqual (0, PlaythroughTracker.getInstance ().getCurrentPlayhtrough ());
		// A run begun 2000 seconds ago earns no speed run, while one begun 60 seconds ago does.
		startedAgo (2000);
		run (step<UnlockSpeedRun> ());
		Assert.False (achievements.achievementSpeedRun.isDone ());
		startedAgo (60);
		run (step<UnlockSpeedRun> ());
		Assert.True (achievements.achievementSpeedRun.isDone ());
		// Within one playthrough Unlock2ndPlay is not enough; after another newPlaythrough it is.
		run (step<Unlock2ndPlay> ());
		Assert.False (achievements.achievement2ndPlay.isDone ());
		PlaythroughTracker.getInstance ().newPlaythrough ();
		run (step<Unlock2ndPlay> ());
		Assert.True (achievements.achievement2ndPlay.isDone ());
		run (step<UnlockRetro> ());
		Assert.True (achievements.achievementRetro.isDone ());

		var rock = new GameObject ("rock").AddComponent<AlcatrazAchievementTracker> ();
		var enter = step<AddTimeAlcatraz> ();
		enter.tracker = rock;
		// The first step records the stay's start; that start is then moved 5 seconds back through
		// the tracker's own save data, so the second step sees a stay of about 5 seconds.
		enter.setStartTime = true;
		run (enter);
		var leave = step<AddTimeAlcatraz> ();
		leave.tracker = rock;
		var saved = rock.getSaveObject ();
		saved.data["theRockStartTime"] = now - 5;
		rock.setLoadedData (saved);
		run (leave);
		Assert.True (achievements.achievementAlcatraz.isDone ());
	}

	[Fact]
	public void TheOlderAchievementRecordKeepsItsFlagsThroughItsSaveData () {
		var record = new GameObject ("record").AddComponent<Achievements> ();
		record.setSuperRetroDone (true);
		record.setLikeABossDone (true);
		record.setWalkingDone (true);
		var copy = new GameObject ("copy").AddComponent<Achievements> ();
		copy.setLoadedData (record.getSaveObject ());
		Assert.True (copy.getSuperRetroDone () && copy.getLikeABossDone () && copy.getWalkingDone ());
	}

	[Fact]
	public void LikeABossWaitsForEveryOtherAchievement () {
		var c = achievements;
		foreach (var basic in new[] { c.achievementTutorial, c.achievementSpiderlair, c.achievementBugcity, c.achievementSecretlab,
			c.achievementRocketroom, c.achievementAlcatraz, c.achievementPileEmUp }) basic.doAchievement ();
		// Brings every achievement except the speed run to done, so the assertion below shows that
		// LikeABoss still waits for that one.
		for (int i = 0; i < 5000; i++) c.achievementWalker.addCount ();
		for (int i = 0; i < 5; i++) { c.achievementNoAdditives.addCount (); c.achievementHonestSoul.addCount (); c.achievementCleaningBug.addCount (); }
		foreach (var key in Enum.GetValues (typeof (AchievementHakunaMatata.Worms))) c.achievementHakunaMatata.unlock ((int)key);
		foreach (var key in Enum.GetValues (typeof (AchievementBullInAShop.Breakables))) c.achievementBullInAShop.unlock ((int)key);
		PlaythroughTracker.getInstance ().newPlaythrough ();
		c.achievement2ndPlay.gameFinished ();
		PlaythroughTracker.getInstance ().newPlaythrough ();
		c.achievement2ndPlay.gameFinished ();
		c.achievementRetro.gameFinished ();
		Assert.False (c.achievementLikeABoss.isDone ());
		startedAgo (60);
		c.achievementSpeedRun.gameFinished ();
		Assert.True (c.achievementLikeABoss.isDone ());
	}

	[Fact]
	public void PlaythroughAndAlcatrazTrackersKeepTheirStateThroughSaveAndLoad () {
		startedAgo (100);
		var rock = new GameObject ("rock").AddComponent<AlcatrazAchievementTracker> ();
		var main = BootScene.Root ("SaveGameData").GetComponent<SaveObjectIndexer> ();
		// Adds the rock's save objects to the main indexer's list, so that saveGame stores the
		// tracker with the rest.
		main.setSaveObjectData (main.gatheredData.Concat (BootScene.saveObjects (new[] { rock.gameObject })).ToList ());
		rock.theRockStarted ();
		Engine.Frames (2);
		Manager.saveGameData.saveGame ("slot1");
		// A new playthrough before loading changes the current one, so the asserts show that the
		// load restores id 7, the start time and the saved flag.
		PlaythroughTracker.getInstance ().newPlaythrough ();
		Manager.saveGameData.loadGame ("slot1");
		// The load finishes over several frames, so the test runs frames until its log line
		// appears.
		Assert.True (framesUntil (() => log.Contains ("Game successfully loaded.")));
		Assert.Equal (7, PlaythroughTracker.getInstance ().getCurrentPlayhtrough ());
		Assert.Equal (now - 100, PlaythroughTracker.getInstance ().getCurrentStartTime (), 1.0);
		Assert.True (PlaythroughTracker.getInstance ().getSaved ());
		// theRockStarted stored the start as the current time, and the load gives it back within a
		// second.
		Assert.Equal (now, (int)rock.getSaveObject ().getData ("theRockStartTime"), 1.0);
	}
}
