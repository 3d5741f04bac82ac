/*
 * Debug keys: K saves the game to slot9 and L loads it back. F2 toggles controller input and
 * applies the change.
 */
using UnityEngine;

public class TestKeyInput : MonoBehaviour
{
	public void Update ()
	{
        if (Input.GetKeyUp(KeyCode.K)) {
            Manager.saveGameData.saveGame("slot9", false);
        }

        if (Input.GetKeyUp(KeyCode.L)) {
            Manager.saveGameData.loadGame("slot9");
        }

        // set controller enabled
        if (Input.GetKeyUp(KeyCode.F2)) {
            // toggle
            Manager.settings.controllerEnabled = !Manager.settings.controllerEnabled ? true : false;
            // switch
            Manager.settings.updateController();
        }
	}
}
