// Stand-in for the Unity engine, written for this project (not Unity's code): Instantiate, a deep
// copy of an object with its children and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	internal static class Cloner {
		private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Instantiate(Object original) {
			if (Object.IsNull(original)) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject g = original as GameObject;
			Component comp = original as Component;
			if ((object)g == null && (object)comp == null) {
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject src = (object)g != null ? g : comp.go;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			EngineLoop.suspend++;
			GameObject root;
			try {
				root = Copy(src, null, map, sources);
				root.name = src.name + "(Clone)";
				root.transform.localPosition = src.transform.position;
				root.transform.localRotation = src.transform.rotation;
				foreach (Component c in sources) {
					Component n = (Component)map[c];
					CopyFields(c, n, map);
					EngineLoop.Register(n);
				}
			} finally {
				EngineLoop.EndBatch();
			}
			return (object)g != null ? root : (Object)map[comp];
		}

		private static GameObject Copy(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> sources) {
			GameObject g = new GameObject(src.name);
			map[src] = g;
			map[src.transform] = g.transform;
			g.layer = src.layer;
			g.isActive = src.isActive;
			g.lacks = src.lacks;
			Transform t = g.transform;
			if ((object)parent != null) {
				t.parentT = parent;
				parent.children.Add(t);
			}
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) {
					continue;
				}
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				if (c is Behaviour) {
					((Behaviour)n).isEnabled = ((Behaviour)c).isEnabled;
				}
				g.components.Add(n);
				map[c] = n;
				sources.Add(c);
			}
			foreach (Transform child in src.transform.children) {
				Copy(child.go, t, map, sources);
			}
			return g;
		}

		// Game scripts get their serialized fields copied, as Unity does (the others keep their
		// initial values); the stand-ins' own components are state holders and get all fields.
		private static void CopyFields(object from, object to, Dictionary<object, object> map) {
			Assembly stubs = typeof(Cloner).Assembly;
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType) {
				bool game = t.Assembly != stubs;
				foreach (FieldInfo f in t.GetFields(Fields)) {
					if (game && !IsSerialized(f)) {
						continue;
					}
					f.SetValue(to, Remap(f.GetValue(from), map, 0));
				}
			}
		}

		internal static bool IsSerialized(FieldInfo f) {
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !f.IsLiteral && SerializableType(f.FieldType);
		}

		private static bool SerializableType(Type t) {
			// An array or List of arrays or Lists counts as serialized here, whereas Unity does
			// not serialize such nested collections.
			if (t.IsArray) {
				return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
			}
			if (t.IsGenericType) {
				return t.GetGenericTypeDefinition() == typeof(List<>) && SerializableType(t.GetGenericArguments()[0]);
			}
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Assembly == typeof(Cloner).Assembly)
				|| (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t));
		}

		// References into the copied hierarchy point at the copies; lists, arrays and
		// [Serializable] objects are copied so that the copy shares no mutable state.
		private static object Remap(object v, Dictionary<object, object> map, int depth) {
			if (v == null || v is string || v.GetType().IsValueType || v is Delegate) {
				return v;
			}
			object mapped;
			if (map.TryGetValue(v, out mapped)) {
				return mapped;
			}
			if (v is Object || depth > 7) {
				return v;
			}
			Type t = v.GetType();
			if (v is Array) {
				Array copy = (Array)((Array)v).Clone();
				map[v] = copy;
				for (int i = 0; i < copy.Length; i++) {
					copy.SetValue(Remap(copy.GetValue(i), map, depth + 1), i);
				}
				return copy;
			}
			if (t.IsGenericType && (v is IList || v is IDictionary) && t.GetConstructor(Type.EmptyTypes) != null) {
				object copy = Activator.CreateInstance(t);
				map[v] = copy;
				if (v is IList) {
					foreach (object e in (IList)v) {
						((IList)copy).Add(Remap(e, map, depth + 1));
					}
				} else {
					foreach (DictionaryEntry e in (IDictionary)v) {
						((IDictionary)copy)[e.Key] = Remap(e.Value, map, depth + 1);
					}
				}
				return copy;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(object).Assembly) {
				return v;
			}
			// Through the map, two fields that shared one [Serializable] object keep sharing one
			// copy, and a null field stays null; Unity's serialization gives each field its own
			// copy and fills a null field with a new instance.
			object o = RuntimeHelpers.GetUninitializedObject(t);
			map[v] = o;
			for (Type k = t; k != null && k != typeof(object); k = k.BaseType) {
				foreach (FieldInfo f in k.GetFields(Fields)) {
					f.SetValue(o, Remap(f.GetValue(v), map, depth + 1));
				}
			}
			return o;
		}
	}
}
