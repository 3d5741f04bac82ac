using UnityEngine;

//Zustands-Objekt, das überprüft, ob ein festgelegter Wert vorhanden ist.
[System.Serializable]
public class ConditionSwitch : ConditionItem {

	/// <summary>
	/// Set from outside; check only reports this flag unchanged.
	/// </summary>
	public bool conditionMet; //Zustands-Variable, die überprüft wird.

	///<summary>
	///Interne Methode um den Zustand festzustellen.
	///</summary>
	internal override bool check(){
		//Grab the value from conditionMet, which is the set condition
		return conditionMet;
	}
}
