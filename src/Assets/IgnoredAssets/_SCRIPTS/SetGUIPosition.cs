/*
 * Places this object once, at Start, at the GUI camera's position plus offset.
 */
using UnityEngine;

public class SetGUIPosition : MonoBehaviour {
    public Vector3 offset = Vector3.zero;

    void Start() {
        transform.position = Manager.guiCamera.transform.position + offset;
    }
}
