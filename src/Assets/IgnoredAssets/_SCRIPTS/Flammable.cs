/*
 * Keeps two flags for an object a flame can reach: whether it has ever burned and whether it is
 * inside the flame now. Both flags are saved under their own keys and restored on load.
 */
using UnityEngine;

public class Flammable : MonoBehaviour, ISavableObject {
    public CtrlFinite burnActionChain;
    public CtrlFinite alwaysBurnActionChain;

    private bool wasInFlame = false;
    private bool standingInFlame = false;

    [HideInInspector]
    [SerializeField]
    private string _guidintern = string.Empty;

    #region ISavableObject impl

    public string guid {
        get { return _guidintern; }
        set { _guidintern = value; }
    }

    #endregion

    public void Start() {
        // Registers at Start so a game reset clears both flags.
        Manager.eResetGame += resetFlammable;
    }

    public bool getFlamming() {
        return wasInFlame;
    }

    public void setFlamming(bool inFlamming) {
        wasInFlame = inFlamming;
    }

    public bool getStandingInFlame() {
        return standingInFlame;
    }

    public void setStandingInFlame(bool inStandingInFlame) {
        standingInFlame = inStandingInFlame;
    }

    public void resetFlammable() {
        wasInFlame = false;
        standingInFlame = false;
    }

    public SaveData getSaveObject() {
        SaveData saveGame = new SaveData();
        saveGame.addData("wasInFlame", wasInFlame);
        saveGame.addData("standinginFlame", standingInFlame);
        return saveGame;
    }

    public void setLoadedData(SaveData loadedData) {
        // Both values are cast straight from the data, so the saved object must contain both keys.
        wasInFlame = (bool)loadedData.getData("wasInFlame");
        standingInFlame = (bool)loadedData.getData("standinginFlame");
    }
}
