/*
 * Holds a save slot's used flag, timestamp text and preview image.
 */
using UnityEngine;

public class SaveFile {

    public bool used;
    public string time;
    public Texture2D image;

    public SaveFile () {
        used = false;
    }
}
