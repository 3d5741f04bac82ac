/*
 * While an object tagged Player is inside this trigger, it swaps the player camera's offset and
 * angle for the target values and restores the cached ones on exit. Layers set in layerMask are
 * excluded, since the test passes only when the bit is clear.
 */
using UnityEngine;

public class CameraOffsetModifier : MonoBehaviour {
	public Vector3 targetOffset=Vector3.zero;
	public float targetAngle;
	public LayerMask layerMask;
	
	private Vector3 cacheOffset=Vector3.zero;
	private float cacheAngle;
	
	public void OnTriggerEnter(Collider other){
		if(((layerMask.value & (1 << other.gameObject.layer))==0) 
            && other.tag=="Player"){
			this.cacheOffset=Manager.ctrlPlayerCam.offset;
			this.cacheAngle=Manager.ctrlPlayerCam.angle;
			Manager.ctrlPlayerCam.offset=this.targetOffset;
			Manager.ctrlPlayerCam.angle=this.targetAngle;
		}
	}

	public void OnTriggerExit(Collider other){
		if(((layerMask.value & (1 << other.gameObject.layer))==0) 
            && other.tag=="Player"){
			Manager.ctrlPlayerCam.offset=this.cacheOffset;
			Manager.ctrlPlayerCam.angle=this.cacheAngle;
		}
	}
}
