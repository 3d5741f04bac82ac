/*
 * Holds the persistent per-save flags and timers behind the achievements: level completions,
 * play-through IDs, speedrun and Alcatraz time windows, retro and assorted one-off flags, and a
 * step count. Other code reaches it through the static instance that Awake sets. newGame is called
 * when a run begins and gameFinished when it ends; gameFinished derives the second-play, retro and
 * speedrun flags from the state set between those calls. getSaveObject and setLoadedData implement
 * ISavableObject by writing and reading each flag under fixed short keys.
 */
using UnityEngine;
using System;

public class Achievements : MonoBehaviour, ISavableObject {
    // game states for achievements
    private bool _tutorialFinished = false;
    private bool _spiderlairFinished = false;
    private bool _bugcityFinished = false;
    private bool _secretlabFinished = false;
    private bool _gameFinished = false;
    [UnityEngine.SerializeField]
    [UnityEngine.HideInInspector]
    private string _guidintern = string.Empty;
    private bool _secoundPlayThroughDone = false;
    /// <summary>
    /// Replaced by a fresh random Guid on each newGame, which gameFinished uses to tell one
    /// play-through from another.
    /// </summary>
    private Guid _actualPlayThroughID = new Guid("00000000-0000-0000-0000-000000000000");
    private Guid _firstPlayThroughID = new Guid("00000000-0000-0000-0000-000000000000");

    private bool _speedRunDone = false;
    /// <summary>
    /// Seconds since 1970-01-01 UTC, taken from the wall clock, so time spent with the game closed
    /// still counts once the save is reloaded.
    /// </summary>
    private double _speedRunStartTime = 0.0;
    private float _speedRunNeededTime = 3960; // 1h + 6 minutes

    private bool _arrivedOnAlcatraz = false;
    private double _theRockStartTime = 0.0;
    private float _theRockNeededTime = 60.0f; // 60 seconds

    private bool _superRetroDone = false;
    /// <summary>
    /// Set only by newGame and cleared by setLoadedData, so retro is granted only when a run is
    /// started and finished without a load in between.
    /// </summary>
    private bool _superRetroCheck = false;

    private bool _likeABossDone = false;

    private bool _wormsCatchedDone = false;

    private bool _angerManagementDone = false;

    private bool _chinaShopDone = false;

    private bool _museumDone = false;

    private bool _rubberneckDone = false;

    private bool _caveExplorerDone = false;

    private bool _walkingDone = false;
    private int _stepCount = 0;

    private bool _cleanedUpDone = false;

    private bool _honestPlayerDone = false;

    private bool _noAdditivesDone = false;

    private bool _sharpJimDone = false;

    private bool _pileEmUpDone = false;

    public string guid {
        get {
            return _guidintern;
        }
        set {
            _guidintern = value;
        }
    }
    private static Achievements _myInstance = null;

    /// <summary>
    /// Last Awake wins; getInstance returns null until some instance has awoken.
    /// </summary>
    public void Awake() {
        _myInstance = this;
    }

    public static Achievements getInstance() {
        return _myInstance;
    }

    public void setTutorialDone(bool inDone) {
        _tutorialFinished = inDone;
    }

    public bool getTutorialDone() {
        return _tutorialFinished;
    }

    public void setSpiderlairDone(bool inDone) {
        _spiderlairFinished = inDone;
    }

    public bool getSpiderlairDone() {
        return _spiderlairFinished;
    }

    public void setBugcityDone(bool inDone) {
        _bugcityFinished = inDone;
    }

    public bool getBugcityDone() {
        return _bugcityFinished;
    }

    public void setSecretlabDone(bool inDone) {
        _secretlabFinished = inDone;
    }

    public bool getSecretlabDone() {
        return _secretlabFinished;
    }

    public bool getGameDone() {
        return _gameFinished;
    }

    public void setGameDone(bool inDone) {
        _gameFinished = inDone;
    }

    public bool getSecoundPlayThroughDone() {
        return _secoundPlayThroughDone;
    }

    public void setSecoundPlayThroughDone(bool inDone) {
        _secoundPlayThroughDone = inDone;
    }

    public bool getSpeedrunDone() {
        return _speedRunDone;
    }

    public void setSpeedrunDone(bool inDone) {
        _speedRunDone = inDone;
    }

    public bool getSuperRetroDone() {
        return _superRetroDone;
    }

    public void setSuperRetroDone(bool inDone) {
        _superRetroDone = inDone;
    }

    public bool getAlcatrazDone() {
        return _arrivedOnAlcatraz;
    }

    public void setAlcatrazDone(bool inDone) {
        _arrivedOnAlcatraz = inDone;
    }

    /// <summary>
    /// Starts a new run: it assigns a fresh run ID, arms the retro check, and stamps the speedrun
    /// start time in epoch seconds.
    /// </summary>
    public void newGame() {
        _actualPlayThroughID = Guid.NewGuid();
        _superRetroCheck = true;

        TimeSpan fromNow = DateTime.UtcNow -
                            new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        _speedRunStartTime = fromNow.TotalSeconds;
    }

    /// <summary>
    /// On the first ever finish, the current run ID is recorded as the first. On a later finish,
    /// the second-play flag is set only if the run ID differs, which means newGame ran since. For
    /// example, run A finishes and first = A; run B finishes, B != A, so the flag is set. Finishing
    /// A again after a load without newGame does not set it.
    /// </summary>
    public void gameFinished() {
        if (!_gameFinished) {
            _firstPlayThroughID = _actualPlayThroughID;
            _gameFinished = true;
        }
        else if (_firstPlayThroughID != _actualPlayThroughID) {
            _secoundPlayThroughDone = true;
        }

        // check retro
        if (_superRetroCheck) {
            _superRetroDone = true;
        }
        // check realtime
        TimeSpan fromNow = DateTime.UtcNow -
                    new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // With a start of 1000 and a window of 3960 s, a finish at 4000 counts (4960 > 4000) and a
        // finish at 5000 does not. The start < now test rejects a start time that lies in the
        // future.
        if (_speedRunStartTime + _speedRunNeededTime > fromNow.TotalSeconds &&
                _speedRunStartTime < fromNow.TotalSeconds)
            _speedRunDone = true;
    }

    /// <summary>
    /// Must be called before theRockFinished; the stored start is saved under alcStartTime, so the
    /// window survives a load.
    /// </summary>
    public void theRockStarted() {
        TimeSpan fromNow = DateTime.UtcNow -
                    new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        _theRockStartTime = fromNow.TotalSeconds;
    }

    public void theRockFinished() {
        TimeSpan fromNow = DateTime.UtcNow -
                    new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // The same open window test as the speedrun, with a 60 s limit: a start at 200 and a
        // finish at 250 passes, and a finish at 261 fails.
        if (_theRockStartTime + _theRockNeededTime > fromNow.TotalSeconds &&
                _theRockStartTime < fromNow.TotalSeconds) {
            _arrivedOnAlcatraz = true;
        }
    }

    public void setLikeABossDone(bool inDone) {
        _likeABossDone = inDone;
    }

    public bool getLikeABossDone() {
        return _likeABossDone;
    }

    public void setWormsDone(bool inDone) {
        _wormsCatchedDone = inDone;
    }

    public bool getWormsDone() {
        return _wormsCatchedDone;
    }

    public void setAngerManagementDone(bool inDone) {
        _angerManagementDone = inDone;
    }

    public bool getAngerManagementDone() {
        return _angerManagementDone;
    }

    public void setChinaShopDone(bool inDone) {
        _chinaShopDone = inDone;
    }

    public bool getChinaShopDone() {
        return _chinaShopDone;
    }

    public void setWalkingDone(bool inDone) {
        _walkingDone = inDone;
    }

    public bool getWalkingDone() {
        return _walkingDone;
    }

    public void setMuseumDone(bool inDone) {
        _museumDone = inDone;
    }

    public bool setMuseumDone() {
        return _museumDone;
    }

    public void setRubberneckDone(bool inDone) {
        _rubberneckDone = inDone;
    }

    public bool getRubberneckDone() {
        return _rubberneckDone;
    }

    public void setCaveExplorerDone(bool inDone) {
        _caveExplorerDone = inDone;
    }

    public bool getCaveExplorerDone() {
        return _caveExplorerDone;
    }

    /// <summary>
    /// Adds to the running count that is saved under stepCount; the default adds one step.
    /// </summary>
    public void increaseSteps(int steps=1) {
        _stepCount += steps;
    }

    public void catchWorm(int inWorm) {
    }

    public void moveBox(int inBox) {
    }

    public void breakObject(int inObject) {
    }

    public void lookAtImage(int inImage) {
    }

    public void openedObject(int inObject) {
    }

    public void discoveredGame(int inGame) {
    }

    public void setCleanedUpDone(bool inDone) {
        _cleanedUpDone = inDone;
    }

    public bool getCleandUpDone() {
        return _cleanedUpDone;
    }

    public void setHonestPlayerDone(bool inDone) {
        _honestPlayerDone = inDone;
    }

    public bool getHonestPlayerDone() {
        return _honestPlayerDone;
    }

    public void setNoAdditivesDone(bool inDone) {
        _noAdditivesDone = inDone;
    }

    public bool getNoAdditivesDone() {
        return _noAdditivesDone;
    }

    public void setSharpJimDone(bool inDone) {
        _sharpJimDone = inDone;
    }

    public bool getSharpJimDone() {
        return _sharpJimDone;
    }

    public void setPileEmUpDone(bool inDone) {
        _pileEmUpDone = inDone;
    }

    public bool getPileEmUpDone() {
        return _pileEmUpDone;
    }

    /// <summary>
    /// Each key here must match the key that setLoadedData reads. The Guids are stored as strings,
    /// and the times are stored as doubles.
    /// </summary>
    public SaveData getSaveObject() {
        SaveData saveData = new SaveData();

        saveData.addData("tutDone", _tutorialFinished);
        saveData.addData("slDone", _spiderlairFinished);
        saveData.addData("bcDone", _bugcityFinished);
        saveData.addData("labDone", _secretlabFinished);
        saveData.addData("gameDone", _gameFinished);
        saveData.addData("secoundTime", _secoundPlayThroughDone);
        saveData.addData("actPlayID", _actualPlayThroughID.ToString());
        saveData.addData("firstPlayID", _firstPlayThroughID.ToString());
        saveData.addData("speedDone", _speedRunDone);
        saveData.addData("speedStartTime", _speedRunStartTime);
        saveData.addData("alcDone", _arrivedOnAlcatraz);
        saveData.addData("alcStartTime", _theRockStartTime);
        saveData.addData("cleanUpDone", _cleanedUpDone);
        saveData.addData("honestDone", _honestPlayerDone);
        saveData.addData("noAddDone", _noAdditivesDone);
        saveData.addData("sharpDone", _sharpJimDone);
        saveData.addData("pileDone", _pileEmUpDone);
        saveData.addData("retroDone", _superRetroDone);
        saveData.addData("bossDone", _likeABossDone);
        saveData.addData("wormsDone", _wormsCatchedDone);
        saveData.addData("angerDone", _angerManagementDone);
        saveData.addData("chinaDone", _chinaShopDone);
        saveData.addData("museumDone", _museumDone);
        saveData.addData("rubberneckDone", _rubberneckDone);
        saveData.addData("caveDone", _caveExplorerDone);
        saveData.addData("walkingDone", _walkingDone);
        saveData.addData("stepCount", _stepCount);

        return saveData;
    }

    /// <summary>
    /// Each value is unboxed with a direct cast, so the stored object must have exactly the type
    /// that was written (bool, string, double or int); any other type throws InvalidCastException.
    /// </summary>
    public void setLoadedData(SaveData loadedData) {
        _tutorialFinished = (bool) loadedData.getData("tutDone");
        _spiderlairFinished = (bool) loadedData.getData("slDone");
        _bugcityFinished = (bool) loadedData.getData("bcDone");
        _secretlabFinished = (bool) loadedData.getData("labDone");
        _gameFinished = (bool) loadedData.getData("gameDone");
        _secoundPlayThroughDone = (bool) loadedData.getData("secoundTime");
        // new Guid(string) throws if the saved text is not a valid Guid format.
        _actualPlayThroughID = new Guid((string) loadedData.getData("actPlayID"));
        _firstPlayThroughID = new Guid((string) loadedData.getData("firstPlayID"));
        _speedRunDone = (bool) loadedData.getData("speedDone");
        _speedRunStartTime = (double) loadedData.getData("speedStartTime");
        _arrivedOnAlcatraz = (bool) loadedData.getData("alcDone");
        _theRockStartTime = (double) loadedData.getData("alcStartTime");
        // A loaded run never counts for retro; only a following newGame re-arms the check.
        _superRetroCheck = false;
        _cleanedUpDone = (bool)loadedData.getData("cleanUpDone");
        _honestPlayerDone = (bool)loadedData.getData("honestDone");
        _noAdditivesDone = (bool)loadedData.getData("noAddDone");
        _sharpJimDone = (bool)loadedData.getData("sharpDone");
        _pileEmUpDone = (bool)loadedData.getData("pileDone");
        _superRetroDone = (bool)loadedData.getData("retroDone");
        _likeABossDone = (bool)loadedData.getData("bossDone");
        _wormsCatchedDone = (bool)loadedData.getData("wormsDone");
        _angerManagementDone = (bool)loadedData.getData("angerDone");
        _chinaShopDone = (bool)loadedData.getData("chinaDone");
        _museumDone = (bool)loadedData.getData("museumDone");
        _rubberneckDone = (bool)loadedData.getData("rubberneckDone");
        _caveExplorerDone = (bool)loadedData.getData("caveDone");
        _walkingDone = (bool)loadedData.getData("walkingDone");
        _stepCount = (int)loadedData.getData("stepCount");
    }
}
