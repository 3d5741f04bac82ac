using UnityEngine;

//A controller to switch a CraneNode of the target crane
public class CraneSwitchNode : CtrlFinite {
	
	public Crane crane; //The crane to switch the node
	public CraneNode currentNode; //The node to switch
	public CraneNode newNode; //The node to switch to

	public override void ticked(){
		if(crane != null && currentNode != null && newNode != null){
			//Switch the current node, if it is the node to switch
			if(crane.currentNode == currentNode){
				crane.currentNode = newNode;
			}
			//Switch the target node, if it is the node to switch
			if(crane.targetNode == currentNode){
				crane.targetNode = newNode;
			}
		} else {
			Manager.logger.error ("missing reference for switching node", this);
		}
		// finish runs even with missing references, so the controller always completes after one
		// tick.
		this.finish();
	}
}
