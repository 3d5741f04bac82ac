/*
 * Shows the localised text for textKey and refreshes both text and font on each language change,
 * unsubscribing when destroyed.
 */
using UnityEngine;

public class TextLine : MonoBehaviour {
	public string textKey;
	
	public Color defaultFontColor = new Color(1f, 1f, 1f, 0f);
	
	public bool forceFont = false;
	
	public bool overwriteFontColor = false;
	
	private tk2dTextMesh text;
	private tk2dFontData defaultFont;
	
	public void Start(){
		text = transform.GetComponentInChildren<tk2dTextMesh>();
		defaultFont = text.font;
		updateFont();
		
		if (overwriteFontColor) {
			text.renderer.material.color = defaultFontColor;
		}
		// An empty key leaves the mesh's own text in place.
		if (textKey != string.Empty) {
			text.text = Manager.localisation.getText(textKey);
		}
		text.Commit();
		Manager.localisation.languageChanged += languageChanged;
	}
	
	public void languageChanged() {
		if (text != null && textKey != string.Empty) {
			text.text = Manager.localisation.getText(textKey);
			text.Commit();
			updateFont();
		}
	}
	
	private void updateFont() {
		string fontKey = Manager.localisation.getFontID();
		// forceFont keeps the mesh's starting font whatever the language.
		if (fontKey.Equals("default") || forceFont) {
			text.font = defaultFont;
		}
		else {
			text.font = FontManager.getInstance().getFont(fontKey);
		}
		text.Commit();
	}
	
	public void OnDestroy() {
		// Unsubscribing stops the localisation event from calling into a destroyed line.
		Manager.localisation.languageChanged -= languageChanged;
	}
}
