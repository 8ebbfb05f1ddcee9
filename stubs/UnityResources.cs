// Stand-in for UnityEngine's Resources and SceneManagement: not the engine; only what the game's
// scripts and the host call. Assets are what the host registers under a path.
using System.Collections.Generic;

namespace UnityEngine {

	public static class Resources {
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>Makes asset loadable under path (a prefab from Engine.NewPrefab, a clip, a material).</summary>
		public static void Register(string path, Object asset) { assets[path] = asset; }

		/// <summary>What was registered under path, else null.</summary>
		public static Object Load(string path) => assets.TryGetValue(path, out Object a) ? a : null;
	}
}

namespace UnityEngine.SceneManagement {

	/// <summary>The scripts only import this namespace; there is one scene, built by the host.</summary>
	public static class SceneManager { }
}
