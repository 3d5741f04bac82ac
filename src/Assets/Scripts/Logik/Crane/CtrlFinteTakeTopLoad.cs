using UnityEngine;

//Controller to take top load of a node to active crane system.
public class CtrlFinteTakeTopLoad : CtrlFinite{
	
	public CraneNode node; //Referenced node if active node is off.
	public bool activeNode; //Referenced to node or active node of crane system.
	public Crane craneSystem; //Referenced crane system.

	///<summary>
	///Life cycle counter, called by inputmanager.
	///</summary>
	public override void started(){
		//Grab top load of active node.
		if(activeNode && craneSystem != null){
			// Uses the crane's current node. If craneSystem is missing, the else branch falls back
			// to the fixed node even when activeNode is set.
			craneSystem.currentNode.takeLoad();
		}
		//Grab top load of node.
		else if(node != null){
			node.takeLoad();
		}
		this.finish();
	}
	
	///<summary>
	///Life cycle counter, called by manager.
	///</summary>
	public override void ticked (){
	}
}
