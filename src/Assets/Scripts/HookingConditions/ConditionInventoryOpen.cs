using UnityEngine;

//Zustands-Objekt, das überprüft, ob das Inventar geöffnet ist.
[System.Serializable]
public class ConditionInventoryOpen : ConditionItem {

	///<summary>
	///Interne Methode um den Zustand festzustellen.
	///</summary>
	internal override bool check(){
		//Prüft ob das Inventar ausgewählt ist.
		if(Manager.inventory.getSelector().hasSelection()){
			// Open here means the inventory selector currently holds a selection.
			return true;
		} else {
			return false;
		}
	}
}
