// Stand-in for the Unity engine, written for this project (not Unity's code): Time, Debug, Input,
// PlayerPrefs, Application, Resources, Screen, QualitySettings and other static services.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine {
	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = 1f / 30f;
	}

	public static class Debug {
		public static void Log(object message) {
			Console.Error.WriteLine(message);
		}

		public static void LogError(object message) {
			Console.Error.WriteLine("Error: " + message);
		}

		/// <summary>
		/// The context argument is ignored here; Unity uses it to point the editor at the object
		/// that logged.
		/// </summary>
		public static void LogError(object message, Object context) {
			LogError(message);
		}
	}

	// Key, mouse and axis state, set by the host for one frame.
	public static class Input {
		private static HashSet<KeyCode> down = new HashSet<KeyCode>();
		private static bool[] mouseHeld = new bool[3], mouseDown = new bool[3];
		private static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; set; }

		public static void PressKey(KeyCode key) {
			down.Add(key);
		}

		public static void SetMouseButton(int button, bool value) {
			if (value && !mouseHeld[button]) {
				mouseDown[button] = true;
			}
			mouseHeld[button] = value;
		}

		public static void SetAxis(string axisName, float value) {
			axes[axisName] = value;
		}

		public static bool GetKeyDown(KeyCode key) {
			return down.Contains(key);
		}

		/// <summary>
		/// Reads the same per-frame set as GetKeyDown, so a key counts only in the frame it was
		/// pressed; in Unity, GetKey stays true on every frame while the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) {
			return down.Contains(key);
		}

		/// <summary>
		/// An axis that was not set gives 0 here; Unity throws an ArgumentException for any axis
		/// name that is not set up, not only for null.
		/// </summary>
		public static float GetAxis(string axisName) {
			if (axisName == null) {
				throw new ArgumentException("Input Axis  is not setup.");
			}
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static bool GetMouseButton(int button) {
			return button >= 0 && button < 3 && (mouseHeld[button] || mouseDown[button]);
		}

		public static bool anyKey {
			get { return down.Count > 0 || Array.IndexOf(mouseHeld, true) >= 0 || anyKeyDown; }
		}

		public static bool anyKeyDown {
			get { return down.Count > 0 || Array.IndexOf(mouseDown, true) >= 0; }
		}

		internal static void EndFrame() {
			down.Clear();
			axes.Clear();
			mouseDown = new bool[3];
		}

		internal static void Clear() {
			EndFrame();
			mouseHeld = new bool[3];
			mousePosition = Vector3.zero;
		}
	}

	// Kept in "playerprefs.txt" in Application.persistentDataPath, one key=type:value a line.
	public static class PlayerPrefs {
		private static Dictionary<string, string> values;
		private static string loadedFrom;

		private static string FilePath {
			get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); }
		}

		internal static void Forget() {
			values = null;
		}

		private static void Load() {
			string file = FilePath;
			if (values != null && loadedFrom == file) {
				return;
			}
			loadedFrom = file;
			values = new Dictionary<string, string>();
			if (!File.Exists(file)) {
				return;
			}
			foreach (string line in File.ReadAllLines(file)) {
				int eq = line.IndexOf('=');
				if (eq > 0) {
					values[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
				}
			}
		}

		private static void Set(string key, char type, string value) {
			Load();
			values[key] = type + ":" + value;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in values) {
				sb.Append(Escape(kv.Key)).Append('=').Append(Escape(kv.Value)).Append('\n');
			}
			// Every Set writes the whole file at once; Unity keeps changes in memory until
			// PlayerPrefs.Save or a normal quit.
			File.WriteAllText(loadedFrom, sb.ToString());
		}

		private static string Get(string key, char type) {
			Load();
			string v;
			if (!values.TryGetValue(key, out v) || v.Length < 2 || v[0] != type) {
				return null;
			}
			return v.Substring(2);
		}

		private static string Escape(string s) {
			return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e");
		}

		private static string Unescape(string s) {
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\\' && i + 1 < s.Length) {
					char c = s[++i];
					sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c);
				} else {
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}

		public static int GetInt(string key, int defaultValue) {
			string v = Get(key, 'i');
			int r;
			return v != null && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out r) ? r : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue) {
			string v = Get(key, 'f');
			float r;
			return v != null && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out r) ? r : defaultValue;
		}

		public static string GetString(string key) {
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue) {
			return Get(key, 's') ?? defaultValue;
		}

		public static void SetInt(string key, int value) {
			Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value) {
			Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static void SetString(string key, string value) {
			Set(key, 's', value ?? "");
		}
	}

	public static class Application {
		private static string dataPath;
		public static bool quitRequested;
		public static int targetFrameRate = -1;

		// The host's data folder: HG_DATA_DIR, else "data" under the current directory.
		public static string persistentDataPath {
			get {
				if (dataPath == null) {
					string env = Environment.GetEnvironmentVariable("HG_DATA_DIR");
					persistentDataPath = string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "data") : env;
				}
				return dataPath;
			}
			set {
				dataPath = Path.TrimEndingDirectorySeparator(Path.GetFullPath(value));
				Directory.CreateDirectory(dataPath);
				PlayerPrefs.Forget();
				Screen.Restore();
			}
		}

		public static void OpenURL(string url) {
			// Only prints the address; Unity hands it to the system to open.
			Console.WriteLine("OPEN URL: " + url);
		}

		public static void Quit() {
			if (quitRequested) {
				return;
			}
			quitRequested = true;
			Console.WriteLine("QUIT");
			if (!EngineLoop.inFrame) {
				EngineLoop.SendQuit();
			}
		}
	}

	// TextAssets are read from Resources.root; every other asset is a blank placeholder.
	public static class Resources {
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static Dictionary<string, Type[]> prefabComponents = new Dictionary<string, Type[]>();
		// "Script.field" -> the name of the object the scene or prefab wires to that field (the
		// field's own name when not listed).
		public static Dictionary<string, string> fieldObjects = new Dictionary<string, string>();
		// Prefab path -> the components its root does not hold.
		public static Dictionary<string, Type[]> prefabLacks = new Dictionary<string, Type[]>();
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) {
			return Load(path, null);
		}

		public static T Load<T>(string path) where T : Object {
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance) {
			Type type = systemTypeInstance;
			if (type == null || type == typeof(Object) || type == typeof(TextAsset)) {
				TextAsset text = ReadText(path);
				// With typeof(Object) or typeof(TextAsset), a path with no matching file gives
				// null here and is not guessed, unlike Unity, which loads any asset at that path
				// for typeof(Object).
				if (text != null || type != null) {
					return text;
				}
				type = Guess(path);
			}
			string key = type.FullName + ":" + path;
			Object found;
			if (cache.TryGetValue(key, out found) && !Object.IsNull(found)) {
				return found;
			}
			string assetName = path.Substring(path.LastIndexOf('/') + 1);
			if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) {
				GameObject g = new GameObject(assetName, true);
				prefabLacks.TryGetValue(path, out g.lacks);
				// "path" lists the scripts on the prefab's root, "path>child/path" those on a child.
				foreach (KeyValuePair<string, Type[]> entry in prefabComponents) {
					if (entry.Key == path || entry.Key.StartsWith(path + ">")) {
						GameObject holder = entry.Key == path ? g : g.transform.Find(entry.Key.Substring(path.Length + 1)).gameObject;
						foreach (Type t in entry.Value) {
							holder.AddRaw(t);
						}
					}
				}
				found = type == typeof(GameObject) ? (Object)g : g.GetComponent(type);
			} else if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) {
				return null;
			} else {
				found = (Object)Activator.CreateInstance(type, true);
				found.name = assetName;
			}
			cache[key] = found;
			return found;
		}

		// Loading by path alone: the game's folders tell what kind of asset a path holds.
		private static Type Guess(string path) {
			if (path.Contains("/Materials/") || path.EndsWith("_mat")) {
				return typeof(Material);
			}
			if (path.StartsWith("Sound/")) {
				return typeof(AudioClip);
			}
			if (path.StartsWith("Fonts/")) {
				return typeof(Font);
			}
			if (path.StartsWith("Images/") || path.StartsWith("Textures/")) {
				return typeof(Texture2D);
			}
			if (path.StartsWith("AnimatorController/")) {
				return typeof(RuntimeAnimatorController);
			}
			return typeof(GameObject);
		}

		private static TextAsset ReadText(string path) {
			string file = Path.Combine(root, path.Replace('/', Path.DirectorySeparatorChar));
			string dir = Path.GetDirectoryName(file);
			if (!File.Exists(file + ".txt") && Directory.Exists(dir)) {
				foreach (string f in Directory.GetFiles(dir, Path.GetFileName(file) + ".*")) {
					file = f;
					break;
				}
			} else {
				file = file + ".txt";
			}
			if (!File.Exists(file)) {
				return null;
			}
			TextAsset t = new TextAsset();
			t.content = File.ReadAllText(file);
			t.name = Path.GetFileNameWithoutExtension(file);
			return t;
		}
	}

	public struct Resolution {
		public int width, height;
	}

	public static class Screen {
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen = true;

		public static Resolution[] resolutions {
			get {
				// A fixed list of four sizes; Unity reports the modes the monitor supports.
				int[] sizes = { 1280, 720, 1366, 768, 1600, 900, 1920, 1080 };
				Resolution[] r = new Resolution[sizes.Length / 2];
				for (int i = 0; i < r.Length; i++) {
					r[i] = new Resolution { width = sizes[i * 2], height = sizes[i * 2 + 1] };
				}
				return r;
			}
		}

		/// <summary>
		/// The new size applies at once; in Unity the switch happens when the current frame ends.
		/// </summary>
		public static void SetResolution(int w, int h, bool full) {
			width = w;
			height = h;
			fullScreen = full;
			Keep();
		}

		// The player keeps the screen size, full-screen state and quality level between runs: here
		// in the data folder, written at each change and read when the folder is set.
		private static string FilePath {
			get { return Path.Combine(Application.persistentDataPath, "screen.txt"); }
		}

		internal static void Keep() {
			File.WriteAllText(FilePath, width + " " + height + " " + fullScreen + " " + QualitySettings.GetQualityLevel());
		}

		internal static void Restore() {
			string[] kept = (File.Exists(FilePath) ? File.ReadAllText(FilePath) : "1920 1080 True 2").Split(' ');
			width = int.Parse(kept[0]);
			height = int.Parse(kept[1]);
			fullScreen = bool.Parse(kept[2]);
			QualitySettings.level = int.Parse(kept[3]);
		}
	}

	public static class QualitySettings {
		internal static int level = 2;
		public static int vSyncCount = 1;

		public static string[] names {
			get { return new string[] { "Low", "Medium", "High", "Ultra" }; }
		}

		public static int GetQualityLevel() {
			return level;
		}

		public static void SetQualityLevel(int index) {
			level = Mathf.Clamp(index, 0, names.Length - 1);
			Screen.Keep();
		}
	}

	public static class Cursor {
		public static bool visible = true;
	}

	public static class GUILayout {
		/// <summary>
		/// Draws nothing here; in Unity this lays out a label during OnGUI.
		/// </summary>
		public static void Label(string text) {
		}
	}

	public static class LayerMask {
		private static Dictionary<string, int> layers = new Dictionary<string, int>();

		// Unity's built-in layers keep their numbers; other names get the next free user layer.
		public static int NameToLayer(string layerName) {
			string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
			int i = Array.IndexOf(builtIn, layerName);
			if (i >= 0 && layerName.Length > 0) {
				return i;
			}
			int n;
			if (!layers.TryGetValue(layerName, out n)) {
				n = 8 + layers.Count;
				layers[layerName] = n;
			}
			return n;
		}
	}

	// Casts test the enabled box colliders of active objects, each taken as an axis-aligned box in
	// the world (the orientation is not read). An NGUI widget's collider covers the widget, as NGUI
	// keeps it sized.
	public static class Physics {
		public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance) {
			float[] c = Xyz(center), e = Xyz(halfExtents), d = Xyz(direction * maxDistance);
			return Hits((min, max) => {
				for (int i = 0; i < 3; i++) {
					if (Mathf.Min(c[i], c[i] + d[i]) - e[i] > max[i] || Mathf.Max(c[i], c[i] + d[i]) + e[i] < min[i]) {
						return false;
					}
				}
				return true;
			});
		}

		// The segment from the ray's origin over maxDistance (the direction is a unit vector), clipped
		// to each box in turn.
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) {
			float[] o = Xyz(ray.origin), d = Xyz(ray.direction * maxDistance);
			return Hits((min, max) => {
				float t0 = 0f, t1 = 1f;
				for (int i = 0; i < 3; i++) {
					if (Math.Abs(d[i]) < 1e-6f) {
						if (o[i] < min[i] || o[i] > max[i]) {
							return false;
						}
						continue;
					}
					float a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
					t0 = Mathf.Max(t0, Mathf.Min(a, b));
					t1 = Mathf.Min(t1, Mathf.Max(a, b));
				}
				return t0 <= t1;
			});
		}

		private static float[] Xyz(Vector3 v) {
			return new float[] { v.x, v.y, v.z };
		}

		// aTest gets each collider's world box as min and max corners.
		private static RaycastHit[] Hits(Func<float[], float[], bool> aTest) {
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject g in EngineLoop.objects.ToArray()) {
				if (g.destroyed || !g.activeInHierarchy) {
					continue;
				}
				foreach (Component c in g.components) {
					BoxCollider box = c as BoxCollider;
					if ((object)box == null || box.destroyed || !box.enabled) {
						continue;
					}
					Vector3 hi = box.center + box.size * 0.5f, lo = box.center - box.size * 0.5f;
					UIWidget[] widget = g.GetComponents<UIWidget>();
					if (widget.Length > 0) {
						Bounds b = widget[0].CalculateBounds(g.transform);
						hi = b.max;
						lo = b.max - b.extents * 2f;
					}
					float[] min = null, max = null;
					for (int i = 0; i < 8; i++) {
						float[] p = Xyz(g.transform.TransformPoint(new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z)));
						if (min == null) {
							min = (float[])p.Clone();
							max = p;
						}
						for (int k = 0; k < 3; k++) {
							min[k] = Mathf.Min(min[k], p[k]);
							max[k] = Mathf.Max(max[k], p[k]);
						}
					}
					if (aTest(min, max)) {
						hits.Add(new RaycastHit { hit = box });
					}
				}
			}
			return hits.ToArray();
		}
	}
}
