/*
 * Removes the named item from the player when the step starts and ends the step at once.
 */
using UnityEngine;
public class RemoveItem : CtrlFinite
{

    public string item;

    public override void started()
    {
        Manager.player.removeItem(item);
        finish();
    }

    public override void ticked()
    {
    }
}
