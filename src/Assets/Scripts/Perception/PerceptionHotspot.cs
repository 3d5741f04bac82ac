/*
 * Switches CtrlPerception's hotspot mode from the pressed state of a key. setHotspot acts only
 * when the pressed state differs from the current mode, so repeated calls with the same value do
 * nothing. Starting shifts the player camera by cameraOffset; ending clears that offset and forces
 * a new auto-selection.
 */
using UnityEngine;

[RequireComponent(typeof(CtrlPerception))]
public class PerceptionHotspot : MonoBehaviour {

    public Vector3 cameraOffset;

    private CtrlPerception _perception;
    private CtrlPlayerCamera _cameraController;

    // Get Components and register this for updates
    public void Start () {
        _perception = GetComponent<CtrlPerception>();
        _cameraController = Manager.ctrlPlayerCam;

        // Until this runs, CtrlPerception.getPerceptionHotspot returns null.
        _perception.setPerceptionHotspot(this);
    }

    public void setHotspot(bool down) {
        if (down && !_perception.getHotspotMode()) {
            startHotspot();
        } else if (_perception.getHotspotMode() && !down) {
            endHotspot();
        }
    }

    private void startHotspot() {
        _perception.setHotspotMode(true);

        _cameraController.addOffset = cameraOffset;

        Manager.logger.info("[*]Hotspot: [*]Player uses Hotspot key", this);
    }

    private void endHotspot() {
        _perception.setHotspotMode(false);

        _cameraController.addOffset = Vector3.zero;

        //selects new selectableObject
        _perception.forceAutoSelection();
    }
}
