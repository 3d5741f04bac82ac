// Stand-in for the Unity engine (not Unity's code): input that the host sets and time that it advances.
// Key and button presses and releases come from frame-to-frame changes; unknown axes and buttons read 0/false.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public enum KeyCode { None, C, E, Escape, F2, I, K, Keypad2, Keypad4, Keypad6, Keypad8, L, M, P, Q, Return, Space }

	public static class Time {
		public static float deltaTime { get; set; } = 1f / 60f;
		public static float time { get; internal set; }
	}

	public static class Input {
		// what the host holds now, and what the last two frames saw
		static readonly HashSet<string> held = new HashSet<string> ();
		static HashSet<string> current = new HashSet<string> (), previous = new HashSet<string> ();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		static string[] joysticks = new string[0];
		static Vector3 mouse;

		internal static void reset () {
			held.Clear (); current.Clear (); previous.Clear (); axes.Clear (); joysticks = new string[0]; mouse = Vector3.zero;
		}
		internal static void nextFrame () { previous = current; current = new HashSet<string> (held); }

		/// Host side: hold or release a key, a mouse button ("mouse 0") or a named button ("joystick button 0").
		public static void SetHeld (string name, bool down) { if (down) held.Add (name); else held.Remove (name); }
		public static void SetKey (KeyCode key, bool down) { SetHeld (key.ToString (), down); }
		public static void SetMouseButton (int button, bool down) { SetHeld ("mouse " + button, down); }
		public static void SetAxis (string name, float value) { axes[name] = value; }
		public static void SetMousePosition (Vector3 position) { mouse = position; }
		public static void SetJoystickNames (params string[] names) { joysticks = names; }

		public static bool anyKey { get { return current.Count > 0; } }
		public static Vector3 mousePosition { get { return mouse; } }
		public static float GetAxis (string name) { return axes.TryGetValue (name, out float v) ? v : 0; }
		public static string[] GetJoystickNames () { return joysticks.ToArray (); }
		public static bool GetKey (KeyCode key) { return current.Contains (key.ToString ()); }
		public static bool GetKeyDown (KeyCode key) { return down (key.ToString ()); }
		public static bool GetKeyUp (KeyCode key) { return up (key.ToString ()); }
		public static bool GetButton (string name) { return current.Contains (name); }
		public static bool GetButtonUp (string name) { return up (name); }
		public static bool GetMouseButtonDown (int button) { return down ("mouse " + button); }
		public static bool GetMouseButtonUp (int button) { return up ("mouse " + button); }
		static bool down (string name) { return current.Contains (name) && !previous.Contains (name); }
		static bool up (string name) { return !current.Contains (name) && previous.Contains (name); }
	}
}
