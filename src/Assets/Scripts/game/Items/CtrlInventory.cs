/*
 * Animates the inventory between its closed pose and one of two open poses as a small state
 * machine. changeInventoryState enters OPENING or CLOSING with progress reset to zero, ticked
 * advances the progress and passes it to Mathfx.Berp, and once progress reaches 1 the transform is
 * snapped to the target and the state becomes OPEN or CLOSED. Picking up items opens a closed
 * inventory with an auto-close timer, and the deferred inventory update and pickup sound run once
 * it is open. The other commands open or close it, dropping a held item first where needed.
 */
#region Imports
using UnityEngine;

#endregion

public class CtrlInventory : CtrlBase
{
    #region Members

    public Inventory inventory;
    public string newItemSound = "take_cup";
    /// <summary>
    /// Animation progress from 0 to 1; with a rate of 2 and a 0.016 s frame it grows by 0.032 per
    /// tick, so a move takes about 32 ticks.
    /// </summary>
    private float inventorySpeed;
    /// <summary>
    /// Set by pickUpItem; while set, opening skips the immediate inventory update, and the OPEN
    /// branch performs it with the sound, or closeInventory does it without sound.
    /// </summary>
    private bool watingForNewItem;
    private bool autoClose;
    /// <summary>
    /// Seconds left before auto-close, -1 when no countdown runs; it counts down only while OPEN
    /// with autoClose set.
    /// </summary>
    private float autoCloseTimeLeft = -1;
    #endregion

    #region Methods

    public void Awake()
    {
        Manager.inventoryController = this;
        if (inventory == null)
            inventory = GetComponent<Inventory>();
        inventory.initInventory();
    }

    public override void ticked()
    {
        switch (inventory.inventoryState)
        {
            case InventoryState.OPENING:
                if (inventorySpeed < 1)
                {
                    inventorySpeed += inventory.invntorySpeedRate * Time.deltaTime;
                    Mathfx.Berp(inventory.inventoryClosedPosition,
                        inventory.fullOpen ? inventory.inventoryOpenFullPosition : inventory.inventoryOpenPosition,
                        inventorySpeed, inventory.transform);
                }
                else
                {
                    // Progress can pass 1 on the last step (0.98 + 0.032 = 1.012), so the
                    // transform is snapped exactly to the open pose here.
                    HelperFunctions.matchTransform(inventory.transform, inventory.fullOpen ? inventory.inventoryOpenFullPosition : inventory.inventoryOpenPosition);
                    inventorySpeed = 0;
                    inventory.inventoryState = InventoryState.OPEN;
                }
                break;
            case InventoryState.CLOSING:
                if (inventorySpeed < 1)
                {
                    inventorySpeed += inventory.invntorySpeedRate * Time.deltaTime;
                    Mathfx.Berp(inventory.fullOpen ? inventory.inventoryOpenFullPosition : inventory.inventoryOpenPosition,
                        inventory.inventoryClosedPosition, inventorySpeed, inventory.transform);
                }
                else
                {
                    HelperFunctions.matchTransform(inventory.transform, inventory.inventoryClosedPosition);
                    inventorySpeed = 0;
                    inventory.inventoryState = InventoryState.CLOSED;
                }

                break;
            case InventoryState.OPEN:
                if (watingForNewItem)
                {
                    inventory.updateInventory();

                    AudioController.Play(newItemSound);

                    watingForNewItem = false;
                }

                if (autoClose)
                {
                    autoCloseTimeLeft -= Time.deltaTime;
                    if (autoCloseTimeLeft < 0)
                    {
                        // Timer and flag are cleared before closing so the countdown cannot fire
                        // twice.
                        autoCloseTimeLeft = -1;
                        autoClose = false;
                        changeInventoryState(InventoryState.CLOSING);
                    }
                }
                break;
        }
    }

    public bool isOpen()
    {
        return inventory.isOpen();
    }

    public bool isAutoClosing()
    {
        return autoClose;
    }

    public void setAutoClose(bool inBool)
    {
        autoClose = inBool;
    }

    public Selector<UIElement> getInventorySelector()
    {
        return inventory.getSelector();
    }

    #region Action Commands

    public void toggleInventory()
    {
        Manager.inputMediatorController.doToggleInventoryCommands();
    }

    public void openInventory()
    {
        if (inventory.inventoryState.Equals(InventoryState.CLOSED))
        {
            // A held item is dropped through the UI controller before the inventory opens.
            if (Manager.player.isHasItemAtHand())
            {
                Manager.uiController.dropItem();
            }
            changeInventoryState(InventoryState.OPENING);
        }
        else if (inventory.inventoryState.Equals(InventoryState.OPEN)
                 || inventory.inventoryState.Equals(InventoryState.OPENING))
        {
            // inventory hast been opening or is already open, so stop automatic closing
            autoClose = false;
        }
    }

    public void closeInventory()
    {
        if (inventory.inventoryState.Equals(InventoryState.OPEN))
        {
            if (watingForNewItem)
            {
                // item has been picked up but inentory has not been updated yet, update before closing
                inventory.updateInventory();
                watingForNewItem = false;
            }
            changeInventoryState(InventoryState.CLOSING);
        }
    }

    #endregion

    public void backHandler()
    {
        // first part: if we have an item, drop it
        if (Manager.player.isHasItemAtHand())
        {
            Manager.uiController.dropItem();
        }
        // else close inventory
        else
        {
            closeInventory();
        }
    }

    public void pickUpItem(string[] inItems)
    {
        watingForNewItem = true;
        // add new item to inventory
        foreach (string item in inItems)
        {
            Manager.player.addItem(item, false);
        }
        // Only a closing or closed inventory gets the auto-close timer and is reopened, with a
        // closing one restarting from progress 0; if it is already open or opening, the OPEN
        // branch of ticked shows the new items and plays the sound.
        if (inventory.inventoryState.Equals(InventoryState.CLOSING) ||
            inventory.inventoryState.Equals(InventoryState.CLOSED))
        {
            autoClose = true;
            autoCloseTimeLeft = inventory.inventoryPickUpWaitTime;
            changeInventoryState(InventoryState.OPENING);
        }
    }
    #endregion

    #region Helper Methods

    private void changeInventoryState(InventoryState newInventorystate)
    {
        // fullOpen is decided only when opening, so closing leaves from the same pose: with 5
        // items per line, 6 held items pick the full open position and 5 pick the normal one.
        if (newInventorystate == InventoryState.OPENING)
            inventory.fullOpen = Manager.player.getInventorySize() > inventory.itemsPerLine;
        if (newInventorystate == InventoryState.OPENING && !watingForNewItem)
            // update the expanding inventory to avoid blank expansion
            inventory.updateInventory();
        // Every state change restarts progress at 0, including one that interrupts a move in
        // progress.
        inventorySpeed = 0;
        inventory.inventoryState = newInventorystate;
    }
    #endregion
}
