using UnityEngine;
using System.Collections.Generic;

// Erlaubt die Prüfung, ob der Spieler ein bestimmtes Objekt besitzt
public class ConditionPlayerHasItem : ConditionItem {

	public string itemId = string.Empty; // die zu prüfende Objekt-Id
	public bool hasItem = true; // ob der Spieler das Objekt besitzen, oder nicht besitzen soll
	private List<string> inventoryCache;

	internal override bool check(){

		// The list is fetched again on each check, so the result follows the current inventory.
		// Ids must match by exact string equality.
		inventoryCache = Manager.player.getInventory();
		for (int j = 0; j < inventoryCache.Count; j++){
			if (inventoryCache[j].Equals(itemId)){
				if (!hasItem) return false; // erfüllt nicht, wenn das Item nicht im Inventar sein soll
				return true; // wahr, wenn das Item im Inventar ist
			}	
		}
		if (hasItem) return false; // erfüllt nicht, wenn das Item im Inventar sein soll
		return true; // wahr, wenn das Item nicht im Inventar ist
	}
}
