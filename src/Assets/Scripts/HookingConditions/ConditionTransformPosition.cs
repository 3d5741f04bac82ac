using UnityEngine;

//Zustands-Objekt, das überprüft ob ein Transform sich in einem bestimmtem Radius von einem anderen, festgelegten Transform befindet.
[System.Serializable]
public class ConditionTransformPosition : ConditionItem {

	public bool movingTransformIsPlayer; //Wird das zu folgende Transform der Spieler?
	public Transform movingTransform; //Das zu folgende Transform.
	public Transform targetTransform; //Das Transform, das verglichen werden soll.
	/// <summary>
	/// Only a distance strictly below this counts, so 0 never passes.
	/// </summary>
	public float targetDistance; //Der Abstand den Transforms.
	public Collider targetCollider; //Der Collider um ein Gebiet abzugrenzen.

	///<summary>
	///Methode zum Zuweisen der Referenzen.
	///</summary>
	public void Start(){
		//Falls der Spieler verfolgt werden soll, die Referenz des Spielers zuweisen.
		if(movingTransformIsPlayer){
			movingTransform = Manager.player.transform;
		}
	}
	
	///<summary>
	///Interne Methode um den Zustand festzustellen.
	///</summary>
	internal override bool check(){
		//Falls ein Collider referenziert ist, wird überprüft, ob der Spieler im Collider ist.
		if(targetCollider != null){
			// A set collider takes precedence over the distance. For the player the test goes
			// through isBlocked instead of the bounds.
			if(movingTransformIsPlayer){
				return Manager.player.isBlocked(targetCollider);
			}else{
				// bounds is the axis-aligned box, so a point can be inside it yet outside a
				// rotated collider.
				return targetCollider.bounds.Contains(movingTransform.position);
			}

		} else return (targetTransform.position - movingTransform.position).magnitude < targetDistance; //Falls kein Collider referenziert ist, wird der Abstand des Transforms dafür benutzt.
	}
}
