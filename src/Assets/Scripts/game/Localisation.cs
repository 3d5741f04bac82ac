/*
 * Loads translated text lines from XML files in the localisation folder under
 * Application.dataPath. init scans every *.xml file there to build the table of language IDs and
 * names. It then loads the file named after settings.languageID into a key-to-text dictionary that
 * getText reads. changeLanguage stores a new ID, reloads the lines and raises languageChanged.
 */
using UnityEngine;
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;

public class Localisation : NonMonoBehaviour {

	public delegate void EventHandler ();
	/// <summary>
	/// Starts with an empty handler so the event can be raised with no subscribers.
	/// </summary>
	public event EventHandler languageChanged = () => {
	};

	private string fontID;

	private Dictionary<string, string> availableLanguages = new Dictionary<string, string>();
	private Dictionary<string, string> activeTextLines = new Dictionary<string, string>();
		
	private XmlDocument doc;
	private string localisationPath;
	private bool error;
		
	public override void init() {
		
		localisationPath = Application.dataPath + "/localisation/";
		
		// Needs Manager.settings initialised first, since readLanguageFromFile builds the file
		// name from settings.languageID.
		fetchAvailableLanguages();
		readLanguageFromFile();
	}
	
	public Dictionary<string, string> getAvailableLanguages() {
		return this.availableLanguages;
	}
	
	public string getText(string inKey) {
		try {
			return this.activeTextLines[inKey];
		} catch (Exception e) {
			// Covers both an unknown key and a null key; either returns the marker text instead of
			// throwing.
			Manager.logger.error ("Textline with key " + inKey +" not found. " + e, this);
			return "#missing";
		}
	}
	
	public string getLanguageById(string inID) {
		string lngName = string.Empty;
		if (availableLanguages.TryGetValue(inID, out lngName)) {
			return lngName;
		} else { return "unknown"; }
	}
	
	public void changeLanguage(string inLanguageID) {
		Manager.settings.languageID = inLanguageID;
		
		Manager.logger.info ("Language changed to: " + Manager.settings.languageID, this);
		readLanguageFromFile ();
		languageChanged ();
	}
	
	public string getFontID() {
		return this.fontID;
	}
	
	// ------------------------------------
	
	private void fetchAvailableLanguages() {
		
		Manager.logger.info ("Fetching all available languages.", this);

		string[] fileArray = Directory.GetFiles (localisationPath, "*.xml");

		foreach (string file in fileArray) {		
		
			// Open and read file
			error = false;
			doc = new XmlDocument ();
			// With no resolver, external DTDs and entities referenced by the file are not fetched.
			doc.XmlResolver = null;
			try {
				using (StreamReader reader = new StreamReader (file)) {
					doc.LoadXml (reader.ReadToEnd ());
				}
			} catch {
				error = true;
			}
			
			string tempID = string.Empty;
			string tempName = string.Empty;
			
			if (!error) {
				try {
					XmlNodeList obdalorNode = doc.SelectNodes ("/obdalor/language");
					foreach (XmlNode node in obdalorNode) {
						// Expects the first child to hold the ID and its next sibling the name; if
						// several language nodes exist, the last one's values are kept.
						XmlNode child = node.FirstChild;
						tempID = child.InnerText;
						child = child.NextSibling;
						tempName = child.InnerText;
					}
				} catch {
					error = true;
				}
				
				// Add to available languages
				if (!error && tempID != string.Empty && tempName != string.Empty && !this.availableLanguages.ContainsKey (tempID)) this.availableLanguages.Add (tempID, tempName);
			}
		}
		
		// Debug output for available languages
		string available = string.Empty;
		foreach (string key in availableLanguages.Keys) {
			available += key + ", ";	
		}
		// Drops the trailing separator, e.g. "a, b, " becomes "a, b".
		if (available.Length >= 2) available = available.Substring(0, available.Length-2);
		
		Manager.logger.info ("Available languages: " + available, this);
	}
	
	private void readLanguageFromFile() {
		
		Manager.logger.info ("Reading textlines...", this);

		// Read file
		error = false;
		activeTextLines.Clear ();
		doc = new XmlDocument ();
		doc.XmlResolver = null;
		try {
			using (StreamReader reader = new StreamReader (localisationPath + Manager.settings.languageID + ".xml")) {
				doc.LoadXml (reader.ReadToEnd ());
			}
		} catch (Exception e) {
			Manager.logger.error("Could not open '" + Manager.settings.languageID + ".xml'. " + e, this);
			Manager.logger.info ("Trying to fall back to english.", this);
			try {
				using (StreamReader reader = new StreamReader (localisationPath + "eng.xml")) {
					doc.LoadXml (reader.ReadToEnd ());
				}
			} catch (Exception fallback) {
				error = true;
				Manager.logger.error("Could not open 'eng.xml'. " + fallback, this);
			}
			if (!error) {
				// After a successful fallback the setting names the file actually loaded.
				Manager.settings.languageID = "eng";
			}
		}
		
		// If both files failed, activeTextLines stays empty and every getText returns "#missing".
		if (!error) {
			XmlNode fontNode = doc.SelectSingleNode ("/obdalor/language/font");
			if (fontNode != null) fontID = fontNode.InnerText;
			
			// Get textline nodes;
			XmlNodeList textlinesNode = doc.SelectNodes ("/obdalor/textlines/textline");
			
			foreach (XmlNode node in textlinesNode) {
				string key = string.Empty;
				string textline = string.Empty;
				try {
					XmlNode child = node.FirstChild;
					key = child.InnerText;
					child = child.NextSibling;
					textline = child.InnerText;
					// Entries with an empty key or text, a missing second child
					// (NullReferenceException) or a duplicate key (ArgumentException) are skipped;
					// the first entry for a key wins, reading continues, and one error is logged
					// at the end.
					if (key != string.Empty && textline != string.Empty) {
						this.activeTextLines.Add (key, textline);
					} else {
						error = true;
					}
				} catch (NullReferenceException) {
					error = true;
				} catch (ArgumentException) {
					error = true;
				}
			}
			if (error) {
				Manager.logger.error ("Could not fetch data from xml.");
			}
		}
		Manager.logger.info ("Done.", this);
	}

}
