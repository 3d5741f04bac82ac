using UnityEngine;

// Erlaubt die Prüfung, ob der Spieler ein bestimmtes Objekt anhat
public class ConditionPlayerWearsItem : ConditionItem {

	public string itemId = string.Empty; // die zu prüfende Objekt-Id
	private CharacterCostume costume;

	public void Start(){
		// Cached once in Start; check relies on the player having a CharacterCostume.
		costume = Manager.player.GetComponent<CharacterCostume>();
	}

	internal override bool check(){
		return costume.wearsPart(itemId);
	}
}
