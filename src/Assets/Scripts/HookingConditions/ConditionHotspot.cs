using UnityEngine;

//Zustands-Objekt, das überprüft ob das Spiel im Hotspot-Modus ist.
[System.Serializable]
public class ConditionHotspot : ConditionItem {

	///<summary>
	///Interne Methode um den Zustand festzustellen.
	///</summary>
	internal override bool check(){
		//Überprüfe, ob das Spiel im Hotspot-Modus ist. Falls es im Hotspot-Modus ist, soll true zurückgegeben werden
		if(Manager.player.GetComponent<CtrlPerception>() != null){
			// Without a CtrlPerception on the player, the game is treated as not in hotspot mode.
			return Manager.player.GetComponent<CtrlPerception>().getHotspotMode();
		} else {
			return false;
		}
	}
}
