using UnityEngine;

//Controller to change the songtrack of a given radio.
public class CtrlFiniteChangeTrack : CtrlFinite {
	
	public Radio radio; //The radio to change the songtrack
	public bool negative; //switch to next or previous track

	///<summary>
	///Life cycle counter, called by inputmanager.
	///</summary>
	public override void started(){
		if(radio != null){
			//Change song track to previous.
			if(negative){
				// Wraps around: previous from track 0 goes to the last index, and next from the
				// last goes to 0. With 5 tracks, next from 4 gives 0.
				radio.setTrack((radio.getTrack()-1>=0)?(radio.getTrack()-1):(radio.trackIDs.Length -1));
			}
			//Change song track to next.
			else{
				radio.setTrack((radio.getTrack() + 1<radio.trackIDs.Length)?(radio.getTrack() + 1):0);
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
