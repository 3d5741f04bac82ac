// Stand-in for the Unity engine (not Unity's code): objects, game objects, components, behaviours and transforms.
// It keeps what is set on it and runs the lifecycle through Engine; it draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public enum HideFlags { None = 0, HideAndDontSave = 13 }
	public enum Space { World, Self }

	public class Object {
		internal bool destroyed;
		private string _name = "";
		public virtual string name { get { return _name; } set { _name = value; } }
		/// <summary>
		/// Stored but unused here: a non-additive level load destroys every root object whatever
		/// its flags, while Unity keeps DontSave objects across a scene load.
		/// </summary>
		public HideFlags hideFlags { get; set; }

		static bool isNull (Object o) { return (object)o == null || o.destroyed; }
		public static bool operator == (Object a, Object b) {
			if (isNull (a) || isNull (b)) return isNull (a) && isNull (b);
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !isNull (o); }
		public override bool Equals (object o) { return (o == null || o is Object) && this == (Object)o; }
		public override int GetHashCode () { return base.GetHashCode (); }
		public override string ToString () { return name + " (" + GetType ().FullName + ")"; }

		public static void Destroy (Object o) { Engine.queueDestroy (o); }
		public static void DestroyImmediate (Object o) { Engine.destroyNow (o); }
		public static Object Instantiate (Object original) { return Engine.instantiate (original, null, null); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			return Engine.instantiate (original, position, rotation);
		}
		internal virtual Object cloneAsset () { var c = (Object)MemberwiseClone (); c.name = name + "(Clone)"; return c; }
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		internal bool _activeSelf = true;
		private readonly Transform _transform;
		public string tag { get; set; }
		public int layer { get; set; }

		public GameObject () : this ("New Game Object") {}
		public GameObject (string name) {
			this.name = name;
			tag = "Untagged";
			_transform = (Transform)Engine.construct (typeof (Transform), this);
			components.Add (_transform);
			Engine.register (this);
		}

		public Transform transform { get { return _transform; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy {
			get { return _activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (Type type) { return Engine.addComponent (this, type); }

		public T GetComponent<T> () where T : class {
			foreach (var c in components) if (c is T t && !c.destroyed) return t;
			return null;
		}
		public T GetComponentInChildren<T> () where T : class {
			return GetComponentsInChildren<T> (false).FirstOrDefault ();
		}
		public T[] GetComponentsInChildren<T> () where T : class { return GetComponentsInChildren<T> (false); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) where T : class {
			var list = new List<T> ();
			collect (this, includeInactive, list);
			return list.ToArray ();
		}
		static void collect<T> (GameObject go, bool includeInactive, List<T> list) where T : class {
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (var c in go.components) if (c is T t && !c.destroyed) list.Add (t);
			foreach (Transform child in go.transform) collect (child.gameObject, includeInactive, list);
		}

		public void SetActive (bool value) { Engine.setActive (this, value); }

		public void SendMessage (string methodName) { SendMessage (methodName, null); }
		public void SendMessage (string methodName, object value) {
			bool received = false;
			foreach (var c in components.ToArray ())
				if (c is MonoBehaviour && !c.destroyed) received |= Engine.callMessage (c, methodName, value, true);
			if (!received) Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return FindGameObjectsWithTag (tag).FirstOrDefault ();
		}
		public static GameObject[] FindGameObjectsWithTag (string tag) {
			// Any tag string is accepted and an unknown one just finds nothing, while Unity throws
			// for a tag that is not defined; inactive objects are skipped as in Unity.
			return Engine.gameObjects.Where (g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Component () { gameObject = Engine.constructing; }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Animation animation { get { return GetComponent<Animation> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Light light { get { return GetComponent<Light> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }

		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T> (); }
		public T GetComponentInChildren<T> () where T : class { return gameObject.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () where T : class { return gameObject.GetComponentsInChildren<T> (); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) where T : class {
			return gameObject.GetComponentsInChildren<T> (includeInactive);
		}
		public void SendMessage (string methodName) { gameObject.SendMessage (methodName); }
		public void SendMessage (string methodName, object value) { gameObject.SendMessage (methodName, value); }

		// engine components copy their whole state when their object is cloned
		internal virtual void copyFrom (Component source, Func<object, object> remap) {
			Engine.copyFields (source, this, remap, true);
		}
	}

	public class Behaviour : Component {
		private bool _enabled = true;
		internal bool awoken;
		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && gameObject.activeInHierarchy) Engine.callMessage (this, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine> ();

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.startCoroutine (this, routine, null); }
		public Coroutine StartCoroutine (string methodName) {
			var m = Engine.findMethod (GetType (), methodName);
			if (m == null) { Debug.LogError ("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.startCoroutine (this, (IEnumerator)m.Invoke (this, new object[m.GetParameters ().Length]), methodName);
		}
		public void StopCoroutine (string methodName) {
			foreach (var c in coroutines.Where (c => c.methodName == methodName).ToList ()) c.stop ();
		}
		internal override void copyFrom (Component source, Func<object, object> remap) {
			Engine.copyFields (source, this, remap, false);
			enabled = ((Behaviour)source).enabled;
		}
	}

	public class YieldInstruction {}
	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal object waitingFor;
		internal bool done;
		internal int startFrame;
		internal Coroutine (MonoBehaviour owner, IEnumerator routine, string methodName) {
			this.owner = owner; this.methodName = methodName; stack.Push (routine);
		}
		internal void stop () { done = true; owner.coroutines.Remove (this); }
	}
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		internal float until = -1;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component, IEnumerable {
		private Transform _parent;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent {
			get { return _parent; }
			set {
				Vector3 p = position; Quaternion r = rotation; Vector3 s = lossyScale;
				if (_parent != null) _parent.children.Remove (this);
				_parent = value;
				if (value != null) value.children.Add (this);
				position = p; rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3 (div (s.x, ps.x), div (s.y, ps.y), div (s.z, ps.z));
			}
		}
		static float div (float a, float b) { return b == 0 ? 0 : a / b; }
		public Vector3 lossyScale {
			get { return _parent == null ? localScale : Vector3.Scale (_parent.lossyScale, localScale); }
		}
		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.TransformPoint (localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint (value); }
		}
		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse (_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation (value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation (up, value) * rotation; } }

		public Vector3 TransformPoint (Vector3 p) {
			Vector3 local = localPosition + localRotation * Vector3.Scale (localScale, p);
			return _parent == null ? local : _parent.TransformPoint (local);
		}
		public Vector3 InverseTransformPoint (Vector3 p) {
			Vector3 local = _parent == null ? p : _parent.InverseTransformPoint (p);
			Vector3 v = Quaternion.Inverse (localRotation) * (local - localPosition);
			return new Vector3 (div (v.x, localScale.x), div (v.y, localScale.y), div (v.z, localScale.z));
		}
		public Vector3 TransformDirection (Vector3 d) { return rotation * d; }
		public void LookAt (Transform target) { LookAt (target.position); }
		public void LookAt (Vector3 target) {
			if (target != position) rotation = Quaternion.LookRotation (target - position, Vector3.up);
		}
		public void Translate (Vector3 translation, Space relativeTo) {
			position += relativeTo == Space.World ? translation : TransformDirection (translation);
		}
		public void RotateAroundLocal (Vector3 axis, float angle) {
			localRotation = localRotation * Quaternion.AngleAxis (angle * Mathf.Rad2Deg, axis);
		}
		public Transform FindChild (string name) {
			Transform t = this;
			foreach (var part in name.Split ('/')) {
				t = t.children.FirstOrDefault (c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public int childCount { get { return children.Count; } }
		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }
		internal override void copyFrom (Component source, Func<object, object> remap) {}
	}

	[AttributeUsage (AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu (string menuName) {} }
	[AttributeUsage (AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute {}
	[AttributeUsage (AttributeTargets.Field)] public sealed class HideInInspector : Attribute {}
	[AttributeUsage (AttributeTargets.Field)] public sealed class SerializeField : Attribute {}
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public readonly Type type;
		public RequireComponent (Type type) { this.type = type; }
	}
}
