using UnityEngine;

//Zustands-Objekt, das überprüft, ob der Spieler sich bewegt.
[System.Serializable]
public class ConditionPlayerMove : ConditionItem {

	///<summary>
	///Interne Methode um den Zustand festzustellen.
	///</summary>
	internal override bool check(){
		//Gibt den Bewegungs-Zustand des Spielers zurück.
		return Manager.player.isMoving;
	}
}
