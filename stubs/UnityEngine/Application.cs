// Stand-in for the Unity engine (not Unity's code): the application, level loading, resources, PlayerPrefs,
// WWW over real HTTP, and an immediate-mode GUI that records its controls so the host can print and press them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine {

	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, LinuxPlayer = 13 }

	public static class Application {
		static string _dataPath = Path.GetFullPath ("data");
		/// The data folder: UNITY_DATA_PATH if set, else what the host set.
		public static string dataPath {
			// Unity's dataPath is read-only and set by the player; here the UNITY_DATA_PATH
			// environment variable wins, else whatever the host assigned.
			get { return Environment.GetEnvironmentVariable ("UNITY_DATA_PATH") ?? _dataPath; }
			set { _dataPath = Path.GetFullPath (value); }
		}
		/// <summary>
		/// These three are fixed here, where Unity reports the real editor state and the platform
		/// it runs on.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static int targetFrameRate { get; set; } = -1;
		public static void Quit () { Engine.quit (); }

		public static AsyncOperation LoadLevelAdditiveAsync (string name) { return load (name, true); }
		public static AsyncOperation LoadLevelAsync (string name) { return load (name, false); }
		// completes on a later frame: the level's builder, if one is registered, builds it then
		static AsyncOperation load (string name, bool additive) {
			var op = new AsyncOperation ();
			Engine.endOfFrame.Add (() => {
				op.progress = 0.5f;
				Engine.endOfFrame.Add (() => {
					if (!additive) foreach (var go in Engine.gameObjects.Where (g => g.transform.parent == null).ToList ()) Engine.destroyNow (go);
					if (Engine.levelBuilders.TryGetValue (name, out var build)) {
						Engine.BeginScene (); build (); Engine.EndScene ();
					} else Debug.LogWarning ("Level '" + name + "' has no builder: nothing loaded.");
					op.progress = 1; op.isDone = true;
				});
			});
			return op;
		}
	}

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public static class Resources {
		/// <summary>
		/// Only what the host put in Engine.resources is found, not assets from Resources folders;
		/// UnloadUnusedAssets below unloads nothing and is done at once.
		/// </summary>
		public static Object Load (string path) { return Engine.resources.TryGetValue (path, out var o) && o ? o : null; }
		public static AsyncOperation UnloadUnusedAssets () { return new AsyncOperation { isDone = true, progress = 1 }; }
	}

	public static class PlayerPrefs {
		static Dictionary<string, object> values;
		/// The file: PLAYERPREFS_DIR/playerprefs.txt, else ~/.roach/playerprefs.txt.
		static string file {
			get {
				string dir = Environment.GetEnvironmentVariable ("PLAYERPREFS_DIR")
					?? Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), ".roach");
				return Path.Combine (dir, "playerprefs.txt");
			}
		}
		internal static void reload () { values = null; }
		static Dictionary<string, object> all {
			get {
				if (values != null) return values;
				values = new Dictionary<string, object> ();
				if (File.Exists (file))
					foreach (var line in File.ReadAllLines (file)) {
						var p = line.Split ('\t');
						if (p.Length < 3) continue;
						string v = Uri.UnescapeDataString (p[2]);
						values[Uri.UnescapeDataString (p[1])] = p[0] == "i" ? int.Parse (v) : p[0] == "f" ? float.Parse (v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
					}
				return values;
			}
		}
		/// <summary>
		/// Every Set rewrites the whole text file at once, where Unity writes its prefs on Save or
		/// on quit.
		/// </summary>
		static void set (string key, object value) {
			all[key] = value;
			Directory.CreateDirectory (Path.GetDirectoryName (file));
			File.WriteAllLines (file, all.Select (p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString (p.Key)
				+ "\t" + Uri.EscapeDataString (Convert.ToString (p.Value, System.Globalization.CultureInfo.InvariantCulture))));
		}
		public static bool HasKey (string key) { return all.ContainsKey (key); }
		public static int GetInt (string key) { return all.TryGetValue (key, out var v) && v is int i ? i : 0; }
		public static float GetFloat (string key) { return all.TryGetValue (key, out var v) && v is float f ? f : 0; }
		public static string GetString (string key) { return all.TryGetValue (key, out var v) && v is string s ? s : ""; }
		public static void SetInt (string key, int value) { set (key, value); }
		public static void SetFloat (string key, float value) { set (key, value); }
		public static void SetString (string key, string value) { set (key, value); }
	}

	public class WWWForm {
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>> ();
		public void AddField (string name, string value) { fields.Add (new KeyValuePair<string, string> (name, value)); }
	}

	public class WWW : IDisposable {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (10) };
		readonly System.Threading.Tasks.Task task;
		public string text { get; private set; } = "";
		public string error { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		// posts the form for real; the answer arrives while frames go on
		public WWW (string url, WWWForm form) {
			task = System.Threading.Tasks.Task.Run (async () => {
				try {
					var response = await client.PostAsync (url, new FormUrlEncodedContent (form.fields));
					text = await response.Content.ReadAsStringAsync ();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				} catch (Exception e) {
					error = e.InnerException?.Message ?? e.Message;
				}
			});
		}
		public void Dispose () {}
	}

	public static class GUI {
		/// One control the last frame drew: its kind, caption and place.
		public sealed class Control { public string kind, text; public Rect rect; }
		static List<Control> frame = new List<Control> ();
		/// The controls of the last whole frame.
		public static List<Control> lastFrame { get; private set; } = new List<Control> ();
		static readonly List<(string caption, int nth)> pressed = new List<(string, int)> ();
		static readonly Dictionary<int, string> typed = new Dictionary<int, string> ();
		static int textFields;

		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }

		internal static void reset () { frame.Clear (); lastFrame = new List<Control> (); pressed.Clear (); typed.Clear (); }
		internal static void beginFrame () { frame = new List<Control> (); textFields = 0; }
		internal static void endFrame () { lastFrame = frame; pressed.Clear (); typed.Clear (); }

		/// Host side: the next frame's button with this caption (its nth one, from 0, where several share it) returns true once.
		public static void Press (string caption, int nth = 0) { pressed.Add ((caption, nth)); }
		/// Host side: the next frame's text field number index (from 0) returns this text.
		public static void Type (int index, string text) { typed[index] = text; }

		static void add (string kind, Rect r, string text) { frame.Add (new Control { kind = kind, rect = r, text = text ?? "" }); }
		public static void BeginGroup (Rect r) { add ("group", r, ""); }
		public static void EndGroup () {}
		public static void Box (Rect r, string text) { add ("box", r, text); }
		public static void Label (Rect r, string text) { add ("label", r, text); }
		public static void DrawTexture (Rect r, Texture t) { add ("texture", r, t != null ? t.name : ""); }
		public static bool Button (Rect r, Texture t) { return Button (r, t != null ? t.name : ""); }
		public static bool Button (Rect r, string text) {
			text = text ?? "";
			int nth = frame.Count (c => c.kind == "button" && c.text == text);
			add ("button", r, text);
			return pressed.Remove ((text, nth));
		}
		public static string TextField (Rect r, string text, int maxLength) {
			int index = textFields++;
			if (typed.TryGetValue (index, out var t)) { typed.Remove (index); text = t.Length > maxLength ? t.Substring (0, maxLength) : t; }
			add ("textfield", r, text);
			return text;
		}
	}
}
