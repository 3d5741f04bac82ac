using UnityEngine;

[CutsceneEventOverrideName("Stop Sound (AudioTK)")]
[AddComponentMenu("Cutscene/Events/Stop Sound (AudioTK)")]
public class Event_StopSound : MonoBehaviour {
	
	//When the event happens, the sound with this name will be stopped.
	public void StopSound(string soundName){
		// soundName goes straight to AudioController; this component keeps no state.
		AudioController.Stop(soundName);
	}
}
