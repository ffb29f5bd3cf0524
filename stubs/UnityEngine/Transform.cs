// Stand-in for the Unity engine, written for this project (not Unity's code): Transform.
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		private Vector3 lPos = Vector3.zero, lScale = Vector3.one;
		private Quaternion lRot = Quaternion.identity;

		internal Transform() {
		}

		public Vector3 localPosition {
			get { return lPos; }
			set { lPos = value; }
		}

		public Vector3 localScale {
			get { return lScale; }
			set { lScale = value; }
		}

		public Quaternion localRotation {
			get { return lRot; }
			set { lRot = value; }
		}

		public Vector3 localEulerAngles {
			get { return lRot.eulerAngles; }
			set { lRot = Quaternion.Euler(value); }
		}

		public Vector3 position {
			get { return (object)parentT == null ? lPos : parentT.TransformPoint(lPos); }
			set { lPos = (object)parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return (object)parentT == null ? lRot : parentT.rotation * lRot; }
			set { lRot = (object)parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		/// <summary>
		/// Internal in this stub, while Unity's lossyScale is public.
		/// </summary>
		internal Vector3 lossyScale {
			get {
				Vector3 s = lScale;
				return (object)parentT == null ? s : Vector3.Scale(parentT.lossyScale, s);
			}
		}

		public Transform parent {
			get { return parentT; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p) {
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays) {
			if ((object)p != null && p.destroyed) {
				p = null;
			}
			for (Transform t = p; (object)t != null; t = t.parentT) {
				if (t == this) {
					return;
				}
			}
			Vector3 wPos = position, wScale = lossyScale;
			Quaternion wRot = rotation;
			if ((object)parentT != null) {
				parentT.children.Remove(this);
			}
			parentT = p;
			if ((object)p != null) {
				p.children.Add(this);
			}
			if (worldPositionStays) {
				position = wPos;
				rotation = wRot;
				Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
				lScale = new Vector3(Div(wScale.x, ps.x), Div(wScale.y, ps.y), Div(wScale.z, ps.z));
			}
			EngineLoop.SyncTree(go);
		}

		public int childCount {
			get { return children.Count; }
		}

		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, while Unity
		/// throws a UnityException.
		/// </summary>
		public Transform GetChild(int index) {
			return children[index];
		}

		/// <summary>
		/// With no parent, this stub does nothing; Unity moves a root object to the end of the
		/// scene's root order.
		/// </summary>
		public void SetAsLastSibling() {
			if ((object)parentT != null) {
				parentT.children.Remove(this);
				parentT.children.Add(this);
			}
		}

		// Name beginnings of the objects the code makes itself at run time (no scene or prefab holds
		// them): a missing child of such a name is not made, Find returns null as Unity does.
		public static List<string> madeByCode = new List<string>();

		// A missing child path is made as blank objects: the scene or prefab content is not written.
		public Transform Find(string name) {
			Transform cur = this;
			foreach (string part in name.Split('/')) {
				if (part.Length == 0) {
					continue;
				}
				Transform next = null;
				foreach (Transform c in cur.children) {
					if (c.go.name == part) {
						next = c;
						break;
					}
				}
				if ((object)next == null && madeByCode.Exists(p => part.StartsWith(p))) {
					return null;
				}
				if ((object)next == null) {
					GameObject g = new GameObject(part, cur.go.isAsset);
					g.layer = cur.go.layer;
					next = g.transform;
					next.parentT = cur;
					cur.children.Add(next);
				}
				cur = next;
			}
			return cur;
		}

		public void Translate(float x, float y, float z) {
			position = position + rotation * new Vector3(x, y, z);
		}

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 v = lRot * Vector3.Scale(lScale, p) + lPos;
			return (object)parentT == null ? v : parentT.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p) {
			if ((object)parentT != null) {
				p = parentT.InverseTransformPoint(p);
			}
			Vector3 v = Quaternion.Inverse(lRot) * (p - lPos);
			return new Vector3(Div(v.x, lScale.x), Div(v.y, lScale.y), Div(v.z, lScale.z));
		}

		public Vector3 TransformVector(Vector3 v) {
			Vector3 r = lRot * Vector3.Scale(lScale, v);
			return (object)parentT == null ? r : parentT.TransformVector(r);
		}

		private static float Div(float a, float b) {
			return b == 0f ? 0f : a / b;
		}
	}
}
