/*
 * On its first tick, moves the interaction collection to its next interaction, or selects
 * switchToIndex when switchToNext is off, then finishes. A missing collection is skipped without
 * logging.
 */
using UnityEngine;

public class SwitchInteraction : CtrlFinite
{

    public InteractionCollection interactionCollection;
    public int switchToIndex;
    public bool switchToNext = true;

    public override void ticked()
    {
        if (interactionCollection != null)
        {
            if (switchToNext)
            {
                interactionCollection.selectNextInteraction();
            }
            else
            {
                interactionCollection.selectInteraction(switchToIndex);
            }
        }
        finish();
    }
}
