/*
 * Shows or hides its GameObject depending on whether controller input is enabled, and updates on
 * each eInputChange.
 */
using UnityEngine;

public class InputActiveFilter : MonoBehaviour {
	public bool activeOnGamepadInput;
	
	private void Start() {
		// Unsubscribing first keeps the handler from being added twice.
		Manager.settings.eInputChange -= setActive;
		Manager.settings.eInputChange += setActive;
		setActive(Manager.settings);
	}
	
	private void setActive(Settings settings) {
		if(activeOnGamepadInput) {
			gameObject.SetActive(settings.controllerEnabled);
		}
		else {
			gameObject.SetActive(!settings.controllerEnabled);
		}
	}
}
