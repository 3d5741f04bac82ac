/*
 * Writes "v" followed by the settings version into the first child text mesh at startup.
 */
using System;
using UnityEngine;

public class Version : MonoBehaviour
{
    private tk2dTextMesh text;

    public void Start()
    {
        this.text = base.transform.GetComponentInChildren<tk2dTextMesh>();
        this.text.text = "v" + Manager.settings.version;
        this.text.Commit();
    }
}
