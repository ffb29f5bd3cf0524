// Stand-in for the Unity engine, written for this project (not Unity's code): GameObject.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool isActive = true, isAsset, queued;
		// Components the prefab is known not to hold: GetComponent finds none and adds none.
		internal Type[] lacks;
		private Transform tr;

		public int layer;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) : this(name, false) {
		}

		internal GameObject(string name, bool asset) {
			this.name = name;
			isAsset = asset;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			if (!asset) {
				EngineLoop.objects.Add(this);
				EngineLoop.Touch(this);
			}
		}

		public Transform transform {
			get { return tr; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return isActive; }
		}

		public bool activeInHierarchy {
			get {
				for (Transform t = tr; (object)t != null; t = t.parentT) {
					if (!t.go.isActive) {
						return false;
					}
				}
				return !isAsset && !destroyed;
			}
		}

		public void SetActive(bool value) {
			if (isActive == value) {
				return;
			}
			isActive = value;
			EngineLoop.SyncTree(this);
		}

		public static GameObject Find(string name) {
			if (string.IsNullOrEmpty(name)) {
				return null;
			}
			bool fromRoot = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			List<GameObject> all = EngineLoop.objects;
			for (int i = 0; i < all.Count; i++) {
				GameObject g = all[i];
				if (g.destroyed || g.name != parts[0] || (fromRoot && (object)g.tr.parentT != null)) {
					continue;
				}
				GameObject hit = FindPath(g, parts, 1);
				if ((object)hit != null) {
					return hit;
				}
			}
			return null;
		}

		private static GameObject FindPath(GameObject g, string[] parts, int index) {
			if (index == parts.Length) {
				return g.activeInHierarchy ? g : null;
			}
			foreach (Transform c in g.tr.children) {
				if (c.go.name == parts[index]) {
					GameObject hit = FindPath(c.go, parts, index + 1);
					if ((object)hit != null) {
						return hit;
					}
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType) {
			EngineLoop.suspend++;
			Component c;
			try {
				c = AddRaw(componentType);
			} finally {
				EngineLoop.EndBatch();
			}
			return c;
		}

		// Creates and registers the component; life cycle and field filling wait for the batch end.
		internal Component AddRaw(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (!isAsset) {
				EngineLoop.Register(c);
				EngineLoop.Touch(this);
			}
			return c;
		}

		public T GetComponent<T>() {
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c) && !c.destroyed) {
					return c;
				}
			}
			// What a prefab would hold; the engine's own base classes cannot be added.
			if (lacks != null && Array.IndexOf(lacks, type) >= 0) {
				return null;
			}
			if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type) || type.ContainsGenericParameters
				|| type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) {
				return null;
			}
			// Unlike Unity, where GetComponent returns null when no component of the type is
			// present, a concrete component type is added here and returned, with its life cycle
			// run through AddComponent.
			return AddComponent(type);
		}

		public T[] GetComponents<T>() {
			List<T> list = new List<T>();
			Collect(this, false, false, list);
			return list.ToArray();
		}

		// Like GetComponent, a missing T is what the prefab would hold: it is added here.
		public T GetComponentInChildren<T>() {
			List<T> list = new List<T>();
			Collect(this, true, false, list);
			return list.Count > 0 ? list[0] : GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() {
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> list = new List<T>();
			Collect(this, true, includeInactive, list);
			return list.ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) {
			result.Clear();
			Collect(this, true, includeInactive, result);
		}

		private static void Collect<T>(GameObject g, bool deep, bool includeInactive, List<T> list) {
			if (deep && !includeInactive && !g.activeInHierarchy && !g.isAsset) {
				return;
			}
			foreach (Component c in g.components) {
				if (c is T && !c.destroyed) {
					list.Add((T)(object)c);
				}
			}
			if (deep) {
				foreach (Transform t in g.tr.children) {
					if (includeInactive || t.go.isActive) {
						Collect(t.go, true, includeInactive, list);
					}
				}
			}
		}

		public void SendMessage(string methodName) {
			Send(methodName, null, false);
		}

		public void SendMessage(string methodName, object value) {
			Send(methodName, value, true);
		}

		private void Send(string methodName, object value, bool hasValue) {
			foreach (Component c in components.ToArray()) {
				if (!(c is MonoBehaviour) || c.destroyed) {
					continue;
				}
				MethodInfo m = null;
				if (hasValue) {
					m = Messages.Find(c.GetType(), methodName, 1);
				}
				if (m == null) {
					m = Messages.Find(c.GetType(), methodName, 0) ?? Messages.Find(c.GetType(), methodName, 1);
				}
				// A script without the method is skipped quietly; Unity's SendMessage by default
				// requires a receiver and logs an error when no component on the object has the
				// method.
				if (m == null) {
					continue;
				}
				object[] args = null;
				if (m.GetParameters().Length == 1) {
					Type p = m.GetParameters()[0].ParameterType;
					args = new object[] { value ?? (p.IsValueType ? Activator.CreateInstance(p) : null) };
				}
				try {
					m.Invoke(c, args);
				} catch (TargetInvocationException ex) {
					EngineLoop.Report(ex.InnerException ?? ex);
				}
			}
		}
	}
}
