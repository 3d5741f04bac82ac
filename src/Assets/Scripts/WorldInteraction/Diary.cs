/*
 * Keeps the diary's unlockable entries, cutscene symbols and map parts, each identified by a name,
 * and tracks which are unlocked. unlockCutscene and unlockMapPart mark the first entry with a
 * matching name and raise newCutscene or newMapPart, which are also raised after loading. Start
 * builds a selector from the cutscene symbols that carry an ActionChainButton plus the diary and
 * inventory toggles, and subscribes reset to the game reset event. Saving writes one boolean per
 * entry keyed by its name, plus the open flag and the state.
 */
#region Imports

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

/// <summary>
///     This class spawns new objects in the diary as a certain Events are triggered.
/// </summary>
[Serializable]
public class DiaryCutscene
{
    /// <summary>
    /// The name is both the lookup key for unlocking and the save key, so entries sharing a name,
    /// or named diaryOpen or diaryState, would write to the same save key.
    /// </summary>
    public string name = String.Empty;
    public GameObject symbol;
    public bool unlocked;
}

/// <summary>
///     This class spawns new map objects arround the known astral bodies in the diary as a certain Events are triggered.
/// </summary>
[Serializable]
public class DiaryMapPart
{
    public string name = String.Empty;
    public GameObject part;
    public bool unlocked;
}

public class Diary : MonoBehaviour, ISavableObject
{
    #region delagates and events

    private Selector<UIElement> _selector;

    #endregion

    #region manintenance values

    [HideInInspector] [SerializeField] private string _guidintern = String.Empty;

    #endregion

    #region Variables

    private List<string> unlockedCutscenes = new List<string>();
    private List<string> unlockedMapParts = new List<string>();
    public bool open;
    public UIElement toggleButton;
    public Transform playerSymbolTransform;
    public Transform mapTransform;
    public CtrlFinite openActionChain;
    public CtrlFinite closeActionChain;
    public CtrlFinite unlockedCutsceneChain;
    public CtrlFinite unlockedMapPartChain;
    public DiaryCutscene[] cutscenes;
    public DiaryMapPart[] maps;

    public bool newCutscene;
    public bool newMapPart;

    public UIElement diaryToggle = null;

    public DiaryState state = DiaryState.CLOSED;
    public int scaleFactor = 20;

    #endregion

    #region Properties

    public string guid
    {
        get { return _guidintern; }
        set { _guidintern = value; }
    }

    #endregion

    #region Methods

    public void Awake()
    {
        Manager.diary = this;
    }

    public UIElement getToggleButton()
    {
        return toggleButton;
    }

    public void Start()
    {
        UIElement button = null;
        _selector = new BasicSelector<UIElement>();
        foreach (var cutscene in cutscenes)
        {
            // Every entry needs a symbol assigned, since GetComponent is called on it; symbols
            // without an ActionChainButton are left out of the selector.
            button = cutscene.symbol.GetComponent<ActionChainButton>();
            if (button != null)
            {
                _selector.addSelectable(button);
            }
        }
        _selector.addSelectable(getToggleButton());
        // Manager.inventory must be set before this Start runs.
        _selector.addSelectable(Manager.inventory.getInventoryToggle());
        Manager.eResetGame -= reset;
        Manager.eResetGame += reset;
    }

    public Selector<UIElement> getSelector()
    {
        return _selector;
    }

    public bool unlockCutscene(string cutsceneName)
    {
        foreach (var cutscene in cutscenes)
        {
            // Only the first entry with a matching name is unlocked; unlocking the same name again
            // still appends it to unlockedCutscenes and raises newCutscene.
            if (cutscene.name == cutsceneName)
            {
                cutscene.unlocked = true;
                unlockedCutscenes.Add(cutscene.name);
                newCutscene = true;
                return true;
            }
        }
        // false means no entry has that name, and nothing was changed.
        return false;
    }

    public bool unlockMapPart(string mapPartName)
    {
        foreach (var durpart in maps)
        {
            if (durpart.name == mapPartName)
            {
                durpart.unlocked = true;
                unlockedMapParts.Add(durpart.name);
                newMapPart = true;
                return true;
            }
        }
        return false;
    }

    public void reset()
    {
        foreach (var durpart in maps)
        {
            durpart.unlocked = false;
            // On reset every map part is made visible while every cutscene symbol is hidden, and
            // all unlocked flags go back to false.
            durpart.part.SetActive(true);
        }
        unlockedMapParts.Clear();
        unlockedMapParts = new List<string>();

        foreach (var cutscene in cutscenes)
        {
            cutscene.unlocked = false;
            cutscene.symbol.SetActive(false);
        }
        unlockedCutscenes.Clear();
        unlockedCutscenes = new List<string>();
    }


    #region SaveLoad

    public SaveData getSaveObject()
    {
        SaveData save = new SaveData();
        foreach (var cscene in cutscenes)
        {
            save.addData(cscene.name, cscene.unlocked);
        }
        foreach (var mpart in maps)
        {
            save.addData(mpart.name, mpart.unlocked);
        }
        save.addData("diaryOpen", open);
        // The state enum is stored as its int value and cast back in setLoadedData.
        save.addData("diaryState", (int) state);
        return save;
    }

    public void setLoadedData(SaveData loadedData)
    {
        foreach (var cscene in cutscenes)
        {
            // A name missing from the save is logged as an error and the entry keeps its current
            // unlocked value; the two diary keys below are read without such a check.
            if (loadedData.hasKey(cscene.name))
            {
                cscene.unlocked = (bool) loadedData.getData(cscene.name);
            }
            else
            {
                Manager.logger.error("[*]Load " + cscene.name + " could not find any saved data", this);
            }
        }
        foreach (var mpart in maps)
        {
            if (loadedData.hasKey(mpart.name))
            {
                mpart.unlocked = (bool) loadedData.getData(mpart.name);
            }
            else
            {
                Manager.logger.error("[*]Load " + mpart.name + " could not find any saved data", this);
            }
        }
        open = (bool) loadedData.getData("diaryOpen");
        state = (DiaryState) (int) loadedData.getData("diaryState");

        // Both flags are raised after any load, as after an unlock, whatever was loaded.
        newMapPart = true;
        newCutscene = true;
    }

    #endregion

    #endregion
}

/// <summary>
/// Serializable pair of a font identifier and the name of its data file.
/// </summary>
[Serializable]
public class ObdaLorFont
{
    public string fontID;
    public string fontDataFileName;
}
