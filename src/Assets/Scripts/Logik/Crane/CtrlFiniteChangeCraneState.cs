using UnityEngine;

//Controller to change the state of the given crane
public class CtrlFiniteChangeCraneState : CtrlFinite{

	public Crane crane; //The crane to change state from
	public Cranestate state; //The target state

	///<summary>
	///Life cycle counter, called by inputmanager.
	///</summary>
	public override void started(){
		if(crane != null){
			//Change state of target crane
			crane.state = state;
		}
		// Finishes at once in started, whether or not a crane is set; ticked stays empty.
		this.finish();
	}

	///<summary>
	///Life cycle counter, called by manager.
	///</summary>
	public override void ticked (){
	}
}
