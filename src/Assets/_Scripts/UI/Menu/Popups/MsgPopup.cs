/*
 * Shows a message on its text mesh in the current localisation font.
 */
using UnityEngine;

public class MsgPopup : Popup {
	
	public tk2dTextMesh textMesh;
	
	public void setMsg(string msg) {
		if (textMesh != null) {
			textMesh.text = msg;
			textMesh.font = FontManager.getInstance().getFont(Manager.localisation.getFontID());
			textMesh.Commit();
		}
	}
}
