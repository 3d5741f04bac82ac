/*
 * Builds popups from scene templates. Message popups reuse the single msgPopup, while pagination
 * popups are cloned from a template and filled with buttons. The resolution, language and quality
 * popups each create one button per option, wired to call a named method on the menu object with
 * the option's index or key as its parameter. getInstance returns the instance set in Awake.
 */
using UnityEngine;

public class PopupFactory : MonoBehaviour {
	
	private static PopupFactory _myInstance = null;
	
	public Button popupButton;
	public MsgPopup msgPopup;
	public PaginationPopup paginationPopup;
	
	public void Awake() {
		_myInstance = this;
	}
	
	public static PopupFactory getInstance() {
		return _myInstance;
	}
	
	public Popup newMsgPopup(string text) {
		return newMsgPopup(text, false);
	}
	
	public Popup newMsgPopup(string text, bool localized) {
		if (localized) {
			// With localized set, text is treated as a localisation key.
			msgPopup.setMsg(Manager.localisation.getText(text));
		}
		else {
			msgPopup.setMsg(text);
		}
		return msgPopup;
	}
	
	public Popup newPaginationPopup(System.Collections.Generic.List<UIElement> buttons) {
		
		PaginationPopup p = Instantiate(paginationPopup, paginationPopup.transform.position, Quaternion.identity) as PaginationPopup;
		p.addElement(buttons);
		foreach (UIElement e in buttons) {
			// Buttons are moved under the clone, so they move and activate with it.
			e.transform.parent = p.transform;
		}
		return p;
	}
	
	public Popup newResolutionPopup() {
		System.Collections.Generic.List<UIElement> resButtons = new System.Collections.Generic.List<UIElement>();
		for (int i = 0; i < Screen.resolutions.Length; i++) {
			GameObject button = Instantiate(popupButton.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
			Button b = button.GetComponent<Button>();
			b.setText(Screen.resolutions[i].width + " x " + Screen.resolutions[i].height);
			b.targetObject = Manager.menu.gameObject;
			b.functionName = "changeResolution";
			b.param = i.ToString();
			resButtons.Add(b);
		}
		return newPaginationPopup(resButtons);
	}
	
	public Popup newLanguagePopup() {
		System.Collections.Generic.List<UIElement> langButtons = new System.Collections.Generic.List<UIElement>();
		foreach (string key in Manager.localisation.getAvailableLanguages().Keys) {
			// The template is switched on just for cloning, so the clone starts active while the
			// template stays hidden.
			popupButton.gameObject.SetActive(true);
			GameObject button = Instantiate(popupButton.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
			popupButton.gameObject.SetActive(false);
			Button b = button.GetComponent<Button>();
			try {
				// forceFont makes the line keep its original font, so each language name is drawn
				// in that font. The empty catch skips buttons that lack a TextLine.
				b.gameObject.GetComponentInChildren<TextLine>().forceFont = true;
			} catch {}
			b.setText(Manager.localisation.getAvailableLanguages()[key]);
			b.targetObject = Manager.menu.gameObject;
			b.functionName = "changeLanguage";
			b.param = key;
			langButtons.Add(b);
		}
	
		return newPaginationPopup(langButtons);
	}
	
	
	public Popup newQualityPopup() {
		System.Collections.Generic.List<UIElement> qualityButtons = new System.Collections.Generic.List<UIElement>();
		string ID = string.Empty;
		for (int i = 0; i < QualitySettings.names.Length; i++) {
			popupButton.gameObject.SetActive(true);
			GameObject button = Instantiate(popupButton.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
			popupButton.gameObject.SetActive(false);
			Button b = button.GetComponent<Button>();
			// Index 0 is labelled high, index 1 medium, and every later index low.
			if(i == 0) {
				ID = "quali_high";
			}
			else if(i == 1) {
				ID = "quali_med";
			}
			else {
				ID = "quali_low";
			}
			try {
				// Setting textKey lets the label re-localise when the language changes.
				b.gameObject.GetComponentInChildren<TextLine>().textKey = ID;
			} catch {}
			b.setText(Manager.localisation.getText(ID));
			b.targetObject = Manager.menu.gameObject;
			b.functionName = "changeQuality";
			b.param = i.ToString();
			qualityButtons.Add(b);
		}
		return newPaginationPopup(qualityButtons);
	}
}
