using UnityEngine;

//A controller to add a CraneLoad object to given Node.
public class CtrlFiniteAddCraneLoad : CtrlFinite{

	public CraneNode node; //The node to add the load
	public CraneLoad load; //The load to add to the node

	///<summary>
	///Life cycle counter, called by inputmanager.
	///</summary>
	public override void started(){
		//Add the load to the node.
		if(node != null && load != null){
			node.addLoad(load);
		}
		// Finishes right in started, so ticked has nothing to do. Missing references skip the add
		// silently.
		this.finish();
	}
	
	///<summary>
	///Life cycle counter, called by manager.
	///</summary>
	public override void ticked (){
	}
}
