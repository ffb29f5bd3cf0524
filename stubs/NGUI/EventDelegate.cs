// Stand-in for NGUI's EventDelegate and NGUITools, written for this project: a delegate is a
// callback or a method called by name on a script; SetChildLayer moves a hierarchy to a layer.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate {
	public delegate void Callback();

	Callback function;
	MonoBehaviour script;
	string method;

	public EventDelegate(Callback call) { function = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { script = target; method = methodName; }

	// Calls the callback, or the target's method of that name without parameters (any visibility,
	// declared on its class or a base). False when there is nothing to call.
	public bool Execute() {
		if (function != null) { function(); return true; }
		if (script == null || string.IsNullOrEmpty(method)) return false;
		for (System.Type t = script.GetType(); t != null; t = t.BaseType) {
			MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (m == null) continue;
			try { m.Invoke(script, null); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			return true;
		}
		return false;
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) {
		EventDelegate d = new EventDelegate(callback);
		list.Add(d);
		return d;
	}

	// Runs each delegate in order; one added while running runs too.
	public static void Execute(List<EventDelegate> list) {
		if (list == null) return;
		for (int i = 0; i < list.Count; i++) if (list[i] != null) list[i].Execute();
	}
}

public static class NGUITools {
	// Every object under t (not t itself) goes to the layer.
	public static void SetChildLayer(Transform t, int layer) {
		for (int i = 0; i < t.childCount; i++) {
			Transform child = t.GetChild(i);
			child.gameObject.layer = layer;
			SetChildLayer(child, layer);
		}
	}
}
