using UnityEngine;

public class CtrlFiniteWear : CtrlFinite {
    public bool seekPlayerCostume = false;
    public CharacterCostume costume;

    public string itemId = string.Empty;

    /// <summary>
    /// The player's costume replaces the assigned one when seekPlayerCostume is set or nothing is
    /// assigned.
    /// </summary>
    public void Start() {
        if (seekPlayerCostume || costume == null)
            costume = Manager.player.GetComponent<CharacterCostume>();
    }

    /// <summary>
    /// Finishes at once. A known id also plays the pickup sound inside wearPart.
    /// </summary>
    public override void started() {
        if (costume != null) {
            costume.wearPart(itemId);
        } else {
            Manager.logger.error("costume component not found!", this);
        }
        finish();

    }

    public override void ticked() { }
}
