// Stand-in for Unity's Mesh and CombineInstance: real mesh data with sub-meshes, bounds recalculation and combining.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public int subMeshIndex { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public sealed class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		Vector4[] tans = new Vector4[0];
		Color[] cols = new Color[0];
		List<int[]> subs = new List<int[]> { new int[0] };

		public Vector3[] vertices
		{
			get
			{
				return (Vector3[])verts.Clone();
			}
			set
			{
				verts = (Vector3[])value?.Clone() ?? new Vector3[0];
			}
		}

		public Vector4[] tangents
		{
			get
			{
				return (Vector4[])tans.Clone();
			}
			set
			{
				tans = (Vector4[])value?.Clone() ?? new Vector4[0];
			}
		}

		public Vector2[] uv
		{
			get
			{
				return (Vector2[])uvs.Clone();
			}
			set
			{
				uvs = (Vector2[])value?.Clone() ?? new Vector2[0];
			}
		}

		public Color[] colors
		{
			get
			{
				return (Color[])cols.Clone();
			}
			set
			{
				cols = (Color[])value?.Clone() ?? new Color[0];
			}
		}

		public Bounds bounds { get; set; }

		public int subMeshCount
		{
			get
			{
				return subs.Count;
			}
			set
			{
				while (subs.Count > value)
				{
					subs.RemoveAt(subs.Count - 1);
				}

				while (subs.Count < value)
				{
					subs.Add(new int[0]);
				}
			}
		}

		public int[] triangles
		{
			get
			{
				return subs.SelectMany(s => s).ToArray();
			}
			set
			{
				subs = new List<int[]> { (int[])value.Clone() };
			}
		}

		public void SetTriangles(int[] tris, int submesh)
		{
			// Unity rejects a sub-mesh index at or past subMeshCount with an error; this stub
			// grows subMeshCount to fit instead.
			if (submesh >= subs.Count)
			{
				subMeshCount = submesh + 1;
			}

			subs[submesh] = (int[])tris.Clone();
		}

		public void SetTriangles(List<int> tris, int submesh)
		{
			SetTriangles(tris.ToArray(), submesh);
		}

		public void Clear()
		{
			Clear(true);
		}

		/// <summary>
		/// keepVertexLayout is ignored in this stub, and every vertex array, sub-mesh and the
		/// bounds are reset either way; in Unity the flag decides whether the vertex attribute
		/// layout is kept.
		/// </summary>
		public void Clear(bool keepVertexLayout)
		{
			verts = new Vector3[0];
			uvs = new Vector2[0];
			tans = new Vector4[0];
			cols = new Color[0];
			subs = new List<int[]> { new int[0] };
			bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (verts.Length == 0)
			{
				bounds = new Bounds();
				return;
			}

			Vector3 mn = verts[0], mx = verts[0];
			foreach (Vector3 v in verts)
			{
				mn = Vector3.Min(mn, v);
				mx = Vector3.Max(mx, v);
			}

			Bounds b = new Bounds();
			b.SetMinMax(mn, mx);
			bounds = b;
		}

		internal Mesh Copy()
		{
			Mesh m = (Mesh)CloneRaw();
			m.subs = new List<int[]>(subs);
			m.name = name + " Instance";
			return m;
		}

		public void CombineMeshes(CombineInstance[] combine)
		{
			CombineMeshes(combine, true, true);
		}

		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes)
		{
			CombineMeshes(combine, mergeSubMeshes, true);
		}

		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			var v = new List<Vector3>();
			var t = new List<Vector4>();
			var u = new List<Vector2>();
			var c = new List<Color>();
			var s = new List<int[]>();
			var src = combine.Where(ci => ci.mesh != null).ToArray();
			bool hasT = src.Any(ci => ci.mesh.tans.Length > 0), hasU = src.Any(ci => ci.mesh.uvs.Length > 0);
			bool hasC = src.Any(ci => ci.mesh.cols.Length > 0);
			foreach (CombineInstance ci in src)
			{
				Mesh m = ci.mesh;
				int baseIndex = v.Count, count = m.verts.Length;
				Matrix4x4 mat = useMatrices ? ci.transform : Matrix4x4.identity;
				v.AddRange(m.verts.Select(p => mat.MultiplyPoint3x4(p)));
				if (hasT)
				{
					t.AddRange(m.tans.Length == count ? m.tans.Select(p =>
					{
						Vector3 d = mat.MultiplyVector(p).normalized;
						return new Vector4(d.x, d.y, d.z, p.w);
					}) : new Vector4[count]);
				}

				if (hasU)
				{
					u.AddRange(m.uvs.Length == count ? m.uvs : new Vector2[count]);
				}

				if (hasC)
				{
					c.AddRange(m.cols.Length == count ? m.cols : Enumerable.Repeat(Color.white, count));
				}

				int[] tris = m.subs[Math.Min(ci.subMeshIndex, m.subs.Count - 1)].Select(i => i + baseIndex).ToArray();
				if (mergeSubMeshes && s.Count == 1)
				{
					s[0] = s[0].Concat(tris).ToArray();
				}
				else
				{
					s.Add(tris);
				}
			}

			verts = v.ToArray();
			tans = t.ToArray();
			uvs = u.ToArray();
			cols = c.ToArray();
			subs = s.Count > 0 ? s : new List<int[]> { new int[0] };
			RecalculateBounds();
		}
	}
}
