/*
 * Serializable data for one interaction: the condition that gates it, the action chain it runs,
 * item use and give, sound and animation overrides.
 */
using System;

[Serializable]
public class InteractionElement
{
    public bool killUsedItem;
    public bool keepUsedItemOnCursor;

    public Condition condition;
    public CtrlFinite interactActionChain;

    public bool noInteractionAnimation;

    public string usedItem = string.Empty;
    public string giveItem = string.Empty;

    public string interactSound = "Interaction_01";

    public string overwriteInteractionAnimation = string.Empty;
}
