using UnityEngine;

//Zustands-Objekt, das überprüft, ob der Spieler ein Objekt in der Hand hält.
[System.Serializable]
public class ConditionHasItemAtHand : ConditionItem {

	///<summary>
	///Interne Methode um den Zustand festzustellen.
	///</summary>
	internal override bool check(){
		//Überprüfe, ob der Spieler ein Objekt in der Hand hält und das Inventar nicht aktiv ist. Falls beide Bedingungen erfüllt sind wird true zurückgegeben.
		if((Manager.inputMediatorController.getState() != MediatorState.INVENTORY) && (Manager.player.isHasItemAtHand())){
			// While the inventory is open this reports false, even if the player holds an item.
			return true;
		} else {
			return false;
		}
	}
}
