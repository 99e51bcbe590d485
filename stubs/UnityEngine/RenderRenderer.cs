// Stand-in for Unity's renderers and MeshFilter: they hold materials and meshes (reading .material/.materials makes
// the renderer's own copies, as Unity does) and report world bounds from the mesh; nothing is drawn.
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] mats = new Material[0];
		bool instanced;
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }

		public Material sharedMaterial
		{
			get
			{
				return mats.Length > 0 ? mats[0] : null;
			}
			set
			{
				sharedMaterials = new[] { value };
			}
		}

		public Material[] sharedMaterials
		{
			get
			{
				return (Material[])mats.Clone();
			}
			set
			{
				mats = (Material[])value.Clone();
				instanced = false;
			}
		}

		public Material material
		{
			get
			{
				Instance();
				return mats.Length > 0 ? mats[0] : null;
			}
			set
			{
				if (mats.Length == 0)
				{
					mats = new Material[1];
				}

				mats[0] = value;
			}
		}

		public Material[] materials
		{
			get
			{
				Instance();
				return (Material[])mats.Clone();
			}
			set
			{
				sharedMaterials = value;
			}
		}

		void Instance()
		{
			if (instanced)
			{
				return;
			}

			mats = mats.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
			instanced = true;
		}

		protected virtual Mesh BoundsMesh
		{
			get
			{
				return GetComponent<MeshFilter>()?.sharedMesh;
			}
		}

		public Bounds bounds
		{
			get
			{
				Mesh m = BoundsMesh;
				Matrix4x4 w = transform.localToWorldMatrix;
				if (m == null)
				{
					return new Bounds(w.MultiplyPoint3x4(Vector3.zero), Vector3.zero);
				}

				Bounds lb = m.bounds, r = new Bounds(w.MultiplyPoint3x4(lb.center), Vector3.zero);
				Vector3 mn = lb.min, mx = lb.max;
				for (int i = 0; i < 8; i++)
				{
					r.Encapsulate(w.MultiplyPoint3x4(new Vector3((i & 1) == 0 ? mn.x : mx.x, (i & 2) == 0 ? mn.y : mx.y, (i & 4) == 0 ? mn.z : mx.z)));
				}

				return r;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
		public Transform rootBone { get; set; }
		public bool updateWhenOffscreen { get; set; }

		protected override Mesh BoundsMesh
		{
			get
			{
				// Bounds come from the shared mesh placed by this object's own transform, and
				// bones, rootBone and updateWhenOffscreen play no part, unlike Unity, where
				// skinned bounds follow the root bone and the skinning.
				return sharedMesh;
			}
		}
	}

	public class MeshFilter : Component
	{
		Mesh shared;
		bool instanced;

		public Mesh sharedMesh
		{
			get
			{
				return shared;
			}
			set
			{
				shared = value;
				instanced = false;
			}
		}

		public Mesh mesh
		{
			get
			{
				if (!instanced && shared != null)
				{
					shared = shared.Copy();
					instanced = true;
				}

				return shared;
			}
			set
			{
				shared = value;
				instanced = true;
			}
		}
	}
}
