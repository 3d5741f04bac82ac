/*
 * On start, optionally tints the first child text mesh's material with defaultFontColor, then
 * commits the mesh.
 */
using UnityEngine;

public class TextColor : MonoBehaviour {
	
	public Color defaultFontColor = new Color(1f, 1f, 1f, 0f);
	
	public bool overwriteFontColor = false;
	
	private tk2dTextMesh text;
	
	public void Start(){
		text = transform.GetComponentInChildren<tk2dTextMesh>();
		if (overwriteFontColor) {
			text.renderer.material.color = defaultFontColor;
		}
		text.Commit ();
	}
}
