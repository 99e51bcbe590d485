// Stand-in for Unity's physics: colliders with world bounds, Rigidbody settings kept as set (no simulation),
// and raycasts tested against each active, enabled collider's world bounds (a MeshCollider's front-facing triangles, giving
// textureCoord), nearest hit first.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;

		public Collider collider
		{
			get
			{
				return m_Collider;
			}
		}

		public Transform transform
		{
			get
			{
				return m_Collider == null ? null : m_Collider.transform;
			}
		}

		public Rigidbody rigidbody
		{
			get
			{
				return m_Collider == null ? null : m_Collider.attachedRigidbody;
			}
		}

		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Vector2 textureCoord { get; set; }
		public int triangleIndex { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		public Rigidbody attachedRigidbody
		{
			get
			{
				return GetComponentInParent<Rigidbody>();
			}
		}

		internal virtual Bounds LocalBounds
		{
			get
			{
				return new Bounds();
			}
		}

		internal Mesh FitMesh
		{
			get
			{
				return GetComponent<MeshFilter>()?.sharedMesh ?? GetComponent<SkinnedMeshRenderer>()?.sharedMesh;
			}
		}

		internal Bounds FitBounds
		{
			get
			{
				return FitMesh?.bounds ?? new Bounds(Vector3.zero, Vector3.one);
			}
		}

		public Bounds bounds
		{
			get
			{
				Bounds lb = LocalBounds;
				Matrix4x4 w = transform.localToWorldMatrix;
				var r = new Bounds(w.MultiplyPoint3x4(lb.center), Vector3.zero);
				Vector3 mn = lb.min, mx = lb.max;
				for (int i = 0; i < 8; i++)
				{
					r.Encapsulate(w.MultiplyPoint3x4(new Vector3((i & 1) == 0 ? mn.x : mx.x, (i & 2) == 0 ? mn.y : mx.y, (i & 4) == 0 ? mn.z : mx.z)));
				}

				return r;
			}
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Physics.Hit(this, ray, maxDistance, out hitInfo);
		}
	}

	public class BoxCollider : Collider
	{
		Vector3? m_Center, m_Size;

		public Vector3 center
		{
			get
			{
				return m_Center ?? FitBounds.center;
			}
			set
			{
				m_Center = value;
			}
		}

		public Vector3 size
		{
			get
			{
				return m_Size ?? FitBounds.size;
			}
			set
			{
				m_Size = value;
			}
		}

		internal override Bounds LocalBounds
		{
			get
			{
				return new Bounds(center, size);
			}
		}
	}

	public class SphereCollider : Collider
	{
		Vector3? m_Center;
		float? m_Radius;

		public Vector3 center
		{
			get
			{
				return m_Center ?? FitBounds.center;
			}
			set
			{
				m_Center = value;
			}
		}

		public float radius
		{
			get
			{
				if (m_Radius != null)
				{
					return m_Radius.Value;
				}

				var e = FitBounds.extents;
				return Math.Max(e.x, Math.Max(e.y, e.z));
			}
			set
			{
				m_Radius = value;
			}
		}

		internal override Bounds LocalBounds
		{
			get
			{
				return new Bounds(center, Vector3.one * (2 * radius));
			}
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;

		internal override Bounds LocalBounds
		{
			get
			{
				var s = Vector3.one * (2 * radius);
				s[direction] = Math.Max(height, 2 * radius);
				return new Bounds(center, s);
			}
		}
	}

	public class MeshCollider : Collider
	{
		Mesh m_Mesh;

		public Mesh sharedMesh
		{
			get
			{
				return m_Mesh ?? FitMesh;
			}
			set
			{
				m_Mesh = value;
			}
		}

		/// <summary>
		/// Convex is only stored: raycasts still test the mesh's own triangles, whereas Unity tests
		/// the convex hull of a convex MeshCollider.
		/// </summary>
		public bool convex { get; set; }

		internal override Bounds LocalBounds
		{
			get
			{
				return sharedMesh?.bounds ?? new Bounds();
			}
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public RigidbodyConstraints constraints { get; set; }

		public Quaternion rotation
		{
			get
			{
				return transform.rotation;
			}
			set
			{
				transform.rotation = value;
			}
		}

		public void MoveRotation(Quaternion rot)
		{
			// Sets the transform at once, whereas Unity applies MoveRotation during the next
			// physics step.
			transform.rotation = rot;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray)
		{
			return Raycast(ray, out _);
		}

		public static bool Raycast(Ray ray, float maxDistance)
		{
			return Raycast(ray, out _, maxDistance);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (var c in Object.FindObjectsOfType<Collider>())
			{
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && Hit(c, ray, maxDistance, out var h))
				{
					hits.Add(h);
				}
			}

			// Sorted nearest first, whereas Unity leaves the order of RaycastAll results
			// undefined.
			return hits.OrderBy(h => h.distance).ToArray();
		}

		internal static bool Hit(Collider c, Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default;
			if (c is MeshCollider mc && mc.sharedMesh != null)
			{
				return MeshHit(mc, mc.sharedMesh, ray, maxDistance, ref hit);
			}

			// Box, sphere and capsule colliders are tested against their world axis-aligned
			// bounds, not Unity's exact shapes, so every normal lies along an axis. For example, a
			// radius-0.5 sphere at the origin is hit by a ray along x at y = z = 0.45, which
			// passes about 0.64 from the centre and so outside the sphere.
			Bounds b = c.bounds;
			Vector3 o = ray.origin, d = ray.direction, mn = b.min, mx = b.max, n = Vector3.zero;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < mn[i] || o[i] > mx[i])
					{
						return false;
					}

					continue;
				}

				float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
				if (Math.Min(t1, t2) > tMin)
				{
					tMin = Math.Min(t1, t2);
					axis = i;
				}

				tMax = Math.Min(tMax, Math.Max(t1, t2));
			}

			if (tMin < 0 || tMin > tMax || tMin > maxDistance)
			{
				return false;
			}

			n[axis] = -Math.Sign(d[axis]);
			hit = new RaycastHit { m_Collider = c, point = ray.GetPoint(tMin), normal = n, distance = tMin, triangleIndex = -1 };
			return true;
		}

		static bool MeshHit(MeshCollider c, Mesh mesh, Ray ray, float maxDistance, ref RaycastHit hit)
		{
			Vector3[] v = mesh.vertices;
			Vector2[] uv = mesh.uv;
			int[] tri = mesh.triangles;
			Matrix4x4 w = c.transform.localToWorldMatrix;
			Vector3 dir = ray.direction;
			bool found = false;
			for (int i = 0; i + 2 < tri.Length; i += 3)
			{
				Vector3 a = w.MultiplyPoint3x4(v[tri[i]]), e1 = w.MultiplyPoint3x4(v[tri[i + 1]]) - a, e2 = w.MultiplyPoint3x4(v[tri[i + 2]]) - a;
				Vector3 p = Vector3.Cross(dir, e2), s = ray.origin - a, q = Vector3.Cross(s, e1);
				float det = Vector3.Dot(e1, p);
				if (det < 1e-12f)
				{
					continue;
				}

				float u = Vector3.Dot(s, p) / det, k = Vector3.Dot(dir, q) / det, t = Vector3.Dot(e2, q) / det;
				if (u < 0 || k < 0 || u + k > 1 || t < 0 || t > maxDistance)
				{
					continue;
				}

				maxDistance = t;
				found = true;
				hit = new RaycastHit
				{
					m_Collider = c,
					point = ray.GetPoint(t),
					normal = Vector3.Cross(e1, e2).normalized,
					distance = t,
					triangleIndex = i / 3,
					textureCoord = uv.Length == v.Length ? uv[tri[i]] * (1 - u - k) + uv[tri[i + 1]] * u + uv[tri[i + 2]] * k : Vector2.zero
				};
			}

			return found;
		}
	}
}
