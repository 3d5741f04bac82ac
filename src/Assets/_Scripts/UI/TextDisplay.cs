/*
 * Sends its functionName message, with itself as the argument, to a target object on start and on
 * every physics step; the target defaults to the menu. It swaps between its original font and the
 * localisation's font whenever the font ID changes.
 */
using UnityEngine;

public class TextDisplay : UIElement {
	
	private tk2dFontData defaultFont;
	private string oldFontID;
	private string oldLanguageID;
	
	public void Start(){
		text = transform.GetComponent<tk2dTextMesh>();
		defaultFont = text.font;
		updateFont();
		
		oldFontID = Manager.localisation.getFontID();
		oldLanguageID = Manager.settings.languageID;
		if (targetObject == null) {
			targetObject = Manager.menu.gameObject;
		}
		targetObject.SendMessage(functionName, this);
	}
	
	public void FixedUpdate(){
		targetObject.SendMessage(functionName, this);
		if (oldFontID != Manager.localisation.getFontID()) {
			updateFont();
			oldFontID = Manager.localisation.getFontID();
		}
		if (oldLanguageID != Manager.settings.languageID) {

			oldLanguageID = Manager.settings.languageID;
		}
	}
	
	private void updateFont() {
		string fontKey = Manager.localisation.getFontID();
		// The key "default" restores the font the mesh started with.
		if (fontKey.Equals("default")) {
			text.font = defaultFont;
		}
		else {
			text.font = FontManager.getInstance().getFont(fontKey);
		}
		text.Commit();
	}
}
