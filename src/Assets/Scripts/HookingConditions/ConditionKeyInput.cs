using UnityEngine;

//Zustands-Objekt, das überprüft, ob eine Taste gedrückt ist.
[System.Serializable]
public class ConditionKeyInput : ConditionItem {

	public KeyCode keyInput; //referenzierte Taste

	///<summary>
	///Interne Methode um den Zustand festzustellen.
	///</summary>
	internal override bool check(){
		//Prüfung mit der in keyInput gesetzten Taste, ob sie gedrückt ist.
		if(Input.GetKey(keyInput)){
			// Input.GetKey is true on every frame the key is held, not only when it is pressed.
			return true;
		} else {
			return false;
		}
	}
}
