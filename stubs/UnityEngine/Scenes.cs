// Stand-in for the Unity engine, written for this project (not Unity's code): scene loading,
// the audio mixer and the few uGUI types the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name { get; internal set; }
	}

	public static class SceneManager {
		// The host names what each scene holds: the builder creates its objects.
		public static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		internal static string current = "";
		internal static string pending;
		private static bool loading;

		public static Scene GetActiveScene() {
			return new Scene { name = current };
		}

		public static void LoadScene(string sceneName) {
			if (EngineLoop.inFrame || loading || EngineLoop.suspend > 0) {
				pending = sceneName;
			} else {
				Load(sceneName);
			}
		}

		// Destroys the scene's objects, then builds the next one; Awake/OnEnable run
		// once all of its objects exist.
		internal static void Load(string sceneName) {
			Action build;
			if (!sceneBuilders.TryGetValue(sceneName, out build)) {
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: the host has no builder for it.");
				return;
			}
			foreach (GameObject g in EngineLoop.objects.ToArray()) {
				if (!g.destroyed && (object)g.transform.parent == null) {
					EngineLoop.DestroyNow(g);
				}
			}
			current = sceneName;
			loading = true;
			EngineLoop.suspend++;
			try {
				build();
			} catch (Exception ex) {
				EngineLoop.Report(ex);
			} finally {
				EngineLoop.EndBatch();
				loading = false;
			}
		}
	}
}

namespace UnityEngine.Audio {
	public class AudioMixer : Object {
		private Dictionary<string, float> values = new Dictionary<string, float>();

		public bool SetFloat(string name, float value) {
			values[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value) {
			return values.TryGetValue(name, out value);
		}
	}

	public class AudioMixerGroup : Object {
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public class UnityEvent {
		private List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) {
			listeners.Add(call);
		}

		public void Invoke() {
			foreach (UnityAction a in listeners.ToArray()) {
				a();
			}
		}
	}

	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent<T0> {
		private List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) {
			listeners.Add(call);
		}

		public void Invoke(T0 arg0) {
			foreach (UnityAction<T0> a in listeners.ToArray()) {
				a(arg0);
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Button : MonoBehaviour {
		public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();
	}

	public class Slider : MonoBehaviour {
		public class SliderEvent : UnityEngine.Events.UnityEvent<float> {
		}

		public SliderEvent onValueChanged = new SliderEvent();
		private float amount;

		// A changed value calls the onValueChanged listeners.
		public float value {
			get { return amount; }
			set {
				if (amount == value) {
					return;
				}
				amount = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Text : MonoBehaviour {
		public string text = "";
	}
}

// Only named by a using directive in the game; a namespace exists in an assembly through a type.
namespace UnityEngine.UI.Extensions {
	internal static class NamespaceHolder {
	}
}
