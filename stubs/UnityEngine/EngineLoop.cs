// Stand-in for the Unity engine, written for this project (not Unity's code): the frame loop
// the Unity player runs (host-facing), object registries, destruction and the filling of
// serialized fields that the scene or prefab would have wired.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class EngineLoop {
		public static float frameTime = 1f / 30f;
		public static int frameCount;
		public static List<Exception> errors = new List<Exception>();
		public static event Action onFrameStart;

		internal static bool inFrame;
		internal static int suspend;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		private static List<GameObject> pendingSync = new List<GameObject>();
		private static List<Component> pendingFill = new List<Component>();
		private static bool quitSent;

		// One frame of the Unity player.
		public static void Step() {
			inFrame = true;
			// Each frame advances time by the fixed frameTime, 1/30 s unless the host changes it,
			// so deltaTime never varies, unlike Unity, where it measures the real time the last
			// frame took.
			Time.deltaTime = frameTime;
			if (onFrameStart != null) {
				foreach (Action a in onFrameStart.GetInvocationList()) {
					try {
						a();
					} catch (Exception ex) {
						Report(ex);
					}
				}
			}
			MonoBehaviour[] snap = behaviours.ToArray();
			foreach (MonoBehaviour mb in snap) {
				if (Ready(mb) && !mb.started) {
					mb.started = true;
					mb.Call("Start");
				}
			}
			foreach (MonoBehaviour mb in snap) {
				if (Ready(mb) && mb.started) {
					mb.CallUpdate(false);
				}
			}
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (Ready(mb) && mb.started) {
					mb.CallUpdate(true);
				}
			}
			foreach (Coroutine c in Coroutine.all.ToArray()) {
				if (c.Due()) {
					c.Advance();
				}
			}
			foreach (Coroutine c in Coroutine.all.ToArray()) {
				if (c.endOfFrame && !c.done) {
					c.endOfFrame = false;
					c.Advance();
				}
			}
			foreach (KeyValuePair<Object, float> d in pendingDestroy.ToArray()) {
				if (Time.time + 0.0001f >= d.Value) {
					pendingDestroy.Remove(d);
					DestroyNow(d.Key);
				}
			}
			if (SceneManagement.SceneManager.pending != null) {
				string scene = SceneManagement.SceneManager.pending;
				SceneManagement.SceneManager.pending = null;
				SceneManagement.SceneManager.Load(scene);
			}
			if (Application.quitRequested) {
				SendQuit();
			}
			Input.EndFrame();
			Time.time += frameTime;
			frameCount++;
			inFrame = false;
		}

		public static void Run(float seconds) {
			// Runs whole frames that cover the span, less a small slack against float rounding: 1
			// second at 1/30 gives ceil(30 - 0.001) = 30 frames, not 31.
			int n = (int)Math.Ceiling(seconds / frameTime - 0.001f);
			for (int i = 0; i < n; i++) {
				Step();
			}
		}

		// Destroys everything and empties every queue and registry
		// of the engine; the host's sceneBuilders and prefabComponents are kept.
		public static void Reset() {
			foreach (GameObject g in objects.ToArray()) {
				if ((object)g.transform.parentT == null) {
					DestroyNow(g);
				}
			}
			objects.Clear();
			behaviours.Clear();
			pendingDestroy.Clear();
			pendingSync.Clear();
			pendingFill.Clear();
			Coroutine.all.Clear();
			errors.Clear();
			suspend = 0;
			inFrame = false;
			quitSent = false;
			frameCount = 0;
			Time.time = 0f;
			Time.deltaTime = frameTime;
			Random.InitState(0);
			Input.Clear();
			PlayerPrefs.Forget();
			Resources.cache.Clear();
			Application.quitRequested = false;
			Application.targetFrameRate = -1;
			QualitySettings.vSyncCount = 1;
			Cursor.visible = true;
			RenderTexture.active = null;
			SceneManagement.SceneManager.pending = null;
			SceneManagement.SceneManager.current = "";
		}

		// The live objects at the top of the hierarchy, in creation order.
		public static GameObject[] RootObjects() {
			return objects.FindAll(g => !g.destroyed && (object)g.transform.parentT == null).ToArray();
		}

		internal static void SendQuit() {
			if (quitSent) {
				return;
			}
			quitSent = true;
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (!mb.destroyed && mb.go.activeInHierarchy) {
					mb.Call("OnApplicationQuit");
				}
			}
		}

		private static bool Ready(MonoBehaviour mb) {
			return !mb.destroyed && mb.onEnabled && mb.isEnabled && mb.go.activeInHierarchy;
		}

		public static void Report(Exception ex) {
			errors.Add(ex);
			Console.Error.WriteLine(ex.ToString());
		}

		internal static void Register(Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null && !mb.registered) {
				mb.registered = true;
				behaviours.Add(mb);
			}
			if (c.GetType().Assembly != typeof(EngineLoop).Assembly) {
				pendingFill.Add(c);
			}
		}

		// Notes an object whose components need their life cycle run once the batch ends.
		internal static void Touch(GameObject g) {
			if (suspend > 0 && !g.queued) {
				g.queued = true;
				pendingSync.Add(g);
			}
		}

		internal static void SyncTree(GameObject g) {
			if (g.isAsset || g.destroyed) {
				return;
			}
			if (suspend > 0) {
				Touch(g);
				foreach (Transform t in g.transform.children) {
					SyncTree(t.go);
				}
				return;
			}
			foreach (Component c in g.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null) {
					mb.Sync();
				}
			}
			foreach (Transform t in g.transform.children.ToArray()) {
				SyncTree(t.go);
			}
		}

		// Ends a batch of creation: fills serialized fields, then runs Awake/OnEnable of all
		// that was created, after everything of the batch exists.
		internal static void EndBatch() {
			if (suspend == 1) {
				// Filling adds scripts that are filled in turn; the rounds are bounded.
				int rounds = 0;
				while (pendingFill.Count > 0 && rounds++ < 64) {
					Component[] fill = pendingFill.ToArray();
					pendingFill.Clear();
					foreach (Component c in fill) {
						Filler.Fill(c);
					}
				}
				pendingFill.Clear();
			}
			suspend--;
			if (suspend > 0) {
				return;
			}
			while (pendingSync.Count > 0) {
				GameObject[] list = pendingSync.ToArray();
				pendingSync.Clear();
				foreach (GameObject g in list) {
					g.queued = false;
				}
				foreach (GameObject g in list) {
					if (g.destroyed) {
						continue;
					}
					foreach (Component c in g.components.ToArray()) {
						MonoBehaviour mb = c as MonoBehaviour;
						if ((object)mb != null) {
							mb.Sync();
						}
					}
				}
			}
		}

		internal static void DestroyNow(Object o) {
			if (Object.IsNull(o)) {
				return;
			}
			GameObject g = o as GameObject;
			if ((object)g != null) {
				DestroyTree(g);
				if ((object)g.transform.parentT != null) {
					g.transform.parentT.children.Remove(g.transform);
					g.transform.parentT = null;
				}
				return;
			}
			Component c = o as Component;
			if ((object)c != null) {
				// Destroying a Transform is silently ignored here, unlike Unity, which logs an
				// error and leaves the object alone.
				if (c is Transform) {
					return;
				}
				DestroyComponent(c);
				c.go.components.Remove(c);
				return;
			}
			o.destroyed = true;
		}

		private static void DestroyTree(GameObject g) {
			foreach (Component c in g.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && mb.onEnabled && !mb.destroyed) {
					mb.onEnabled = false;
					mb.Call("OnDisable");
				}
			}
			foreach (Transform t in g.transform.children.ToArray()) {
				DestroyTree(t.go);
			}
			foreach (Component c in g.components.ToArray()) {
				DestroyComponent(c);
			}
			g.destroyed = true;
			objects.Remove(g);
		}

		private static void DestroyComponent(Component c) {
			if (c.destroyed) {
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null) {
				if (mb.onEnabled) {
					mb.onEnabled = false;
					mb.Call("OnDisable");
				}
				Coroutine.StopAll(mb);
				if (mb.awoken) {
					mb.Call("OnDestroy");
				}
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}
	}

	// Fills the serialized fields of a game script that the scene or prefab would have wired.
	internal static class Filler {
		internal static void Fill(Component c) {
			if (c.destroyed || (object)c.go == null || c.go.isAsset) {
				return;
			}
			try {
				Assembly stubs = typeof(Filler).Assembly;
				for (Type t = c.GetType(); t != null && t.Assembly != stubs; t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral) {
							continue;
						}
						Type ft = f.FieldType;
						// Only reference fields that are still null get a value; in Unity a
						// serialized reference nobody assigned stays null, while here one is found
						// or made.
						if (!typeof(Object).IsAssignableFrom(ft) || f.GetValue(c) != null) {
							continue;
						}
						string name;
						if (!Resources.fieldObjects.TryGetValue(t.Name + "." + f.Name, out name)) {
							name = f.Name;
						}
						Object v = Make(ft, name, c.go);
						if ((object)v != null) {
							f.SetValue(c, v);
						}
					}
				}
			} catch (Exception ex) {
				EngineLoop.Report(ex);
			}
		}

		private static Object Make(Type ft, string fieldName, GameObject owner) {
			if (ft.IsAbstract || ft.IsInterface || ft.ContainsGenericParameters) {
				return null;
			}
			if (ft == typeof(GameObject)) {
				// A child of that name that the prefab holds.
				Transform held = owner.transform.children.Find(t => t.go.name == fieldName && !t.go.destroyed);
				return (object)held != null ? held.go : Child(owner, fieldName);
			}
			if (typeof(Component).IsAssignableFrom(ft)) {
				if (ft.Assembly != typeof(Filler).Assembly) {
					// A field whose type is a game script takes the first live registered script
					// of that type anywhere in the scene, not necessarily one on the owner.
					foreach (MonoBehaviour mb in EngineLoop.behaviours) {
						if (ft.IsInstanceOfType(mb) && !mb.destroyed && !mb.go.isAsset) {
							return mb;
						}
					}
				}
				// A child of the field's name that the prefab holds with that component.
				foreach (Transform t in owner.transform.children) {
					Component held = t.go.name == fieldName ? t.go.components.Find(ft.IsInstanceOfType) : null;
					if ((object)held != null && !held.destroyed) {
						return held;
					}
				}
				GameObject g = Child(owner, fieldName);
				return ft == typeof(Transform) ? (Component)g.transform : g.AddRaw(ft);
			}
			// A field of the base type holds a prefab: an asset the host may give scripts as "Fields/<field>".
			if (ft == typeof(Object)) {
				return Resources.Load("Fields/" + fieldName, typeof(GameObject));
			}
			if (ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) {
				return null;
			}
			// Any other Object type with a parameterless constructor gets a fresh instance named
			// after the field, where Unity would leave the field null.
			Object o = (Object)Activator.CreateInstance(ft, true);
			o.name = fieldName;
			return o;
		}

		private static GameObject Child(GameObject owner, string name) {
			// A field wired to an object deeper in the prefab names its path.
			if (name.Contains("/")) {
				return owner.transform.Find(name).gameObject;
			}
			GameObject g = new GameObject(name);
			g.transform.SetParent(owner.transform, false);
			return g;
		}
	}
}
