/*
 * Keeps a list of costume parts, each an item id with the game objects that show it and a wearing
 * flag, and saves which parts are worn. Wear and unwear calls find the first part with a matching
 * id, change its flag and set the shared dirty flag, which a ticking controller reads to update
 * object visibility and then clears. Saving writes one boolean per part, keyed by item id. Loading
 * restores those values and treats any part missing from the data as not worn.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CostumePart {
    public string itemId = string.Empty;
    public GameObject[] itemObj;
    public bool wearing = false;
}
public class CharacterCostume : MonoBehaviour, ISavableObject {
    public CostumePart[] costumeParts;

    [HideInInspector]
    [SerializeField]
    private string _guidintern = string.Empty;

    /// <summary>
    /// Starts true so the first tick of the costume controller shows the initial state.
    /// </summary>
    public bool dirty = true;

    #region ISavableObject impl

    public string guid {
        get { return _guidintern; }
        set { _guidintern = value; }
    }

    /// <summary>
    /// Returns the first part whose id matches, or null when none does.
    /// </summary>
    public CostumePart getPart(string itemId) {
        for (int i = 0; i < costumeParts.Length; i++) {
            if (costumeParts[i].itemId == itemId) {
                return costumeParts[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Unlike getPart this checks every entry, so with a duplicate id a worn copy anywhere in the
    /// array gives true.
    /// </summary>
    public bool wearsPart(string itemId) {
        for (int i = 0; i < costumeParts.Length; i++) {
            if (costumeParts[i].itemId.Equals(itemId) && costumeParts[i].wearing) {
                return true;
            }
        }
        return false;
    }

    public void wearPart(string itemId) {
        CostumePart part = getPart(itemId);
        if (part != null) {
            part.wearing = true;
            // The sound and the dirty flag only happen when the id was found, so an unknown id
            // changes nothing.
            AudioController.Play("pickUp_03");
            dirty = true;
        }
    }

    public void unwearPart(string itemId) {
        CostumePart part = getPart(itemId);
        if (part != null) {
            part.wearing = false;
            dirty = true;
        }
    }

    /// <summary>
    /// Each worn part goes through unwearPart so that dirty is set and the objects get hidden on
    /// the next tick.
    /// </summary>
    public void unwearAll() {
        for (int i = 0; i < costumeParts.Length; i++) {
            if (costumeParts[i].wearing) {
                unwearPart(costumeParts[i].itemId);
            }
        }
    }

    public SaveData getSaveObject() {
        SaveData saveGame = new SaveData();
        for (int i=0; i<costumeParts.Length; i++) {
            saveGame.addData(costumeParts[i].itemId, costumeParts[i].wearing);
        }
        return saveGame;
    }
    /// <summary>
    /// A part with no key in the loaded data falls back to not worn, for example one added after
    /// the save was made.
    /// </summary>
    public void setLoadedData(SaveData loadedData) {
        for (int i=0; i<costumeParts.Length; i++) {
            if (loadedData.hasData(costumeParts[i].itemId)) {
                costumeParts[i].wearing = (bool)loadedData.getData(costumeParts[i].itemId);
            } else {
                costumeParts[i].wearing = false;
            }
        }
        dirty = true;
    }

    #endregion
}
