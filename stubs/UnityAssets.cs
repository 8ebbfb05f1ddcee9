// Stand-in for UnityEngine's audio, particles, meshes and materials: not the engine; only what the
// game's scripts call. They hold their values; nothing is played or drawn, sounds print a line.
using System;

namespace UnityEngine {

	public class AudioClip : Object {
		/// <summary>A blank clip with a name (for the host).</summary>
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying;

		public void PlayOneShot(AudioClip clip) { Console.WriteLine("PlayOneShot: " + Name(clip)); }
		public void Play() { isPlaying = true; Console.WriteLine("Play: " + Name(clip)); }
		public void Stop() { isPlaying = false; }
		static string Name(AudioClip c) => c != null ? c.name : "null";
	}

	public class ParticleSystem : Component {
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Mesh : Object {
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class MeshRenderer : Component {
		public Material material;
	}

	public class Material : Object {
		/// <summary>A blank material with a name (for the host).</summary>
		public Material(string name) { this.name = name; }
	}
}
