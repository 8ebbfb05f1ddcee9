// Stand-in for UnityEngine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): not the engine; only what the game's scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class SerializeField : Attribute { }

	/// <summary>A destroyed object equals null and is false, as in the engine.</summary>
	public class Object {
		string objName;
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }

		public static bool operator ==(Object a, Object b) {
			if ((object)a == null) return (object)b == null || b.destroyed;
			if ((object)b == null) return a.destroyed;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		/// <summary>
		/// In Unity, Equals uses the same null-aware comparison as ==, so a destroyed object equals
		/// null. Here Equals is plain reference identity, so destroyed.Equals(null) is false while
		/// destroyed == null is true.
		/// </summary>
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();
		/// <summary>
		/// Unity prints the full type name with its namespace, as in Cube (UnityEngine.GameObject);
		/// this stub uses the short name and gives Cube (GameObject).
		/// </summary>
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static Object Instantiate(Object original) => Clone(original);
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original);
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) => Engine.QueueDestroy(obj);
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

		/// <summary>Scene objects only (no assets), active in the hierarchy.</summary>
		public static Object FindObjectOfType(Type type) {
			List<Object> found = Engine.FindAll(type);
			return found.Count > 0 ? found[0] : null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll(typeof(T)).ConvertAll(o => (T)o).ToArray();

		// Instantiate: the copy gets the original's hierarchy, active flags and local transforms;
		// fields the engine serializes are copied (inner references remapped to the copies),
		// others keep the values the constructor gives.
		static Object Clone(Object original) {
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) {
				Object o = (Object)original.MemberwiseClone();
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map);
			copy.transform.Link(null);
			Engine.Sync(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject s, Transform parent, Dictionary<Object, Object> map) {
			GameObject g = new GameObject(s.name, false);
			g.selfActive = s.selfActive;
			Transform st = s.transform, t = g.transform;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			if (parent != null) t.Link(parent);
			map[s] = g; map[st] = t;
			foreach (Component c in s.comps) {
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.comps.Add(n);
				map[c] = n;
			}
			foreach (Transform ch in st.children) CopyTree(ch.gameObject, t, map);
			return g;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType) {
				if (t == typeof(MonoBehaviour)) continue;
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField)))
						&& Serializable(f.FieldType, true))
						f.SetValue(to, Remap(f.GetValue(from), map));
			}
		}

		/// <summary>
		/// Unlike Unity, every value type passes here, including structs Unity would not serialize,
		/// such as one without [Serializable]. Plain classes marked [Serializable] fail here, so
		/// such fields keep the constructor's value in a clone where Unity would copy them.
		/// </summary>
		static bool Serializable(Type t, bool allowList) {
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (!allowList) return false;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType(), false);
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0], false);
		}

		static object Remap(object v, Dictionary<Object, Object> map) {
			if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
			if (v is Array a) {
				Array r = (Array)a.Clone();
				for (int i = 0; i < r.Length; i++) r.SetValue(Remap(r.GetValue(i), map), i);
				return r;
			}
			if (v is IList l) {
				IList r = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in l) r.Add(Remap(x, map));
				return r;
			}
			return v;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> comps = new List<Component>();
		internal bool selfActive = true;
		internal bool asset;
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object") { }
		/// <summary>A new object is a scene root until it is parented.</summary>
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool sceneRoot) {
			this.name = name;
			transform = new Transform { go = this };
			comps.Add(transform);
			if (sceneRoot) Engine.roots.Add(this);
		}

		public bool activeSelf => selfActive;
		public bool activeInHierarchy => selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>Active in the hierarchy, not destroyed and in the scene (not under an asset).</summary>
		internal bool Live {
			get {
				for (Transform t = transform; ; t = t.parentT) {
					if (t.go.destroyed || !t.go.selfActive) return false;
					if (t.parentT == null) return !t.go.asset;
				}
			}
		}

		public void SetActive(bool value) {
			if (selfActive == value) return;
			selfActive = value;
			Engine.Sync(this);
		}

		public T AddComponent<T>() where T : Component {
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.go = this;
			comps.Add(c);
			if (c is MonoBehaviour b) Engine.Sync(b);
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in comps) if (c is T t) return t;
			return default;
		}

		/// <summary>This object and its descendants, depth first; inactive ones only if asked.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			List<T> found = new List<T>();
			Collect(includeInactive, found);
			return found.ToArray();
		}
		void Collect<T>(bool includeInactive, List<T> found) {
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in comps) if (c is T t) found.Add(t);
			foreach (Transform ch in transform.children) ch.go.Collect(includeInactive, found);
		}

		/// <summary>Calls the named method (private ones too) on every MonoBehaviour here.</summary>
		public void SendMessage(string methodName, object value = null) {
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in comps.ToArray()) {
				MethodInfo m = c is MonoBehaviour ? Engine.Method(c.GetType(), methodName) : null;
				if (m == null) continue;
				received = true;
				Engine.Call(c, m, value);
			}
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set { if (isEnabled == value) return; isEnabled = value; if (this is MonoBehaviour b) Engine.Sync(b); }
		}
	}

	/// <summary>Awake, OnEnable, OnDisable, Start and Update are found by name, private ones too.</summary>
	public class MonoBehaviour : Behaviour {
		internal bool awoken, started, onEnabled;
	}

	public class Transform : Component {
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting it keeps the world position, rotation and scale.</summary>
		public Transform parent { get { return parentT; } set { SetParent(value); } }
		public void SetParent(Transform p, bool worldPositionStays = true) {
			if (p == parentT) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			Link(p);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.Sync(go);
		}
		static float Div(float a, float b) => b == 0f ? a : a / b;

		// Moves this object in the tree without touching its local values.
		internal void Link(Transform p) {
			if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(go);
			parentT = p;
			if (p != null) p.children.Add(this); else if (!go.asset && !go.destroyed) Engine.roots.Add(go);
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentT == null ? v : parentT.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 v = Quaternion.Inverse(localRotation) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		/// <summary>Self: along this object's rotation; World: as given.</summary>
		public void Translate(Vector3 translation, Space relativeTo = Space.Self) {
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);

		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) localRotation = Normalize(localRotation * q);
			else rotation = Normalize(q * rotation);
		}
		static Quaternion Normalize(Quaternion q) {
			float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}
	}
}
