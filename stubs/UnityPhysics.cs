// Stand-in for UnityEngine's colliders and Physics raycasts: not the engine; only what the game's scripts call.
// Shapes are in world space through the transform (position, rotation, lossyScale). A ray that starts
// inside a shape hits it at distance 0.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public abstract class Collider : Component {
		public bool enabled = true;

		/// <summary>Hits only while enabled and active in the hierarchy.</summary>
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
			hit = default;
			if (!enabled || !gameObject.activeInHierarchy) return false;
			float t = Intersect(ray);
			if (float.IsNaN(t) || t > maxDistance) return false;
			hit = new RaycastHit { collider = this, point = ray.GetPoint(t), distance = t };
			return true;
		}

		/// <summary>Distance along the ray to the shape, or NaN.</summary>
		protected abstract float Intersect(Ray ray);
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		protected override float Intersect(Ray ray) {
			// In the box's local frame; an affine map keeps the ray parameter, so t stays the world distance.
			Vector3 s = transform.lossyScale;
			if (s.x == 0f || s.y == 0f || s.z == 0f) return float.NaN;
			Quaternion inv = Quaternion.Inverse(transform.rotation);
			Vector3 o = inv * (ray.origin - transform.position), d = inv * ray.direction;
			float[] oo = { o.x / s.x, o.y / s.y, o.z / s.z }, dd = { d.x / s.x, d.y / s.y, d.z / s.z };
			float[] lo = { center.x - size.x / 2f, center.y - size.y / 2f, center.z - size.z / 2f };
			float[] hi = { center.x + size.x / 2f, center.y + size.y / 2f, center.z + size.z / 2f };
			float tMin = 0f, tMax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(dd[i]) < 1e-12f) {
					if (oo[i] < lo[i] || oo[i] > hi[i]) return float.NaN;
					continue;
				}
				float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
			}
			return tMin <= tMax ? tMin : float.NaN;
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		protected override float Intersect(Ray ray) {
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			Vector3 oc = ray.origin - transform.TransformPoint(center);
			float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - r * r;
			if (c <= 0f) return 0f;
			float disc = b * b - c;
			if (disc < 0f || b > 0f) return float.NaN;
			return -b - (float)Math.Sqrt(disc);
		}
	}

	public static class Physics {
		/// <summary>The nearest hit.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
			RaycastHit[] hits = RaycastAll(ray, maxDistance);
			hit = hits.Length > 0 ? hits[0] : default;
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) =>
			RaycastAll(new Ray(origin, direction), maxDistance);

		/// <summary>Every enabled collider in the scene that the ray meets, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) {
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.Raycast(ray, out RaycastHit h, maxDistance)) hits.Add(h);
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}
}
