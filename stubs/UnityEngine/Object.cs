// Stand-in for the Unity engine, written for this project (not Unity's code):
// Object, Component, Behaviour, MonoBehaviour and the coroutine types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		private string objName = "";
		internal bool destroyed;

		public string name {
			get {
				Component c = this as Component;
				return ((object)c != null && (object)c.go != null) ? c.go.name : objName;
			}
			set {
				Component c = this as Component;
				if ((object)c != null && (object)c.go != null) {
					c.go.name = value;
				} else {
					objName = value;
				}
			}
		}

		internal static bool IsNull(Object o) {
			return (object)o == null || o.destroyed;
		}

		public static implicit operator bool(Object exists) {
			return !IsNull(exists);
		}

		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) {
				return an && bn;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			Object o = other as Object;
			if (other != null && (object)o == null) {
				return false;
			}
			return this == o;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public override string ToString() {
			return name + " (" + GetType().FullName + ")";
		}

		public static Object Instantiate(Object original) {
			return Cloner.Instantiate(original);
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Cloner.Instantiate(original);
		}

		public static void Destroy(Object obj) {
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t) {
			if (IsNull(obj)) {
				return;
			}
			EngineLoop.pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DestroyImmediate(Object obj) {
			EngineLoop.DestroyNow(obj);
		}

		internal Object ShallowCopy() {
			return (Object)MemberwiseClone();
		}
	}

	public class Component : Object {
		internal GameObject go;

		public GameObject gameObject {
			get { return go; }
		}

		public Transform transform {
			get { return go == null ? null : go.transform; }
		}

		public T GetComponent<T>() {
			return go.GetComponent<T>();
		}

		public Component GetComponent(Type type) {
			return go.GetComponent(type);
		}

		public T GetComponentInChildren<T>() {
			return go.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() {
			return go.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			return go.GetComponentsInChildren<T>(includeInactive);
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) {
			go.GetComponentsInChildren<T>(includeInactive, result);
		}

		public T[] GetComponents<T>() {
			return go.GetComponents<T>();
		}

		public void SendMessage(string methodName) {
			go.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value) {
			go.SendMessage(methodName, value);
		}
	}

	public class Behaviour : Component {
		internal bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) {
					return;
				}
				isEnabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if ((object)mb != null && EngineLoop.suspend == 0) {
					mb.Sync();
				} else if ((object)mb != null) {
					EngineLoop.Touch(go);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started, onEnabled, registered;
		private Action updateCall, lateCall;
		private bool callsMade;

		// Runs Awake / OnEnable / OnDisable as the object's state asks; safe to call again.
		internal void Sync() {
			if (destroyed || (object)go == null || go.isAsset) {
				return;
			}
			bool act = go.activeInHierarchy;
			if (act && !awoken) {
				awoken = true;
				Call("Awake");
				if (destroyed) {
					return;
				}
				act = go.activeInHierarchy;
			}
			if (!act) {
				Coroutine.StopAll(this);
			}
			bool want = act && isEnabled;
			if (want && !onEnabled) {
				onEnabled = true;
				Call("OnEnable");
			} else if (!want && onEnabled) {
				onEnabled = false;
				Call("OnDisable");
			}
		}

		internal void Call(string message) {
			MethodInfo m = Messages.Find(GetType(), message, 0);
			if (m == null) {
				return;
			}
			try {
				object r = m.Invoke(this, null);
				if (r is IEnumerator && message == "Start") {
					StartCoroutine((IEnumerator)r);
				}
			} catch (TargetInvocationException ex) {
				EngineLoop.Report(ex.InnerException ?? ex);
			}
		}

		internal void CallUpdate(bool late) {
			if (!callsMade) {
				callsMade = true;
				updateCall = MakeCall("Update");
				lateCall = MakeCall("LateUpdate");
			}
			Action a = late ? lateCall : updateCall;
			if (a == null) {
				return;
			}
			try {
				a();
			} catch (Exception ex) {
				EngineLoop.Report(ex);
			}
		}

		private Action MakeCall(string message) {
			MethodInfo m = Messages.Find(GetType(), message, 0);
			if (m == null || m.ReturnType != typeof(void)) {
				return null;
			}
			return (Action)Delegate.CreateDelegate(typeof(Action), this, m);
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			if (routine == null) {
				return null;
			}
			if (destroyed || (object)go == null || !go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName) {
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value) {
			MethodInfo m = Messages.Find(GetType(), methodName, 0) ?? Messages.Find(GetType(), methodName, 1);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator e;
			try {
				e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
			} catch (TargetInvocationException ex) {
				EngineLoop.Report(ex.InnerException ?? ex);
				return null;
			}
			// An inactive object gives null here without the error the IEnumerator overload logs;
			// Unity logs that error for both overloads.
			if (e == null || destroyed || !go.activeInHierarchy) {
				return null;
			}
			return Coroutine.Start(this, e, methodName);
		}

		public void StopCoroutine(Coroutine routine) {
			if (routine != null && routine.owner == this) {
				routine.Stop();
			}
		}

		public void StopCoroutine(IEnumerator routine) {
			foreach (Coroutine c in Coroutine.all.ToArray()) {
				if (c.owner == this && c.routine == routine) {
					c.Stop();
				}
			}
		}

		public void StopCoroutine(string methodName) {
			foreach (Coroutine c in Coroutine.all.ToArray()) {
				if (c.owner == this && c.method == methodName) {
					c.Stop();
				}
			}
		}

		public void StopAllCoroutines() {
			Coroutine.StopAll(this);
		}
	}

	// Finds Unity messages by name in a type and its base types, any visibility.
	internal static class Messages {
		private static Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

		internal static MethodInfo Find(Type type, string name, int parameters) {
			string key = type.AssemblyQualifiedName + ":" + name + ":" + parameters;
			MethodInfo found;
			if (cache.TryGetValue(key, out found)) {
				return found;
			}
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition) {
						found = m;
						break;
					}
				}
			}
			cache[key] = found;
			return found;
		}
	}

	public sealed class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame {
	}

	public sealed class Coroutine {
		internal static List<Coroutine> all = new List<Coroutine>();
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done, endOfFrame;
		internal int yieldFrame;
		internal float waitUntil = -1f;
		internal Coroutine waitingOn;
		private List<Coroutine> waiters;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method) {
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			c.method = method;
			all.Add(c);
			c.Advance();
			return c;
		}

		internal static void StopAll(MonoBehaviour owner) {
			foreach (Coroutine c in all.ToArray()) {
				if (c.owner == owner) {
					c.Stop();
				}
			}
		}

		// Whether the coroutine should be resumed in the current frame's coroutine pass.
		internal bool Due() {
			if (done || endOfFrame || waitingOn != null || EngineLoop.frameCount <= yieldFrame) {
				return false;
			}
			return waitUntil < 0f || Time.time + 0.0001f >= waitUntil;
		}

		internal void Advance() {
			if (done) {
				return;
			}
			if (Object.IsNull(owner)) {
				Stop();
				return;
			}
			bool more;
			try {
				more = routine.MoveNext();
			} catch (Exception ex) {
				EngineLoop.Report(ex);
				more = false;
			}
			if (!more) {
				Finish(true);
				return;
			}
			object y = routine.Current;
			yieldFrame = EngineLoop.inFrame ? EngineLoop.frameCount : EngineLoop.frameCount - 1;
			waitUntil = -1f;
			if (y is WaitForSeconds) {
				waitUntil = Time.time + ((WaitForSeconds)y).seconds;
			} else if (y is WaitForEndOfFrame) {
				endOfFrame = true;
			} else if (y is IEnumerator) {
				Wait(Start(owner, (IEnumerator)y, null));
			} else if (y is Coroutine) {
				Wait((Coroutine)y);
			}
		}

		private void Wait(Coroutine other) {
			if (other == null || other.done) {
				return;
			}
			waitingOn = other;
			if (other.waiters == null) {
				other.waiters = new List<Coroutine>();
			}
			other.waiters.Add(this);
		}

		internal void Stop() {
			Finish(false);
		}

		// A coroutine that ends resumes its waiters at once; a stopped one lets them go on next frame.
		private void Finish(bool natural) {
			if (done) {
				return;
			}
			done = true;
			all.Remove(this);
			if (waiters == null) {
				return;
			}
			foreach (Coroutine w in waiters) {
				if (w.waitingOn == this) {
					w.waitingOn = null;
					if (natural) {
						w.Advance();
					} else {
						w.yieldFrame = EngineLoop.inFrame ? EngineLoop.frameCount : EngineLoop.frameCount - 1;
					}
				}
			}
			waiters = null;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}
}
