/*
 * Keeps a static reference to the most recently awakened instance and turns a font ID into tk2d
 * font data by loading that entry's prefab from Resources.
 */
using UnityEngine;

public class FontManager : MonoBehaviour {
	public ObdaLorFont[] obdalorFonts;

	private static FontManager _myInstance = null;
	
	public void Awake() {
		_myInstance = this;
	}
	
	public static FontManager getInstance() {
		return _myInstance;
	}
	
	/// <summary>
	/// The prefab is loaded on every call; with no matching ID obdalorFonts[0] is used, so the
	/// array needs at least one entry.
	/// </summary>
	public tk2dFontData getFont(string inFontID) {
		
		// return the first matched entry
		for(int i=0; i<obdalorFonts.Length; i++) {
			if(obdalorFonts[i].fontID.Equals(inFontID)) {
				return (Resources.Load(obdalorFonts[i].fontDataFileName) as GameObject).GetComponent<tk2dFontData>();
			}
		}
		
		// default to first one if not found
		return (Resources.Load(obdalorFonts[0].fontDataFileName) as GameObject).GetComponent<tk2dFontData>();
		
	}
	
	

}
