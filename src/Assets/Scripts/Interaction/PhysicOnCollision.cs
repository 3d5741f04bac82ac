/*
 * On its first trigger entry, this makes the Rigidbody non-kinematic and spawns the optional
 * effect prefab; waked prevents repeats.
 */
using UnityEngine;

public class PhysicOnCollision : MonoBehaviour {

	public GameObject effectPrefab;
	
	private bool waked = false;
	
	public void OnTriggerEnter(Collider c){
		if(!waked){
			this.GetComponent<Rigidbody>().isKinematic = false;
			if(effectPrefab != null){
				Instantiate(effectPrefab, this.transform.position, Quaternion.identity);
			}
			waked = true;
		}
	}
}
