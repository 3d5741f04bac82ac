// Stand-in for the Unity engine (not Unity's code): the player loop that the host and the tests drive.
// It keeps the live objects, calls the message methods by name, runs coroutines, physics and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal static readonly List<GameObject> gameObjects = new List<GameObject> ();
		internal static GameObject constructing;
		static readonly List<Object> destroyQueue = new List<Object> ();
		static readonly List<Behaviour> awakeQueue = new List<Behaviour> ();
		static int loading;
		public static int frameCount { get; private set; }
		public static bool quitRequested { get; internal set; }
		/// Scene builders by level name, for Application.LoadLevel*Async (none ships).
		public static readonly Dictionary<string, Action> levelBuilders = new Dictionary<string, Action> ();
		/// Prefabs by path, for Resources.Load.
		public static readonly Dictionary<string, Object> resources = new Dictionary<string, Object> ();
		/// What Debug logged, newest last.
		public static readonly List<string> log = new List<string> ();
		internal static readonly List<Action> endOfFrame = new List<Action> ();

		/// Clears every object and all engine state (time, input, GUI, levels, resources, prefs cache).
		public static void Reset () {
			foreach (var go in gameObjects.ToList ()) if (!go.destroyed) { go.destroyed = true; }
			gameObjects.Clear (); destroyQueue.Clear (); awakeQueue.Clear (); endOfFrame.Clear ();
			levelBuilders.Clear (); resources.Clear (); log.Clear ();
			loading = 0; frameCount = 0; quitRequested = false;
			Time.time = 0; Time.deltaTime = 1f / 60f;
			Input.reset (); GUI.reset (); Physics.reset (); PlayerPrefs.reload (); Screen.reset ();
			Random.seed (0);
		}

		/// While a scene is being built, Awake and OnEnable wait until the whole scene stands, as when Unity loads a scene.
		public static void BeginScene () { loading++; }
		public static void EndScene () {
			if (--loading > 0) return;
			var queue = awakeQueue.ToList (); awakeQueue.Clear ();
			foreach (var b in queue) awake (b);
		}

		public static void Frames (int n) { for (int i = 0; i < n && !quitRequested; i++) Frame (); }

		/// <summary>
		/// Each frame sends FixedUpdate and steps physics exactly once and sends OnGUI once, where
		/// Unity runs FixedUpdate zero or more times to keep a fixed timestep and calls OnGUI once
		/// per GUI event.
		/// </summary>
		public static void Frame () {
			frameCount++;
			Time.time += Time.deltaTime;
			Input.nextFrame ();
			foreach (var b in behaviours ()) if (b is MonoBehaviour m && m.enabled && !m.started) {
				m.started = true; callMessage (m, "Start", null, false);
			}
			send ("FixedUpdate");
			Physics.step ();
			send ("Update");
			stepCoroutines ();
			send ("LateUpdate");
			foreach (var c in components<Animation> ()) c.step (Time.deltaTime);
			GUI.beginFrame ();
			send ("OnGUI");
			GUI.endFrame ();
			var actions = endOfFrame.ToList (); endOfFrame.Clear ();
			foreach (var a in actions) a ();
			var queue = destroyQueue.ToList (); destroyQueue.Clear ();
			foreach (var o in queue) destroyNow (o);
		}

		// a frame message to every enabled, started script of an active object
		static void send (string message) {
			foreach (var b in behaviours ()) if (b is MonoBehaviour m && m.enabled && m.started) callMessage (m, message, null, false);
		}

		static IEnumerable<Behaviour> behaviours () {
			foreach (var go in gameObjects.ToList ())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (var c in go.components.ToList ())
						if (c is Behaviour b && !b.destroyed && b.awoken && !go.destroyed && go.activeInHierarchy) yield return b;
		}
		internal static IEnumerable<T> components<T> () where T : Component {
			foreach (var go in gameObjects.ToList ())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (var c in go.components) if (c is T t && !c.destroyed) yield return t;
		}

		// ---------------- objects ----------------

		internal static void register (GameObject go) { gameObjects.Add (go); }

		internal static Component construct (Type type, GameObject go) {
			var previous = constructing;
			constructing = go;
			try { return (Component)Activator.CreateInstance (type, true); }
			finally { constructing = previous; }
		}

		static readonly Stack<Type> adding = new Stack<Type> ();
		internal static Component addComponent (GameObject go, Type type) {
			adding.Push (type);
			foreach (RequireComponent r in type.GetCustomAttributes (typeof (RequireComponent), true))
				if (!adding.Any (t => r.type.IsAssignableFrom (t)) && !go.components.Any (c => r.type.IsInstanceOfType (c))) addComponent (go, r.type);
			adding.Pop ();
			var comp = construct (type, go);
			if (comp is MonoBehaviour) fillSerialized (comp, 0);
			go.components.Add (comp);
			if (comp is Behaviour b && go.activeInHierarchy) wake (b);
			return comp;
		}

		// wakes a behaviour now, or once the scene being built stands
		static void wake (Behaviour b) { if (loading > 0) awakeQueue.Add (b); else awake (b); }

		static void awake (Behaviour b) {
			if (b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) return;
			b.awoken = true;
			callMessage (b, "Awake", null, false);
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) callMessage (b, "OnEnable", null, false);
		}

		internal static void setActive (GameObject go, bool value) {
			if (go._activeSelf == value) return;
			var all = go.GetComponentsInChildren<Behaviour> (true);
			var before = all.Select (b => b.gameObject.activeInHierarchy).ToArray ();
			go._activeSelf = value;
			for (int i = 0; i < all.Length; i++) {
				var b = all[i];
				bool now = b.gameObject.activeInHierarchy;
				if (now == before[i] || b.destroyed) continue;
				if (now) {
					if (!b.awoken) wake (b);
					else if (b.enabled) callMessage (b, "OnEnable", null, false);
				} else {
					if (b.awoken && b.enabled) callMessage (b, "OnDisable", null, false);
					if (b is MonoBehaviour m) foreach (var c in m.coroutines.ToList ()) c.stop ();
				}
			}
		}

		internal static void queueDestroy (Object o) { if ((object)o != null && !destroyQueue.Contains (o)) destroyQueue.Add (o); }

		internal static void destroyNow (Object o) {
			if ((object)o == null || o.destroyed) return;
			if (o is GameObject go) {
				foreach (Transform child in go.transform) destroyNow (child.gameObject);
				foreach (var c in go.components.ToList ()) if (!(c is Transform)) destroyNow (c);
				go.destroyed = true;
				go.transform.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove (go.transform);
				gameObjects.Remove (go);
			} else if (o is Transform t) {
				destroyNow (t.gameObject);
			} else if (o is Component c) {
				if (c is Behaviour b && b.awoken) {
					if (b.enabled && c.gameObject.activeInHierarchy) callMessage (b, "OnDisable", null, false);
					callMessage (b, "OnDestroy", null, false);
				}
				if (c is MonoBehaviour m) foreach (var co in m.coroutines.ToList ()) co.stop ();
				c.destroyed = true;
				c.gameObject.components.Remove (c);
			} else {
				o.destroyed = true;
			}
		}

		internal static Object instantiate (Object original, Vector3? position, Quaternion? rotation) {
			if (original is Component comp) {
				var cloneGo = (GameObject)instantiate (comp.gameObject, position, rotation);
				int index = comp.gameObject.components.IndexOf (comp);
				return cloneGo.components[index];
			}
			if (!(original is GameObject source)) return original.cloneAsset ();
			var map = new Dictionary<object, object> ();
			var clone = cloneTree (source, null, map);
			clone.name = source.name + "(Clone)";
			clone.transform.position = position ?? source.transform.position;
			clone.transform.rotation = rotation ?? source.transform.rotation;
			Func<object, object> remap = x => x != null && map.TryGetValue (x, out var y) ? y : x;
			foreach (var pair in map.ToList ())
				if (pair.Key is Component from && !(from is Transform)) ((Component)pair.Value).copyFrom (from, remap);
			var behaviours = clone.GetComponentsInChildren<Behaviour> (true);
			foreach (var b in behaviours)
				if (b.gameObject.activeInHierarchy) wake (b);
			return clone;
		}

		static GameObject cloneTree (GameObject source, Transform parent, Dictionary<object, object> map) {
			var go = new GameObject (source.name) { tag = source.tag, layer = source.layer };
			go._activeSelf = source._activeSelf;
			map[source] = go; map[source.transform] = go.transform;
			if (parent != null) {
				go.transform.parent = parent;
			}
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (var c in source.components) {
				if (c is Transform || c.destroyed) continue;
				var copy = construct (c.GetType (), go);
				go.components.Add (copy);
				map[c] = copy;
			}
			foreach (var child in source.transform.children.ToList ()) cloneTree (child.gameObject, go.transform, map);
			return go;
		}

		// ---------------- serialized fields ----------------

		static IEnumerable<FieldInfo> fields (Type type, bool all) {
			for (var t = type; t != null && t != typeof (Object) && t != typeof (object); t = t.BaseType)
				foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (all || serialized (f)) yield return f;
		}
		static bool serialized (FieldInfo f) {
			if (f.IsInitOnly || f.IsNotSerialized || typeof (Delegate).IsAssignableFrom (f.FieldType)) return false;
			return f.IsPublic || f.IsDefined (typeof (SerializeField), false);
		}
		static bool serializableClass (Type t) {
			return t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof (Object).IsAssignableFrom (t)
				&& t != typeof (string) && !t.IsArray && !typeof (Delegate).IsAssignableFrom (t) && t.GetConstructor (Type.EmptyTypes) != null
				&& !(t.IsGenericType);
		}

		internal static void fillSerialized (object target, int depth) {
			if (depth > 6) return;
			foreach (var f in fields (target.GetType (), false)) {
				if (f.GetValue (target) != null) continue;
				var t = f.FieldType;
				object value = null;
				if (t == typeof (string)) value = "";
				else if (t.IsArray) value = Array.CreateInstance (t.GetElementType (), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition () == typeof (List<>)) value = Activator.CreateInstance (t);
				else if (serializableClass (t)) { value = Activator.CreateInstance (t); fillSerialized (value, depth + 1); }
				if (value != null) f.SetValue (target, value);
			}
		}

		internal static void copyFields (object source, object target, Func<object, object> remap, bool all) {
			foreach (var f in fields (source.GetType (), all)) {
				if (f.IsInitOnly) continue;
				f.SetValue (target, copyValue (f.GetValue (source), remap, all));
			}
		}
		static object copyValue (object v, Func<object, object> remap, bool all) {
			if (v == null || v is string || v.GetType ().IsValueType) return v;
			if (v is Object) return remap (v);
			if (v is Array a) {
				var copy = Array.CreateInstance (a.GetType ().GetElementType (), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue (copyValue (a.GetValue (i), remap, all), i);
				return copy;
			}
			if (v is IList list && v.GetType ().IsGenericType && v.GetType ().GetGenericTypeDefinition () == typeof (List<>)) {
				var copy = (IList)Activator.CreateInstance (v.GetType ());
				foreach (var item in list) copy.Add (copyValue (item, remap, all));
				return copy;
			}
			if (serializableClass (v.GetType ())) {
				var copy = Activator.CreateInstance (v.GetType ());
				copyFields (v, copy, remap, all);
				return copy;
			}
			return all ? v : null;
		}

		// ---------------- messages ----------------

		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]> ();
		static MethodInfo[] candidates (Type type, string name) {
			if (methods.TryGetValue ((type, name), out var found)) return found;
			var list = new List<MethodInfo> ();
			for (var t = type; t != null; t = t.BaseType)
				list.AddRange (t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where (x => x.Name == name && x.GetParameters ().Length <= 1 && !x.IsAbstract));
			return methods[(type, name)] = list.OrderBy (x => x.GetParameters ().Length).ToArray ();
		}
		internal static MethodInfo findMethod (Type type, string name) { return candidates (type, name).FirstOrDefault (); }

		/// Calls a message method by name (with its argument where it takes one); false when the object has none.
		internal static bool callMessage (Component c, string name, object arg, bool withArgument) {
			var all = candidates (c.GetType (), name);
			var m = withArgument && arg != null
				? all.FirstOrDefault (x => x.GetParameters ().Length == 1 && x.GetParameters ()[0].ParameterType.IsInstanceOfType (arg)) ?? all.FirstOrDefault ()
				: all.FirstOrDefault ();
			if (m == null) return false;
			try {
				var result = m.Invoke (c, m.GetParameters ().Length == 1 ? new[] { arg } : null);
				// Any message method that returns an IEnumerator is run as a coroutine here, Awake
				// and Update included, while Unity does this only for some messages such as Start
				// and the collision and trigger ones.
				if (result is IEnumerator e && c is MonoBehaviour mb) startCoroutine (mb, e, null);
			} catch (TargetInvocationException ex) {
				LogException (ex.InnerException);
			} catch (ArgumentException ex) {
				LogException (ex);
			}
			return true;
		}

		/// Sends a message to every MonoBehaviour of an object (trigger and collision messages).
		internal static void broadcast (GameObject go, string name, object arg) {
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (var c in go.components.ToList ())
				if (c is MonoBehaviour && !c.destroyed) callMessage (c, name, arg, true);
		}

		public static void LogException (Exception e) {
			log.Add ("Exception: " + e);
			Console.Error.WriteLine ("Exception: " + e);
		}

		/// Calls OnApplicationQuit everywhere and ends the host's frame loop.
		internal static void quit () {
			if (quitRequested) return;
			quitRequested = true;
			foreach (var b in behaviours ().ToList ()) callMessage (b, "OnApplicationQuit", null, false);
		}

		// ---------------- coroutines ----------------

		internal static Coroutine startCoroutine (MonoBehaviour owner, IEnumerator routine, string name) {
			var co = new Coroutine (owner, routine, name) { startFrame = frameCount };
			owner.coroutines.Add (co);
			advance (co);
			return co;
		}

		static bool ready (Coroutine co) {
			switch (co.waitingFor) {
				case null: return true;
				case WaitForSeconds w:
					if (w.until < 0) w.until = Time.time + w.seconds - Time.deltaTime * 0.5f;
					return Time.time >= w.until;
				case Coroutine c: return c.done;
				case AsyncOperation a: return a.isDone;
				case WWW www: return www.isDone;
				default: return true;
			}
		}

		static void advance (Coroutine co) {
			try {
				while (co.stack.Count > 0) {
					var top = co.stack.Peek ();
					if (!top.MoveNext ()) { co.stack.Pop (); continue; }
					var y = top.Current;
					if (y is IEnumerator nested && !(y is Coroutine)) { co.stack.Push (nested); continue; }
					if (y is WaitForSeconds w) w.until = Time.time + w.seconds;
					co.waitingFor = y;
					return;
				}
			} catch (Exception e) {
				LogException (e);
			}
			co.stop ();
		}

		static void stepCoroutines () {
			foreach (var go in gameObjects.ToList ()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (var c in go.components.ToList ()) {
					if (!(c is MonoBehaviour m) || m.destroyed) continue;
					foreach (var co in m.coroutines.ToList ()) {
						if (co.done || co.startFrame == frameCount || m.destroyed || !go.activeInHierarchy) continue;
						if (ready (co)) advance (co);
					}
				}
			}
		}
	}
}
