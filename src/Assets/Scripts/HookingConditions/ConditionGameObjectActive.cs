using UnityEngine;

//Zustands-Objekt, das überprüft ob GameObjekte aktiv bzw. inaktiv sind.
[System.Serializable]
public class ConditionGameObjectActive : ConditionItem{

	public GameObject[] gameObjects; //Liste mit betreffenden GameObjekten.
	public bool checkForActive = true; //true: Es wird geprüft, ob das Objekt aktiv ist, false: Es wird geprüft, ob das Objekt inaktiv ist

	///<summary>
	///Interne Methode um den Zustand festzustellen.
	///</summary>
	internal override bool check(){
		//Prüfe, ob die GameObjekten aktiv sind.
		if(checkForActive){
			// An empty array makes either branch return true. activeSelf reads only the object's
			// own flag, so a child of an inactive parent still counts as active.
			for(int i = 0; i < gameObjects.Length; i++){
				//Gib false zurück, falls ein Objekt inaktiv ist.
				if(!gameObjects[i].activeSelf){
					return false;
				}
			}
			//Wenn alle Objekte aktiv sind, wird true zurückgegeben.
			return true;
		} else {
			//Prüfe, ob die GameObjekten inaktiv sind.
			for(int i = 0; i < gameObjects.Length; i++){
				//Gib false zurück, falls ein Objekt aktiv ist.
				if(gameObjects[i].activeSelf){
					return false;
				}
			}
			//Wenn alle Objekte inaktiv sind, wird true zurückgegeben.
			return true;
		}
	}
}
