using UnityEngine;

public class Floater : MonoBehaviour {
	
	public float waterLevel;
	public float floatHeight;
	public Vector3 buoyancyCentreOffset;
	public float bounceDamp;
	
	private void FixedUpdate () {
		
		Vector3 actionPoint = transform.position + transform.TransformDirection(buoyancyCentreOffset);
		// forceFactor is 1 at water level and 0 at floatHeight above it; half floatHeight above
		// gives 0.5.
		float forceFactor = 1.0f - ((actionPoint.y - waterLevel) / floatHeight);
		
		if (forceFactor > 0.0f) { //Don't apply any force when the object is completely out of the water.
			Vector3 uplift = -Physics.gravity * (forceFactor - rigidbody.velocity.y * bounceDamp);
			rigidbody.AddForceAtPosition(uplift, actionPoint);
		}
	}
}
