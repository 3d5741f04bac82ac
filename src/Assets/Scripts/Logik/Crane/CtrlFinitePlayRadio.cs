using UnityEngine;

//Controller to play or pause the given radio.
public class CtrlFinitePlayRadio : CtrlFinite {
	
	public Radio radio; //The radio to play or pause.
	public bool playing; //False to pause, true to play.

	///<summary>
	///Life cycle counter, called by inputmanager.
	///</summary>
	public override void started(){
		if(radio != null){
			//Play radio.
			if(playing){
				// Sets the state from the flag each time, so repeated starts never toggle the
				// radio.
				radio.setPlaying(true);
			}
			//Pause radio.
			else{
				radio.setPlaying(false);
			}
		}
		this.finish();
	}

	///<summary>
	///Life cycle counter, called by manager.
	///</summary>
	public override void ticked (){
	}
}
