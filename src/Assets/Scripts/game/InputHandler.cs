/*
 * init only defers to NonMonoBehaviour.init, and computeInputs has an empty body.
 */
using UnityEngine;

public class InputHandler : NonMonoBehaviour {

	public override void init () {
		base.init ();
	}	
	
	public void computeInputs () {
			
	}
}
