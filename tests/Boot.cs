using System;
using System.IO;
using System.Linq;
using UnityEngine;

// Builds the host's boot scene over a fresh copy of data/ and fresh PlayerPrefs, and runs frames.
public abstract class BootTest : IDisposable {
	/// <summary>
	/// A separate folder for each test instance, so tests never share data or prefs.
	/// </summary>
	protected readonly string data = Path.Combine (Path.GetTempPath (), "roach-" + Guid.NewGuid ().ToString ("N"));

	protected BootTest () {
		string shipped = Path.Combine (AppContext.BaseDirectory, "../../../../data");
		Directory.CreateDirectory (Path.Combine (data, "localisation"));
		foreach (var f in Directory.GetFiles (Path.Combine (shipped, "localisation"))) File.Copy (f, Path.Combine (data, "localisation", Path.GetFileName (f)));
		File.Copy (Path.Combine (shipped, "version.txt"), Path.Combine (data, "version.txt"));
		// PlayerPrefs go into the test's own folder and are deleted with it.
		Environment.SetEnvironmentVariable ("PLAYERPREFS_DIR", Path.Combine (data, "prefs"));
		BootScene.Build (data);
	}

	public void Dispose () { Engine.Reset (); Directory.Delete (data, true); }

	protected string log { get { return File.ReadAllText (Manager.logger.logFilePath); } }

	/// Holds a key, a mouse button ("mouse 0") or a named button for one frame, then releases it for one, as a player's tap.
	protected static void press (string name) {
		Input.SetHeld (name, true);
		Engine.Frame ();
		Input.SetHeld (name, false);
		Engine.Frame ();
	}
	protected static void press (KeyCode key) { press (key.ToString ()); }

	/// A component set up before it wakes, as a scene's inspector values are.
	protected static T placed<T> (System.Action<T> setup) where T : Component {
		var go = new GameObject (typeof (T).Name);
		// Inactive, so that Awake runs only after setup has filled in the fields.
		go.SetActive (false);
		var c = go.AddComponent<T> ();
		setup (c);
		go.SetActive (true);
		return c;
	}

	/// Moves the mouse over a UI element (its collider, seen by the GUI camera) and lets the frames notice.
	protected static void mouseOn (Component element) {
		Input.SetMousePosition (Manager.guiCamera.camera.WorldToScreenPoint (element.collider.bounds.center));
		Engine.Frames (2);
	}
	protected static void click (Component element) { mouseOn (element); press ("mouse 0"); Engine.Frames (2); }
	protected static Transform find (Component parent, string path) { return parent.transform.FindChild (path); }

	/// Passes the licence check as the tests may: the state is set behind it, and the menu leaves its intro for the main page.
	/// For LOOP the menu then hands over to the game as continuing a game does.
	protected static void behindTheLicenceCheck (Gamestate state = Gamestate.PAUSE) {
		Engine.Frame ();
		Manager.state = Gamestate.PAUSE;
		Engine.Frames (5);
		if (state == Gamestate.LOOP) {
			Manager.menu.afterContinueGameTransition ();
			Engine.Frames (3);
		}
	}

	/// Runs frames until the condition holds, at most for the given seconds of game time.
	protected static bool framesUntil (Func<bool> condition, double seconds = 10) {
		// The frame budget is seconds over deltaTime. At 0.02 s a frame, 10 seconds is 500 frames.
		// A condition that already holds returns true without running a frame.
		for (int frames = (int)(seconds / Time.deltaTime); !condition (); frames--) {
			if (frames <= 0) return false;
			Engine.Frame ();
		}
		return true;
	}

	/// Runs frames at the player's pace until the condition holds, at most for the given real seconds (for network answers).
	protected static bool waitUntil (Func<bool> condition, double seconds = 10) {
		var end = DateTime.Now.AddSeconds (seconds);
		while (!condition ()) {
			if (DateTime.Now > end) return false;
			Engine.Frame ();
			// The sleep gives the network threads real time to answer between frames.
			System.Threading.Thread.Sleep (15);
		}
		return true;
	}
}
