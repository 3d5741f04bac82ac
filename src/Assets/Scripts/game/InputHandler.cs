using UnityEngine;

public class InputHandler : NonMonoBehaviour {

	public InputHandler () {}

	public override void init () {
		base.init ();
	}	
	
	public void computeInputs () {
			
	}
}
