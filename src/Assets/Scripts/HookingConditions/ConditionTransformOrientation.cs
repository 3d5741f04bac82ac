using UnityEngine;

//Zustands-Objekt , das überprüft, ob die Ausrichtung eines Transform in eine festgelegte Richtung weist.
[System.Serializable]
public class ConditionTransformOrientation : ConditionItem{

	public Transform targetTransform; //Referenz auf das zu referenzierende Transform.
	public TransfromNormalDirection directionToCheck; //Referenz auf die zu überprüfende Richtung.
	public bool transformIsPlayer = true; //Überprüft, ob das referenzierte Transform der Spieler ist.

	///<summary>
	///Methode zum setzen der Referenz.
	///</summary>
	public void Start(){
		//Falls der Spieler referenziert wird, auf das Transform des Spielers setzen.
		if(transformIsPlayer){
			// When transformIsPlayer is set, any targetTransform set in the inspector is replaced
			// by the player's transform.
			targetTransform = Manager.player.transform;
		}
	}

	///<summary>
	///Interne Methode um den Zustand festzustellen.
	///</summary>
	internal override bool check(){
		//Wird beim Vorgang für die Kalkulation des Winkels zwischen zwei Werten benötigt.
		float angle;
		//Wird benutzt, um zu wissen, ob die Bedingung erfüllt ist.
		bool equals = false;
		//Entscheidung, welche Richtung überprüft wird.
		switch (directionToCheck){
		// Every case compares the transform's local up axis, not its forward axis, with the chosen
		// world direction. The limit is inclusive: a tilt of exactly 45 degrees still counts.
		case TransfromNormalDirection.UP:{
				//Wert kommt von einer Unity-Methode, um den Winkel zwischen zwei Werten in Grad zu finden.
				angle = Vector3.Angle(targetTransform.up, Vector3.up);
				//Falls der Winkel kleiner als 45 Grad ist, ist es wahr.
				if(angle <= 45){
					equals = true;
				}
			}
			break;

		case TransfromNormalDirection.DOWN:{
				//Wert kommt von einer Unity-Methode, um den Winkel zwischen zwei Werten in Grad zu finden.
				angle = Vector3.Angle(targetTransform.up, Vector3.down);
				//Falls der Winkel kleiner als 45 Grad ist, ist es wahr.
				if(angle <= 45){
					equals = true;
				}
			}
			break;
		
		case TransfromNormalDirection.LEFT:{
				//Wert kommt von einer Unity-Methode, um den Winkel zwischen zwei Werten in Grad zu finden.
				angle = Vector3.Angle(targetTransform.up, Vector3.left);
				//Falls der Winkel kleiner als 45 Grad ist, ist es wahr.
				if(angle <= 45){
					equals = true;
				}
			}
			break;

		case TransfromNormalDirection.RIGHT:{
				//Wert kommt von einer Unity-Methode, um den Winkel zwischen zwei Werten in Grad zu finden.
				angle = Vector3.Angle(targetTransform.up, Vector3.right);
			//Falls der Winkel kleiner als 45 Grad ist, ist es wahr.
				if(angle <= 45){
					equals = true;
				}
			}
			break;

		case TransfromNormalDirection.BACK:{
				//Wert kommt von einer Unity-Methode, um den Winkel zwischen zwei Werten in Grad zu finden.
				angle = Vector3.Angle(targetTransform.up, Vector3.back);
				//Falls der Winkel kleiner als 45 Grad ist, ist es wahr.
				if(angle <= 45){
					equals = true;
				}
			}
			break;

		case TransfromNormalDirection.FORWARD:{
				//Wert kommt von einer Unity-Methode, um den Winkel zwischen zwei Werten in Grad zu finden.
				angle = Vector3.Angle(targetTransform.up, Vector3.forward);
				//Falls der Winkel kleiner als 45 Grad ist, ist es wahr.
				if(angle <= 45){
					equals = true;
				}
			}
			break;		
		}
		// Neighbouring directions are 90 degrees apart and the limit is 45. An up axis exactly
		// halfway between two directions satisfies both; otherwise at most one direction matches.
		// An unlisted direction value leaves the result false.
		return equals;
	}
}
