using UnityEngine;

//Enables buoyance for an object.
public class FloatingObject : CtrlBase {

	private bool isInWater; //Is the object in water?
	private Collider water; //Current water collider.
	public float floatHeight = 1.0f; //The floating height of the object.
	public Vector3 centreOffset = Vector3.zero; //Local offset of the point where the buoyancy force is applied.
	public float bounceDamp = 0.05f; //The amount of bounce.

	///<summary>
	///Manager is handling this controller.
	///</summary>
	public void Start(){
		Manager.effectControllers.Add (this);
	}

	///<summary>
	///Life cycle function, called by manager.
	///</summary>
	public override void ticked (){
		//Check if we have a rigidbody and if we are in water.
		if(this.rigidbody != null && isInWater){

			Vector3 actionPoint = this.transform.position + this.transform.TransformDirection(centreOffset);
			// The water surface is taken as the height of the water collider's transform.
			// forceFactor is 1 there, 0 at floatHeight above and more than 1 below.
			float forceFactor = 1.0f - ((actionPoint.y - water.transform.position.y) / floatHeight);
			
			if (forceFactor > 0.0f) { //Don't apply any force when the object is completely out of the water.
				// Negated gravity pushes upward; subtracting velocity times bounceDamp lowers the
				// lift while rising, damping the bobbing.
				Vector3 uplift = -Physics.gravity * (forceFactor - rigidbody.velocity.y * bounceDamp);
				rigidbody.AddForceAtPosition(uplift, actionPoint);
			}
		}
	}

	///<summary>
	///Is the object in water?
	///</summary>
	public void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == LayerMask.NameToLayer("Water")){
			isInWater = true;
			water = other;
		}
	}

	///<summary>
	///Is the object out of water?
	///</summary>
	public void OnTriggerExit(Collider other){
		if(other.gameObject.layer == LayerMask.NameToLayer("Water")){
			isInWater = false;
			// Leaving any water trigger clears the state, even if another water trigger still
			// overlaps.
			water = null;
		}
	}
}
