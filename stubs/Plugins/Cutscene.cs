// Stand-in for the Cutscene Editor timeline package, a third-party Unity asset (not its code): a cutscene has a length,
// timed events (a component's method by name, with arguments) and actions (a [CutsceneAction] method fed a value over time).
using System;
using System.Collections.Generic;
using UnityEngine;

public class CutsceneEvent : MonoBehaviour {}
public class CutsceneAction : MonoBehaviour {}

[AttributeUsage (AttributeTargets.Method)]
public class CutsceneActionAttribute : Attribute { public CutsceneActionAttribute (string name) {} }
[AttributeUsage (AttributeTargets.Class | AttributeTargets.Method)]
public class CutsceneEventExcludeAttribute : Attribute {}
[AttributeUsage (AttributeTargets.Class)]
public class CutsceneEventOverrideNameAttribute : Attribute { public CutsceneEventOverrideNameAttribute (string name) {} }

public class Cutscene : MonoBehaviour {
	[Serializable]
	public class TimedEvent { public float time; public Component target; public string method = ""; public object[] arguments = new object[0]; }
	[Serializable]
	public class TimedAction { public float start, end; public Component target; public string method = ""; public Curve01 curve; }

	/// The value an action is fed over its span: linear from one value to another.
	[Serializable]
	public class Curve01 { public float from, to = 1; public float Evaluate (float t) { return from + (to - from) * t; } }

	public string cutsceneName = "";
	public float length = 1;
	public List<TimedEvent> events = new List<TimedEvent> ();
	public List<TimedAction> actions = new List<TimedAction> ();
	public bool playing { get; private set; }
	public float time { get; private set; }

	public void Play () { playing = true; time = 0; run (0, -1); }
	public void Stop () { playing = false; }

	void Update () {
		if (!playing) return;
		float before = time;
		time = Mathf.Min (time + Time.deltaTime, length);
		run (time, before);
		if (time >= length) playing = false;
	}

	void run (float now, float before) {
		foreach (var e in events)
			if (e.time > before && e.time <= now && e.target != null && playing) call (e.target, e.method, e.arguments);
		foreach (var a in actions)
			if (a.target != null && now >= a.start && before < a.end && playing) {
				float t = a.end > a.start ? Mathf.Clamp01 ((now - a.start) / (a.end - a.start)) : 1;
				call (a.target, a.method, new object[] { a.curve != null ? a.curve.Evaluate (t) : t });
			}
	}

	static void call (Component target, string method, object[] args) {
		var m = System.Linq.Enumerable.FirstOrDefault (target.GetType ().GetMethods (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic),
			x => x.Name == method && (x.GetParameters ().Length == args.Length || x.GetParameters ().Length == 0));
		if (m == null) { Debug.LogError ("Cutscene: no method " + method + " on " + target.name); return; }
		try { m.Invoke (target, m.GetParameters ().Length == 0 ? null : args); }
		catch (System.Reflection.TargetInvocationException ex) { Engine.LogException (ex.InnerException); }
	}
}
