using UnityEngine;
/// <summary>
/// This finite state controller adds an item to the inventory
/// </summary>
public class GiveItem : CtrlFinite {

    /// <summary>
    /// the item to be added to the inventory
    /// </summary>
    public string item;
    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void started() {
        // The item string is split at ';' and all parts go to pickUpItem together. An empty string
        // adds nothing, and the state finishes at once either way.
        if (this.item != string.Empty) {
            string[] paramSplit = this.item.Split(';');
            Manager.inventoryController.pickUpItem(paramSplit);
        }
        this.finish();
    }
    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void ticked() {
    }
}
