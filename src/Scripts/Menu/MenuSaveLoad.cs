/*
 * Fills the save and load slots from the stored save files, and saves or loads a slot when one is
 * chosen. Setup runs lazily on the first Update after the object is enabled, because OnDisable
 * clears the flag, so the slot list is re-read each time the menu is shown again. Saving over an
 * occupied slot first asks through an overwrite popup, and both saving and loading end by
 * returning to the game through Manager.menu.
 */
using System;
using UnityEngine;

/// <summary>
/// Handles display and management of saved games
/// </summary>
public class MenuSaveLoad : MonoBehaviour
{
    public GameObject[] slots;
    private SaveFile[] saveFiles;
    private bool initialized = false;
    /// <summary>
    /// Slot name, such as slot2, kept from saveSlot to saveHandler while the overwrite popup is
    /// open.
    /// </summary>
    private string slotNameCache = string.Empty;

    public void Update()
    {
        if (!initialized)
        {
            Initialize();
        }
    }

    public void OnDisable()
    {
        initialized = false;
    }

    public void saveSlot(string inSlotIndex)
    {
        slotNameCache = "slot"+inSlotIndex;
        if( Manager.saveGameData.hasSaveGame( Convert.ToInt32(inSlotIndex) ) )
        {
            Popup overwritePopup = PopupFactory.getInstance().newMsgPopup("msg_overwrite", true);

            overwritePopup.openPopup(saveHandler);
            Manager.menu.setCurrentPopup(overwritePopup);

            Manager.uiController.changeSelector(overwritePopup.getSelector());
        }
        else
        {
            saveHandler(true);
        }
    }

    /// <summary>
    /// On yes, saves the slot, then calls Menu.back twice and continueGame to leave the save menu
    /// for the game. On either answer, the popup record is cleared and the menu selector restored.
    /// </summary>
    private void saveHandler(bool save)
    {
        if(save)
        {
            Manager.saveGameData.saveGame( slotNameCache , false);

            Manager.menu.back();
            Manager.menu.back();
            Manager.menu.continueGame();
        }

        Manager.menu.setCurrentPopup(null);
        Manager.uiController.changeSelector(Manager.menu.getMenuSelector());
    }

    public void loadSlot(string inSlotIndex)
    {
        // A slot with no save game is ignored. Otherwise input stays blocked and the preloader
        // visible until loadedHandler runs, which reapplies the resolution and resumes the game.
        if( Manager.saveGameData.hasSaveGame( Convert.ToInt32(inSlotIndex) ) )
        {
            Preloader.getInstance().showPreloader();
            Manager.inputMediatorController.blockInput();
            Manager.saveGameData.loadGame("slot" + inSlotIndex, loadedHandler);
        }
    }

    public void loadedHandler()
    {
        Preloader.getInstance().hidePreloader();
        Manager.settings.updateResolution();
        Manager.menu.continueGame();        
    }

    private void Initialize()
    {
        initialized = true;

        saveFiles = Manager.saveGameData.getSavedGames();
        
        // saveFiles is read by slot position and must have at least as many entries as there are
        // slots. A used file shows its time text and image; an unused one shows the localised
        // empty text and hides the image object.
        for (int i = 0; i < slots.Length; i++)
        {
			if (saveFiles[i].used)
			{
				slots[i].transform.parent.GetComponent<UIElement>().setText(saveFiles[i].time);
                slots[i].renderer.material.mainTexture = saveFiles[i].image;
                slots[i].SetActive(true);
			}
			else
			{
				slots[i].transform.parent.GetComponent<UIElement>().setText(Manager.localisation.getText("empty"));
                slots[i].SetActive(false);
			}

        }
    }
}
