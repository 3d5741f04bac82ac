/*
 * Player character that registers itself with Manager on Awake, keeps an inventory of item ids as
 * strings and tracks one item at hand by id. When the game resets, it resets its movement,
 * materials, voice, animation, facing and inventory. Most inventory changes ask the inventory view
 * to refresh. Save data stores inventory entries under numbered keys, the interaction collider
 * state and the transform.
 */
using System.Collections.Generic;
using UnityEngine;


public class Player : Character, ISavableObject
{

    public Collider interactionCollider;
    public Material[] resetMaterialArray;
    /// <summary>
    /// Item ids in the order they were added; duplicates are allowed, so the same id can be held
    /// more than once.
    /// </summary>
    private List<string> inventory = new List<string>();

    [SerializeField]
    [HideInInspector]
    private string _guidintern = string.Empty;

    private bool hasItemAtHand = false;
    private int itemAtHandID;

    public string guid
    {
        get
        {
            return _guidintern;
        }
        set
        {
            _guidintern = value;
        }
    }

    public new void Awake()
    {
        base.Awake();
        Manager.player = this;
        Manager.eResetGame += resetPlayer;
    }


	/// <summary>
	/// Disables the interaction collider.
	/// </summary>
	public void disableInteractionCollider() {
		if (interactionCollider != null) {
			interactionCollider.enabled = false;
		}
	}

	/// <summary>
	/// Enables the interaction collider.
	/// </summary>
	public void enableInteractionCollider() {
		if (interactionCollider != null) {
			interactionCollider.enabled = true;
		}
	}

    public int getItemIndex(string inItemUID)
    {
        for (int i = 0; i < inventory.Count; i++)
        {
            if (inventory[i].Equals(inItemUID))
            {
                return i;
            }
        }
        // Returns -1 when the id is absent; with duplicates, the first index is returned.
        return -1;
    }

    public bool hasItem(string inItemUID)
    {
        for (int i = 0; i < inventory.Count; i++)
        {
            if (inventory[i].Equals(inItemUID))
            {
                return true;
            }
        }
        return false;
    }

    public bool hasItem(string[] inItemUID)
    {
        // Each id is checked on its own, so listing an id twice needs only one copy; an empty
        // array gives true.
        foreach (string uid in inItemUID)
        {
            if (!hasItem(uid))
            {
                return false;
            }
        }
        return true;
    }

    public List<string> getInventory() {
        // Returns the live list, so changes made through it skip the inventory refresh.
        return inventory;
    }

    public int getInventorySize()
    {
        return inventory.Count;
    }

    public string getItemAtIndex(int inIndex)
    {
        if (inventory.Count > inIndex && inIndex >= 0)
        {
            return inventory[inIndex];
        }
        return null;
    }

    public void addItem(string inItemUID, bool upadteInventory = true)
    {
        // An empty id is logged and not stored, but the refresh still runs.
        if (inItemUID != string.Empty)
        {
            inventory.Add(inItemUID);
        }
        else
        {
            Manager.logger.error("Tries to add empty item.", this);
        }
        if (upadteInventory)
        {
            Manager.inventoryController.inventory.updateInventory();
        }
    }

    public void removeItem(string inItemUID)
    {
        if (hasItem(inItemUID))
        {
            // List.Remove drops only the first matching copy.
            inventory.Remove(inItemUID);
            Manager.inventoryController.inventory.updateInventory();
        }
    }

    public void removeItem(string[] inItemUID)
    {
        foreach (string uid in inItemUID)
        {
            // Removes one copy per listed id, ignores ids that are not held, and does not refresh
            // the inventory view.
            inventory.Remove(uid);
        }
    }

    public void setItemIDAtHand(int inItemAtHandID)
    {
        itemAtHandID = inItemAtHandID;
        hasItemAtHand = true;
    }

    public int getItemIDAtHand()
    {
        return itemAtHandID;
    }

    public void dropItemAtHand()
    {
        // Only clears the flag; getItemIDAtHand keeps returning the last id.
        hasItemAtHand = false;
    }

    public bool isHasItemAtHand()
    {
        return hasItemAtHand;
    }

    public SaveData getSaveObject()
    {
        SaveData saveData = new SaveData();
        for (int i = 0; i < inventory.Count; i++)
        {
            // Example: items a and b are saved as inventoryitem_0 = a and inventoryitem_1 = b.
            saveData.addData("inventoryitem_" + i, inventory[i]);
        }
        if (interactionCollider != null)
        {
            saveData.addData("interactionColliderEnabled", interactionCollider.enabled);
        }
        saveData.addTransformData(gameObject);
        return saveData;
    }

    public void setLoadedData(SaveData loadedData)
    {
        inventory = new List<string>();
        // Reads consecutive keys from inventoryitem_0 and stops at the first gap; the entry count
        // of the data serves only as an upper bound for the loop.
        for (int i = 0; i < loadedData.data.Count; i++)
        {
            if (loadedData.hasKey("inventoryitem_" + i))
            {
                inventory.Add((string)loadedData.getData("inventoryitem_" + i));
            }
            else
            {
                break;
            }
        }
        if (interactionCollider != null)
        {
            interactionCollider.enabled = (bool)loadedData.getData("interactionColliderEnabled");
        }
        loadedData.getTransformData(gameObject);

        Manager.inventoryController.inventory.updateInventory();
    }

    public void resetPlayer()
    {
        // Each step has its own try, so one missing component does not stop the remaining resets.
        try
        {
            Manager.player.GetComponent<CtrlPlayerMovement>().isTicking = true;
        }
        catch
        {
            Manager.logger.error("Could not restart player movement.");
        }
        try
        {
            Manager.player.GetComponentInChildren<SkinnedMeshRenderer>().materials = resetMaterialArray;
        }
        catch
        {
            Manager.logger.error("Could not reset player texture.");
        }
        try
        {
            Manager.player.GetComponent<Speaker>().mute();
        }
        catch
        {
            Manager.logger.error("Could not mute player.");
        }
        try
        {
            resetForced();
            // resetForced runs first so a forced clip cannot block idle.
            playAnimation("idle", false, false);
        }
        catch
        {
            Manager.logger.error("Could not play standard animation.");
        }
        try
        {
            // Turns the look-rotation transform 180 degrees around Y in local space.
            Manager.player.GetComponent<Walker>().lookRotationTransform.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
        }
        catch
        {
            Manager.logger.error("Could reset player rotation.");
        }
        clearInventory();
    }

    public void clearInventory()
    {
        inventory = new List<string>();
        Manager.inventoryController.inventory.updateInventory();
    }
}
