using UnityEngine;

//Zustands-Objekt, das überprüft, ob es mit dem angelegten Interaktions-Objekt interagiert werden kann.
[System.Serializable]
public class ConditionInteractionEnabled : ConditionItem {

	public InteractionObject interactionObject; //Referenz auf das angelegte Interaktions-Objekt.
	/// <summary>
	/// With false the condition holds while the object is disabled; check is a plain equality of
	/// the two flags.
	/// </summary>
	public bool lookForStatus = true; //Auswahl auf welchen Zustand das Interaktions-Objekt geprüft werden soll: true, wenn man prüfen will ob es aktiv ist, false, wenn man prüfen will ob es nicht aktiv ist.

	///<summary>
	///Interne Methode um den Zustand festzustellen.
	///</summary>
	internal override bool check(){
		//Gleicht den isEnabled Zustand des Interaktions-Objekts mit dem vorher festgelegt isEnabled Zustand ab und gibt die Ergebnisse zurück.
		return interactionObject.isEnabled == lookForStatus;
	}
}
