// Stand-in for the engine's player loop and scene: not the engine; the host drives frames through
// Engine.Step and builds prefab assets with Engine.NewPrefab.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>The scene's root objects in creation order.</summary>
		public static IReadOnlyList<GameObject> SceneRoots => roots;

		/// <summary>An asset outside the scene: it and whatever is parented under it get no callbacks,
		/// are not found and are not hit; Instantiate puts a copy in the scene.</summary>
		public static GameObject NewPrefab(string name) => new GameObject(name, false) { asset = true };

		/// <summary>One frame of 1/60 s: Start for the newly live, Update, then pending Destroys.</summary>
		public static void Step() {
			Time.Advance();
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject g in roots.ToArray()) CollectLive(g, live);
			foreach (MonoBehaviour b in live)
				if (b.onEnabled && !b.started) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in live)
				if (b.onEnabled && b.started) Call(b, "Update");
			while (destroyQueue.Count > 0) {
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
			Input.EndFrame();
		}

		/// <summary>Empties the scene and resets Resources, Time, Input, PlayerPrefs, the platform and the quit flag.</summary>
		public static void Reset() {
			foreach (GameObject g in roots.ToArray()) DestroyNow(g);
			roots.Clear();
			destroyQueue.Clear();
			Resources.assets.Clear();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.UseFile(null);
			Application.quitRequested = false;
			Application.platform = RuntimePlatform.WindowsPlayer;
		}

		static void CollectLive(GameObject g, List<MonoBehaviour> live) {
			if (!g.selfActive) return;
			foreach (Component c in g.comps) if (c is MonoBehaviour b && b.onEnabled) live.Add(b);
			foreach (Transform t in g.transform.children.ToArray()) CollectLive(t.gameObject, live);
		}

		internal static List<Object> FindAll(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject g in roots) Find(g, type, found);
			return found;
		}
		static void Find(GameObject g, Type type, List<Object> found) {
			if (!g.selfActive) return;
			if (type.IsInstanceOfType(g)) found.Add(g);
			foreach (Component c in g.comps) if (type.IsInstanceOfType(c)) found.Add(c);
			foreach (Transform t in g.transform.children) Find(t.gameObject, type, found);
		}

		/// <summary>Brings a component's callbacks in line with its state: Awake once it is live,
		/// OnEnable when it becomes live and enabled, OnDisable when it stops being.</summary>
		internal static void Sync(MonoBehaviour b) {
			if (b.destroyed) return;
			if (!b.awoken && b.gameObject.Live) { b.awoken = true; Call(b, "Awake"); }
			bool want = !b.destroyed && b.enabled && b.gameObject.Live;
			if (want == b.onEnabled) return;
			b.onEnabled = want;
			Call(b, want ? "OnEnable" : "OnDisable");
		}

		internal static void Sync(GameObject g) {
			foreach (MonoBehaviour b in g.GetComponentsInChildren<MonoBehaviour>(true)) Sync(b);
		}

		internal static void QueueDestroy(Object o) {
			if (o != null && !destroyQueue.Contains(o)) destroyQueue.Add(o);
		}

		internal static void DestroyNow(Object o) {
			if (o == null) return;
			if (o is GameObject g) {
				foreach (MonoBehaviour b in g.GetComponentsInChildren<MonoBehaviour>(true)) Disable(b);
				foreach (Transform t in g.GetComponentsInChildren<Transform>(true)) {
					t.go.destroyed = true;
					foreach (Component c in t.go.comps) c.destroyed = true;
				}
				g.transform.Link(null);
			} else if (o is Component c) {
				if (c is Transform) return;
				if (c is MonoBehaviour b) Disable(b);
				c.gameObject.comps.Remove(c);
				c.destroyed = true;
			} else o.destroyed = true;
		}

		static void Disable(MonoBehaviour b) {
			if (!b.onEnabled) return;
			b.onEnabled = false;
			Call(b, "OnDisable");
		}

		internal static MethodInfo Method(Type type, string name) {
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
			return methods[(type, name)] = m;
		}

		static void Call(MonoBehaviour b, string name) {
			MethodInfo m = Method(b.GetType(), name);
			if (m != null) Call(b, m, null);
		}

		/// <summary>As in the engine, an exception in a script is logged and the frame goes on.</summary>
		internal static void Call(Component c, MethodInfo m, object arg) {
			try {
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}
}
