using System;
using System.IO;
using System.Linq;
using UnityEngine;

// Builds the host's boot scene over a fresh copy of data/ and fresh PlayerPrefs, and runs frames.
public abstract class BootTest : IDisposable {
	protected readonly string data = Path.Combine (Path.GetTempPath (), "roach-" + Guid.NewGuid ().ToString ("N"));

	protected BootTest () {
		string shipped = Path.Combine (AppContext.BaseDirectory, "../../../../data");
		Directory.CreateDirectory (Path.Combine (data, "localisation"));
		foreach (var f in Directory.GetFiles (Path.Combine (shipped, "localisation"))) File.Copy (f, Path.Combine (data, "localisation", Path.GetFileName (f)));
		File.Copy (Path.Combine (shipped, "version.txt"), Path.Combine (data, "version.txt"));
		Environment.SetEnvironmentVariable ("PLAYERPREFS_DIR", Path.Combine (data, "prefs"));
		BootScene.Build (data);
	}

	public void Dispose () { Engine.Reset (); Directory.Delete (data, true); }

	protected string log { get { return File.ReadAllText (Manager.logger.logFilePath); } }

	/// Runs frames until the condition holds, at most for the given real seconds.
	protected bool framesUntil (Func<bool> condition, double seconds = 10) {
		var end = DateTime.Now.AddSeconds (seconds);
		while (!condition ()) {
			if (DateTime.Now > end) return false;
			Engine.Frame ();
			System.Threading.Thread.Sleep (5);
		}
		return true;
	}
}
