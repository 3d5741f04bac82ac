/*
 * Owns every achievement instance in one list and keeps them wired to shared handlers. The
 * instance is reached through getInstance. Start builds the list, hooks each achievement's
 * eChanged to the stats push and the boss check, and pulls stats into each one. A game reset
 * rebuilds the list and rewires it. The boss check counts finished achievements after every
 * change, so any achievement that calls changed() can unlock the final one.
 */
using UnityEngine;

[AddComponentMenu("Controller/AchievementController")]
public class AchievementController : MonoBehaviour {

    /// <summary>
    /// Lazily created by getInstance, overwritten by Start, and cleared on quit.
    /// </summary>
    private static AchievementController _instance;
    private bool achievementsSetFromSteam = false;
    private IStats _stats;
    private System.Collections.Generic.List<Achievement> _achievements = new System.Collections.Generic.List<Achievement>();

    public AchievementBasic achievementTutorial = new AchievementBasic("01_tutorial");
    public AchievementBasic achievementSpiderlair = new AchievementBasic("02_fliegenfluesterer");
    public AchievementBasic achievementBugcity = new AchievementBasic("03_downtown");
    public AchievementBasic achievementSecretlab = new AchievementBasic("04_secretlab");
    public AchievementBasic achievementRocketroom = new AchievementBasic("05_spielfertig");
    public AchievementBasic achievementAlcatraz = new AchievementBasic("08_alcatraz");
    public Achievement2ndPlay achievement2ndPlay = new Achievement2ndPlay("06_nochmalspielen");
    public AchievementSpeedrun achievementSpeedRun = new AchievementSpeedrun("07_speedrun");
    public AchievementRetro achievementRetro = new AchievementRetro("09_retro");
    public AchievementCounter achievementWalker = new AchievementCounter("14_fussgaenger", 5000, 500);
    public AchievementBasic achievementLikeABoss = new AchievementBasic("10_boss");
    public TrackerAchievement achievementHakunaMatata = new AchievementHakunaMatata("11_proteins");
    public TrackerAchievement achievementBullInAShop = new AchievementBullInAShop("13_trampel");
    public AchievementBasic achievementPileEmUp = new AchievementBasic("19_hochstapler");
    public AchievementCounter achievementNoAdditives = new AchievementCounter("20_zusatzstoffe", 5, 0);
    public AchievementCounter achievementHonestSoul = new AchievementCounter("21_ehrlichehaut", 5, 0);
    public AchievementCounter achievementCleaningBug = new AchievementCounter("22_sauberkeitsfimmel", 3, 0);


    /// <summary>
    /// Returns the existing controller or creates a new GameObject carrying one; that object has
    /// not run Start yet, so its list is empty until Unity starts it.
    /// </summary>
    public static AchievementController getInstance()
    {
        if (_instance == null)
        {
            GameObject tmpObj = new GameObject("AchievementController");
            _instance = tmpObj.AddComponent<AchievementController>();
        }
        return _instance;
    }

    /// <summary>
    /// After the reference is cleared here, a later getInstance call during shutdown creates a
    /// fresh GameObject.
    /// </summary>
    public void OnApplicationQuit()
    {
        _instance = null;
    }

	/// <summary>
	/// Setup must come before any eChanged event can reach checkBossAchievement, because that
	/// handler reads _achievements.
	/// </summary>
	public void Start () {
        _instance = this;

        this.setupAchievements();
        connectToSteam();

        // The remove-then-add pair leaves exactly one subscription on the static reset event, even
        // if this handler was already attached.
        Manager.eResetGame -= this.gameReset;
        Manager.eResetGame += this.gameReset;

	}

    public void ResetAllAchievements()
    {
    }

    private void connectToSteam() {
    }

    /// <summary>
    /// The list is rebuilt from the same field instances, so rebuilding rewires handlers but does
    /// not reset any achievement's own progress.
    /// </summary>
    private void setupAchievements() {
        _achievements = new System.Collections.Generic.List<Achievement>();

        _achievements.Add(this.achievementTutorial);
        _achievements.Add(this.achievementSpiderlair);
        _achievements.Add(this.achievementBugcity);
        _achievements.Add(this.achievementSecretlab);
        _achievements.Add(this.achievementRocketroom);
        _achievements.Add(this.achievementWalker);

        _achievements.Add(this.achievement2ndPlay);
        _achievements.Add(this.achievementSpeedRun);
        _achievements.Add(this.achievementRetro);
        _achievements.Add(this.achievementNoAdditives);
        _achievements.Add(this.achievementHonestSoul);
        _achievements.Add(this.achievementCleaningBug);
        _achievements.Add(this.achievementPileEmUp);
        _achievements.Add(this.achievementAlcatraz);
        _achievements.Add(this.achievementLikeABoss);
        _achievements.Add(this.achievementHakunaMatata);
        _achievements.Add(this.achievementBullInAShop);
        

        presetAchievements();
    }

    /// <summary>
    /// The -= before each += keeps handlers from stacking when gameReset calls this again on the
    /// same achievement objects.
    /// </summary>
    private void presetAchievements() {
        for (int i = 0; i < _achievements.Count; i++) {
            _achievements[i].eChanged -= this.statsToSteam;
            _achievements[i].eChanged += this.statsToSteam;
            _achievements[i].eChanged -= this.checkBossAchievement;
            _achievements[i].eChanged += this.checkBossAchievement;

            // This only loads values when _stats is set; otherwise each achievement keeps its
            // current state.
            statsToAchievement(_achievements[i]);
        }
    }

    /// <summary>
    /// Clears the flag so a later stats load is treated as not yet done.
    /// </summary>
    private void gameReset() {
        this.setupAchievements();

        achievementsSetFromSteam = false;        
    }

	/// <summary>
	/// Shared entry point, also called by TrackerAchievement.addObserverTracker when a tracker
	/// registers.
	/// </summary>
	public void statsToAchievement(Achievement achievement) {
        if (_stats != null) {
            achievement.setFromSteam(_stats);
        }
	}

    public void statsToSteam(Achievement achievement) {
    }

    /// <summary>
    /// Runs on every eChanged event; it rescans the whole list instead of tracking a running total.
    /// </summary>
    private void checkBossAchievement(Achievement changed) {
        int doneCounter = 0;

        for (int i = 0; i < _achievements.Count; i++) {
            if (_achievements[i].isDone())
                doneCounter++;
        }

        // The boss achievement is in the list itself, so with 17 entries it fires when exactly 16
        // are done. Once the boss is done too, the count is 17, the test fails, and it is not
        // fired again.
        if (doneCounter == _achievements.Count-1)
            this.achievementLikeABoss.doAchievement();

    }

}
