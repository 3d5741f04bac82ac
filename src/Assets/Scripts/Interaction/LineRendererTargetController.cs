using UnityEngine;

//The linerenderer object uses itself and a target transform to create a line between these points.
public class LineRendererTargetController : CtrlBase {
	public LineRenderer lineRenderer; //The line renderer object.
	public Transform targetTransform; //The target object.

	///<summary>
	///Manager is handling the controller.
	///</summary>
	public void Start(){
		Manager.effectControllers.Add (this);
	}

	///<summary>
	///Life cycle counter, called by manager.
	///</summary>
	public override void ticked (){
		//Check that we have a line renderer und a target set. If so set the position to both of them.
		if(lineRenderer != null && targetTransform != null){
			// Index 0 follows this object and index 1 the target, so the line renderer needs at
			// least two positions.
			lineRenderer.SetPosition (0, this.transform.position);
			lineRenderer.SetPosition (1, targetTransform.position);
		}
	}
}
