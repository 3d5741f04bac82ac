// Stand-in for the Unity engine (not Unity's code): renderers, materials, textures, cameras, lights, animation,
// sound sources, screen and quality settings. Nothing is drawn: each keeps the state set on it and reports it back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo ("Plugins")]

namespace UnityEngine {

	/// <summary>
	/// Keeps rendering, media and device state in plain fields so game code can set it and read it
	/// back with nothing drawn. Materials hold their properties in a dictionary. Renderers copy
	/// their shared materials the first time materials or material is read. Textures keep pixel
	/// arrays. Animations advance only when step is called with the elapsed time.
	/// </summary>
	public class Shader : Object {
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader> ();
		/// <summary>
		/// An unknown name makes and caches a new shader, so this never gives null, unlike Unity,
		/// which returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find (string name) {
			if (!shaders.TryGetValue (name, out var s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object {
		readonly Dictionary<string, object> properties = new Dictionary<string, object> { { "_Color", Color.white }, { "_MainTex", null } };
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Vector2 mainTextureOffset { get; set; }
		public Material (Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material (Material source) { name = source.name; CopyPropertiesFromMaterial (source); shader = source.shader; renderQueue = source.renderQueue; }
		public Color color { get { return GetColor ("_Color"); } set { SetColor ("_Color", value); } }
		public Texture mainTexture { get { return GetTexture ("_MainTex"); } set { SetTexture ("_MainTex", value); } }
		public bool HasProperty (string name) { return properties.ContainsKey (name); }
		public Color GetColor (string name) { return properties.TryGetValue (name, out var v) && v is Color c ? c : Color.black; }
		public void SetColor (string name, Color value) { properties[name] = value; }
		public void SetFloat (string name, float value) { properties[name] = value; }
		public Texture GetTexture (string name) { return properties.TryGetValue (name, out var v) ? v as Texture : null; }
		public void SetTexture (string name, Texture value) { properties[name] = value; }
		public void CopyPropertiesFromMaterial (Material source) {
			foreach (var p in source.properties) properties[p.Key] = p.Value;
			mainTextureOffset = source.mainTextureOffset;
		}
		internal override Object cloneAsset () { return new Material (this) { name = name + "(Clone)" }; }
	}

	public class Renderer : Component {
		Material[] shared = new Material[0];
		bool instanced;
		public bool enabled { get; set; } = true;
		public Material[] sharedMaterials { get { return shared.ToArray (); } set { shared = value.ToArray (); instanced = false; } }
		// the first access gives this renderer its own copies, as Unity does
		public Material[] materials {
			get {
				if (!instanced) { shared = shared.Select (m => m == null ? null : new Material (m) { name = m.name + " (Instance)" }).ToArray (); instanced = true; }
				return shared.ToArray ();
			}
			set { shared = value.ToArray (); instanced = true; }
		}
		public Material material {
			get { if (shared.Length == 0) { shared = new[] { new Material ((Shader)null) }; instanced = true; } return materials[0]; }
			set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; instanced = true; }
		}
		/// <summary>
		/// Bounds here are centred on the position and sized by the world scale, while Unity
		/// derives them from the mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds (transform.position, transform.lossyScale); } }
		internal override void copyFrom (Component source, Func<object, object> remap) {
			var r = (Renderer)source; shared = r.shared.ToArray (); instanced = false; enabled = r.enabled;
			if (r is LineRenderer l) ((LineRenderer)this).positions = new Dictionary<int, Vector3> (l.positions);
		}
	}
	public class MeshRenderer : Renderer {}
	public class SkinnedMeshRenderer : Renderer {}
	public class LineRenderer : Renderer {
		internal Dictionary<int, Vector3> positions = new Dictionary<int, Vector3> ();
		public void SetPosition (int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition (int index) { return positions.TryGetValue (index, out var p) ? p : Vector3.zero; }
	}

	public class Texture : Object {
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}
	public enum TextureFormat { ARGB32 = 5, RGB24 = 3 }
	public class Texture2D : Texture {
		internal Color[] pixels;
		public Texture2D (int width, int height) : this (width, height, TextureFormat.ARGB32, true) {}
		/// <summary>
		/// Format and mipmap are ignored here, unlike Unity.
		/// </summary>
		public Texture2D (int width, int height, TextureFormat format, bool mipmap) { resize (width, height); }
		void resize (int w, int h) { width = w; height = h; pixels = Enumerable.Repeat (new Color (1, 1, 1, 1), w * h).ToArray (); }
		public Color GetPixel (int x, int y) { return pixels[Mathf.Clamp (y, 0, height - 1) * width + Mathf.Clamp (x, 0, width - 1)]; }
		public void SetPixel (int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		/// <summary>
		/// Empty here, while Unity uploads pixel changes to the graphics card.
		/// </summary>
		public void Apply () {}
		// copies from RenderTexture.active into this texture at (x, y)
		public void ReadPixels (Rect source, int destX, int destY) {
			var from = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel (destX + x, destY + y, from != null ? from.get ((int)source.x + x, (int)source.y + y) : Color.black);
		}
		public byte[] EncodeToPNG () {
			var builder = BigGustave.PngBuilder.Create (width, height, true);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					Color c = pixels[(height - 1 - y) * width + x];
					builder.SetPixel (new BigGustave.Pixel (b (c.r), b (c.g), b (c.b), b (c.a), false), x, y);
				}
			return builder.Save ();
		}
		static byte b (float f) { return (byte)Mathf.Clamp (f * 255f + 0.5f, 0, 255); }
		public bool LoadImage (byte[] data) {
			try {
				var png = BigGustave.Png.Open (new MemoryStream (data));
				resize (png.Width, png.Height);
				for (int y = 0; y < height; y++)
					for (int x = 0; x < width; x++) {
						var p = png.GetPixel (x, y);
						pixels[(height - 1 - y) * width + x] = new Color (p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
					}
				return true;
			} catch (Exception) { return false; }
		}
	}
	public class RenderTexture : Texture {
		public static RenderTexture active { get; set; }
		public int antiAliasing { get; set; } = 1;
		internal Color[] pixels;
		public RenderTexture (int width, int height, int depth) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public bool Create () { return true; }
		/// <summary>
		/// Each call makes a new texture and ignores depth, while Unity reuses pooled temporary
		/// textures; ReleaseTemporary below does nothing.
		/// </summary>
		public static RenderTexture GetTemporary (int width, int height, int depth) { return new RenderTexture (width, height, depth); }
		public static void ReleaseTemporary (RenderTexture texture) {}
		internal Color get (int x, int y) { return x < 0 || y < 0 || x >= width || y >= height ? Color.black : pixels[y * width + x]; }
		internal void set (int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		internal void fill (Color c) { for (int i = 0; i < pixels.Length; i++) pixels[i] = c; }
	}
	// a movie plays for its duration (none: until stopped)
	public class MovieTexture : Texture {
		bool playing;
		float started;
		public float duration { get; set; }
		public bool isPlaying { get { return playing && (duration <= 0 || Time.time - started < duration); } }
		public void Play () { playing = true; started = Time.time; }
		public void Stop () { playing = false; }
	}

	public class Camera : Behaviour {
		public float fieldOfView { get; set; } = 60;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5;
		public float nearClipPlane { get; set; } = 0.3f;
		float? _aspect;
		public float aspect { get { return _aspect ?? (float)Screen.width / Screen.height; } set { _aspect = value; } }
		public Color backgroundColor { get; set; } = new Color (0.19f, 0.3f, 0.47f, 0);
		public int cullingMask { get; set; } = ~0;
		public RenderTexture targetTexture { get; set; }
		public static Camera main {
			get { return Engine.components<Camera> ().FirstOrDefault (c => c.enabled && c.tag == "MainCamera"); }
		}
		// nothing is drawn: a render fills its target with the background colour, then the camera's image effects run on it
		public void Render () {
			if (targetTexture == null) return;
			var source = new RenderTexture (targetTexture.width, targetTexture.height, 0);
			source.fill (backgroundColor);
			targetTexture.fill (backgroundColor);
			foreach (var c in gameObject.components.OfType<MonoBehaviour> ())
				c.GetType ().GetMethod ("OnRenderImage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
					?.Invoke (c, new object[] { source, targetTexture });
		}

		float halfHeight (float depth) { return orthographic ? orthographicSize : depth * (float)Math.Tan (fieldOfView * Mathf.Deg2Rad / 2); }
		public Vector3 WorldToViewportPoint (Vector3 p) {
			Vector3 local = Quaternion.Inverse (transform.rotation) * (p - transform.position);
			float h = halfHeight (local.z), w = h * aspect;
			if (h == 0) return new Vector3 (0.5f, 0.5f, local.z);
			return new Vector3 (0.5f + local.x / w / 2, 0.5f + local.y / h / 2, local.z);
		}
		public Vector3 WorldToScreenPoint (Vector3 p) {
			Vector3 v = WorldToViewportPoint (p);
			return new Vector3 (v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 ScreenToWorldPoint (Vector3 s) {
			float h = halfHeight (s.z), w = h * aspect;
			Vector3 local = new Vector3 ((s.x / Screen.width - 0.5f) * 2 * w, (s.y / Screen.height - 0.5f) * 2 * h, s.z);
			return transform.position + transform.rotation * local;
		}
		public Ray ScreenPointToRay (Vector3 s) {
			if (orthographic) {
				Vector3 near = ScreenToWorldPoint (new Vector3 (s.x, s.y, nearClipPlane));
				return new Ray (near, transform.forward);
			}
			Vector3 far = ScreenToWorldPoint (new Vector3 (s.x, s.y, 1));
			return new Ray (transform.position, far - transform.position);
		}
	}

	public class Light : Behaviour {
		public float intensity { get; set; } = 1;
		public Color color { get; set; } = Color.white;
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		public bool loop { get; set; } = true;
		public float startSize { get; set; } = 1;
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Once played, isPlaying stays true until Stop, unlike Unity, where it turns false when
		/// the clip ends.
		/// </summary>
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object {
		public float length { get; set; }
		public float frameRate { get; set; } = 60;
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState {
		internal AnimationClip clip;
		internal bool enabled;
		public string name { get; internal set; }
		public float time { get; set; }
		public float speed { get; set; } = 1;
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour {
		List<AnimationState> states = new List<AnimationState> ();
		public AnimationClip clip { get; set; }
		public void AddClip (AnimationClip clip, string name) {
			states.RemoveAll (s => s.name == name);
			states.Add (new AnimationState { clip = clip, name = name, wrapMode = clip.wrapMode });
			if (this.clip == null) this.clip = clip;
		}
		public AnimationClip GetClip (string name) { return this[name]?.clip; }
		public AnimationState this[string name] { get { return states.FirstOrDefault (s => s.name == name); } }
		public bool isPlaying { get { return states.Any (s => s.enabled); } }
		public bool IsPlaying (string name) { var s = this[name]; return s != null && s.enabled; }
		public bool Play () { return clip != null && Play (states.FirstOrDefault (s => s.clip == clip)?.name ?? clip.name); }
		public bool Play (string name) {
			var s = this[name];
			if (s == null) return false;
			foreach (var other in states) if (other != s) { other.enabled = false; other.time = 0; }
			if (!s.enabled && s.speed < 0 && s.time == 0) s.time = s.length;
			s.enabled = true;
			return true;
		}
		/// <summary>
		/// fadeLength is ignored and the named clip starts at once, unlike Unity, which blends over
		/// that time.
		/// </summary>
		public void CrossFade (string name, float fadeLength) { Play (name); }
		public void Stop () { foreach (var s in states) { s.enabled = false; s.time = 0; } }
		internal void step (float dt) {
			if (!enabled) return;
			foreach (var s in states.Where (x => x.enabled)) {
				s.time += dt * s.speed;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip.wrapMode;
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong) continue;
				if (mode == WrapMode.ClampForever) { s.time = Mathf.Clamp (s.time, 0, s.length); continue; }
				if (s.time >= s.length || s.time < 0) { s.enabled = false; s.time = 0; }
			}
		}
		internal override void copyFrom (Component source, Func<object, object> remap) {
			var a = (Animation)source; clip = a.clip; enabled = a.enabled;
			states = a.states.Select (s => new AnimationState { clip = s.clip, name = s.name, wrapMode = s.wrapMode, speed = s.speed }).ToList ();
		}
	}

	public class LightmapData {}
	public class LightProbes : Object {}
	public static class LightmapSettings {
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
		public static LightProbes lightProbes { get; set; }
	}

	public struct Resolution {
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}
	public static class Screen {
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; }
		/// <summary>
		/// A fixed list here; Unity reports the display's modes.
		/// </summary>
		public static Resolution[] resolutions { get; } = {
			new Resolution { width = 800, height = 600, refreshRate = 60 }, new Resolution { width = 1280, height = 720, refreshRate = 60 },
			new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static void SetResolution (int w, int h, bool full) { width = w; height = h; fullScreen = full; }
		internal static void reset () { width = 1280; height = 720; fullScreen = false; showCursor = true; }
		static Screen () { reset (); }
	}
	public static class QualitySettings {
		static int level;
		/// <summary>
		/// Fixed names here; Unity takes them from the project's quality settings.
		/// </summary>
		public static string[] names { get; } = { "High", "Medium", "Low" };
		public static int antiAliasing { get; set; }
		public static int GetQualityLevel () { return level; }
		public static void SetQualityLevel (int index) { level = Mathf.Clamp (index, 0, names.Length - 1); }
	}
	public static class SystemInfo {
		/// <summary>
		/// These return fixed values here rather than the real graphics device that Unity reports.
		/// </summary>
		public static string graphicsDeviceName { get { return "Stand-in renderer"; } }
		public static string graphicsDeviceVendor { get { return "none"; } }
		public static string graphicsDeviceVersion { get { return "none"; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static int graphicsPixelFillrate { get { return 0; } }
		public static int graphicsShaderLevel { get { return 0; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString (); } }
		public static string processorType { get { return Environment.ProcessorCount + " cores"; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo ().TotalAvailableMemoryBytes >> 20); } }
	}

	public static class Gizmos {
		public static Color color { get; set; }
		/// <summary>
		/// These draw nothing here; in Unity gizmos show in the Scene view.
		/// </summary>
		public static void DrawCube (Vector3 center, Vector3 size) {}
		public static void DrawIcon (Vector3 center, string name) {}
		public static void DrawIcon (Vector3 center, string name, bool allowScaling) {}
		public static void DrawLine (Vector3 from, Vector3 to) {}
		public static void DrawSphere (Vector3 center, float radius) {}
		public static void DrawWireSphere (Vector3 center, float radius) {}
	}

	public static class Debug {
		public static void DrawLine (Vector3 start, Vector3 end, Color color) {}
		public static void DrawLine (Vector3 start, Vector3 end, Color color, float duration) {}
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) {}
		public static void LogError (object message) { write ("Error: ", message); }
		public static void LogWarning (object message) { write ("Warning: ", message); }
		static void write (string prefix, object message) {
			Engine.log.Add (prefix + message);
			Console.Error.WriteLine (prefix + message);
		}
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
