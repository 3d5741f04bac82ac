/*
 * On its first tick, stops the assigned sound element or logs its absence, then finishes.
 */
using UnityEngine;

public class StopSoundElement : CtrlFinite {

	public SoundElement soundElement;

	public override void ticked() {
		if(soundElement != null) {
			soundElement.stop();
		} else {
			Debug.LogError("Sound element is missing.");
			Manager.logger.error("Sound element is missing.", this);
		}
		finish();
	}
}
