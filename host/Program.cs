// The start: a stand-in for Unity's player. It builds the boot scene, then runs frames and reads commands, one a line,
// from standard input (see README.md). Application.Quit or the end of input ends it.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program {
	public static void Main (string[] args) {
		string data = args.Length > 0 ? args[0] : Path.Combine (AppContext.BaseDirectory, "../../../../data");
		BootScene.Build (data);
		frame ();
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine ()) != null) {
			try { run (line.Trim ()); }
			catch (Exception e) { Console.WriteLine ("? " + e.Message); }
		}
	}

	static void run (string line) {
		if (line == "" || line.StartsWith ("#")) return;
		string[] parts = line.Split (' ');
		string command = parts[0], rest = line.Substring (command.Length).Trim ();
		string last = parts[parts.Length - 1], restButLast = parts.Length > 2 ? string.Join (" ", parts.Skip (1).Take (parts.Length - 2)) : "";
		switch (command) {
			case "frames": for (int i = int.Parse (rest); i > 0 && !Engine.quitRequested; i--) frame (); break;
			case "hold": Input.SetHeld (held (rest), true); break;
			case "release": Input.SetHeld (held (rest), false); break;
			case "press": Input.SetHeld (held (rest), true); frame (); Input.SetHeld (held (rest), false); frame (); break;
			case "axis": Input.SetAxis (restButLast, float.Parse (last, CultureInfo.InvariantCulture)); break;
			case "mouse":
				Input.SetMousePosition (new Vector3 (float.Parse (parts[1], CultureInfo.InvariantCulture), float.Parse (parts[2], CultureInfo.InvariantCulture), 0));
				break;
			case "joysticks": Input.SetJoystickNames (rest == "" ? new string[0] : rest.Split (';')); break;
			case "button": GUI.Press (rest); frame (); break;
			case "button2": GUI.Press (rest, 1); frame (); break;
			case "type": GUI.Type (int.Parse (parts[1]), string.Join (" ", parts.Skip (2))); frame (); break;
			case "state": printState (); break;
			case "quit": Application.Quit (); break;
			default: Console.WriteLine ("? unknown command: " + command); break;
		}
	}

	// one frame at the player's pace (Time.deltaTime of real time), so that network answers arrive as they would
	static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew ();
	static void frame () {
		Engine.Frame ();
		int wait = (int)(Engine.frameCount * Time.deltaTime * 1000 - clock.ElapsedMilliseconds);
		if (wait > 0) System.Threading.Thread.Sleep (wait);
	}

	// a key name (Return, Escape, ...), mouse0..mouse2, or a named button such as "joystick button 0"
	static string held (string name) {
		if (name.StartsWith ("mouse") && name.Length == 6) return "mouse " + name[5];
		return Enum.TryParse (name, out KeyCode key) ? key.ToString () : name;
	}

	static void printState () {
		Console.WriteLine ("frame " + Engine.frameCount + ", state " + Manager.state + ", menu " + (Manager.menu != null ? Manager.menu.getMenuState ().ToString () : "-"));
		foreach (var c in GUI.lastFrame) Console.WriteLine ("  gui " + c.kind + " \"" + c.text + "\"");
		if (Manager.logger != null && File.Exists (Manager.logger.logFilePath))
			foreach (var l in File.ReadLines (Manager.logger.logFilePath).TakeLast (8)) Console.WriteLine ("  log " + l);
	}
}
