/*
 * Shared state for the cup-and-balls game: the state machine value, the player list and current
 * index, the correct and guessed cups, the cup sprites and their up and down names, the ball, and
 * the mix chain. Only wonSomething is saved, under a single key.
 */
using UnityEngine;

public class CupNBalls : MonoBehaviour, ISavableObject {
    public enum CupNBallsState {
        WAITFORSTART,
        MIXING,
        WAITFORGUESS,
        SHOWINGCUP,
        SHOWRESULT,
        QUIT
    };

    [HideInInspector]
    [SerializeField]
    private string _guidintern = string.Empty;

    #region state

    /// <summary>
    /// -1 means no player or no cup has been chosen yet.
    /// </summary>
    public int playingPlayer = -1;
    public CupNBallsPlayer[] playerList;
    public int guessCorrect = -1;
    public int guessPlayer = -1;
    public string playersBet = "Chocolate_Bar";
    public bool noWinPossible = true;
    public bool playerLost = false;
    public CupNBallsState state;
    public string cupDownId = string.Empty;
    public string cupUpId = string.Empty;
    public tk2dSprite[] cups;
    public GameObject ball;

    public CtrlFinite mixEffectChain;

    // persistently saved info
    public CtrlFinite firstWinChain;
    public bool wonSomething = false;

    #endregion

    #region state methods

    public string guid {
        get { return _guidintern; }
        set { _guidintern = value; }
    }

    public SaveData getSaveObject() {
        SaveData saveObject = new SaveData();
        saveObject.addData("allreadyWon", wonSomething);
        return saveObject;
    }

    public void setLoadedData(SaveData loadedData) {
        wonSomething = (bool)loadedData.getData("allreadyWon");
    }

    #endregion
}
