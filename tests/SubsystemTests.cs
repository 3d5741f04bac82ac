/*
 * These tests run without the boot scene. Each one gets a fresh temp folder as
 * Application.dataPath, with a localisation subfolder and a prefs path in PLAYERPREFS_DIR. Manager
 * is then set up and the logger started. Language files are written as XML built by the language
 * helper, and Dispose deletes the folder and everything under it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Logging, localisation and settings: the subsystems Manager sets up before any scene runs.
public class SubsystemTests : IDisposable {
	/// <summary>
	/// The GUID in the name keeps separate test instances from sharing a folder.
	/// </summary>
	readonly string data = Path.Combine (Path.GetTempPath (), "roach-" + Guid.NewGuid ().ToString ("N"));

	public SubsystemTests () {
		Directory.CreateDirectory (Path.Combine (data, "localisation"));
		Environment.SetEnvironmentVariable ("PLAYERPREFS_DIR", Path.Combine (data, "prefs"));
		Engine.Reset ();
		Application.dataPath = data;
		Manager.setupManager ();
		Manager.logger.init ();
	}

	public void Dispose () { Directory.Delete (data, true); }

	string[] logLines () { return File.ReadAllLines (Manager.logger.logFilePath); }

	static string language (string id, string name, params string[] keyText) {
		string lines = "";
		// keyText holds key and text pairs, and each pair becomes one textline element.
		for (int i = 0; i < keyText.Length; i += 2) lines += "<textline><key>" + keyText[i] + "</key><text>" + keyText[i + 1] + "</text></textline>";
		return "<obdalor><language><id>" + id + "</id><name>" + name + "</name><font>f</font></language><textlines>" + lines + "</textlines></obdalor>";
	}

	[Fact]
	public void LoggerWritesInitAndInfoLinesButNothingAtOrUnderTheLogLevel () {
		Manager.logger.info ("hello");
		Manager.logger.trace ("hidden");
		// With WARNING as the level, the warn call is dropped but error is written; the earlier
		// trace line is dropped as well.
		Manager.settings.logLevel = LogMsgType.WARNING;
		Manager.logger.warn ("also hidden");
		Manager.logger.error ("shown");
		var lines = logLines ();
		// Double slashes are collapsed before the prefix is compared.
		Assert.StartsWith (Path.Combine (data, "logs"), Manager.logger.logFilePath.Replace ("//", "/"));
		Assert.Contains (lines, l => l == "init: Game: Journey Of A Roach");
		Assert.Contains (lines, l => l.EndsWith ("INFO: hello"));
		Assert.Contains (lines, l => l.EndsWith ("ERROR: shown"));
		Assert.DoesNotContain (lines, l => l.Contains ("hidden"));
	}

	[Fact]
	public void LocalisationListsLanguagesReadsLinesAndMarksUnknownKeys () {
		File.WriteAllText (Path.Combine (data, "localisation", "eng.xml"), language ("eng", "English", "msg_quit", "Quit the game?"));
		File.WriteAllText (Path.Combine (data, "localisation", "deu.xml"), language ("deu", "Deutsch", "msg_quit", "Spiel beenden?"));
		// A truncated file sits among the valid ones, yet only deu and eng are listed.
		File.WriteAllText (Path.Combine (data, "localisation", "broken.xml"), "<obdalor>");
		Manager.settings.languageID = "deu";
		Manager.localisation.init ();
		Assert.Equal (new[] { "deu", "eng" }, Manager.localisation.getAvailableLanguages ().Keys.OrderBy (k => k));
		Assert.Equal ("Spiel beenden?", Manager.localisation.getText ("msg_quit"));
		// Unknown keys come back as the marker text, not as an exception.
		Assert.Equal ("#missing", Manager.localisation.getText ("no_such_key"));
		// An unknown language id falls back to eng, both in settings and in the text that comes
		// back.
		Manager.localisation.changeLanguage ("xyz");
		Assert.Equal ("eng", Manager.settings.languageID);
		Assert.Equal ("Quit the game?", Manager.localisation.getText ("msg_quit"));
	}

	[Fact]
	public void SettingsReadTheVersionFileAndTheStoredPreferences () {
		File.WriteAllLines (Path.Combine (data, "version.txt"), new[] { "gameVersion=1.2", "buildVersion=7" });
		PlayerPrefs.SetString ("obdalor_language", "deu");
		PlayerPrefs.SetInt ("obdalor_controller", 1);
		PlayerPrefs.SetInt ("obdalor_hotspots", 0);
		Engine.Reset ();
		Application.dataPath = data;
		Manager.settings.readSettingsFromFile ();
		// gameVersion 1.2 and buildVersion 7 give 1.2.007, with the build number padded to three
		// digits.
		Assert.Equal ("1.2.007", Manager.settings.version);
		Assert.Equal ("deu", Manager.settings.languageID);
		Assert.True (Manager.settings.controllerEnabled);
		Assert.False (Manager.settings.hotspotsEnabled);
		// A non-empty value is stored under the guid key, although the test never set one.
		Assert.NotEqual ("", PlayerPrefs.GetString ("obdalor_guid"));
	}
}
