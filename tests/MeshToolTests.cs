using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MeshToolTests
{
	/// <summary>Takes the Shatter and Split messages the tools send to a hit object.</summary>
	public class PieceRecorder : MonoBehaviour
	{
		public readonly List<Vector3> Shattered = new List<Vector3>();
		public readonly List<Plane> Splits = new List<Plane>();
		void Shatter(Vector3 point) { Shattered.Add(point); }
		void Split(Plane[] planes) { Splits.AddRange(planes); }
	}

	/// <summary>A 2x2 square at height y facing up (+y), or facing -z when upright.</summary>
	static Mesh Square(float y = 0, bool upright = false)
	{
		var v = new[] { new Vector3(-1, y, -1), new Vector3(-1, y, 1), new Vector3(1, y, 1), new Vector3(1, y, -1) };
		var mesh = new Mesh { vertices = upright ? v.Select(p => new Vector3(p.x, p.z, y)).ToArray() : v };
		mesh.uv = new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
		mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
		return mesh;
	}

	static GameObject MeshObject(string name, Mesh mesh, Transform parent, params string[] materials)
	{
		var go = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
		go.transform.SetParent(parent, false);
		go.GetComponent<MeshFilter>().sharedMesh = mesh;
		go.GetComponent<MeshRenderer>().sharedMaterials = materials.Select(m => new Material((Shader)null) { name = m }).ToArray();
		return go;
	}

	static Camera StartWithCamera()
	{
		TestHost.Start("Empty", 1);
		var cam = new GameObject("Main Camera").AddComponent<Camera>();
		cam.tag = "MainCamera";
		return cam;
	}

	// Party: the decorated cake is combined into one mesh, made sliceable with a collider, and cut twice by
	// probes that find it under the cut plane; the pieces go under the cutter and the cake's stand is hidden.
	[Fact]
	public void PartyCakeIsCombinedAndCutIntoPieces()
	{
		TestHost.Start("Party", 2);
		var party = Object.FindObjectOfType<PartySceneManager>();
		var stand = new GameObject("cake_stand");
		var cake = new GameObject("cake");
		cake.transform.SetParent(stand.transform, false);
		var decorated = new GameObject("decorated");
		decorated.tag = "CakeParent";
		MeshObject("top", Square(), decorated.transform, "cream", "sugar");
		var combine = cake.AddComponent<PartyCakeCombine>();
		combine.obj = decorated;
		combine.sceneManager = party;

		EngineHost.RunFrames(6);

		Assert.Same(cake, party.cake);
		Assert.True(decorated == null && cake == null);
		var cutter = stand.GetComponent<CutCakeControl>();
		var pieces = cutter.GetComponentsInChildren<Sliceable>(true);
		Assert.Equal(new[] { "1", "1", "2", "2" }, pieces.Select(s => s.name).OrderBy(n => n));
		Assert.All(pieces, p =>
		{
			Assert.Same(cutter.transform, p.transform.parent);
			Assert.Equal("CakeParent", p.tag);
			Assert.Null(p.GetComponent<PartyCakeCombine>());
			Assert.Equal(new[] { "cream (Instance)", "sugar (Instance)" }, p.GetComponent<MeshRenderer>().sharedMaterials.Select(m => m.name));
			Assert.Equal(2, p.infillers.Length);
			Assert.All(p.infillers, i => Assert.Equal(new Rect(0.03f, 0.84f, 0.14f, 0.14f), i.regionForInfill));
		});
		Assert.False(stand.activeSelf);
	}

	// With no target the combiner merges its own children: one submesh per source submesh, in renderer order,
	// with copied materials and the sources' placement baked in; the children and the combiner go.
	[Fact]
	public void CombinerMergesChildrenInRendererOrder()
	{
		TestHost.Start("Empty", 1);
		var root = new GameObject("root");
		var two = Square();
		two.subMeshCount = 2;
		two.SetTriangles(new[] { 0, 1, 2 }, 0);
		two.SetTriangles(new[] { 0, 2, 3 }, 1);
		var a = MeshObject("a", two, root.transform, "a0", "a1");
		var b = MeshObject("b", Square(), root.transform, "b0");
		b.transform.localPosition = new Vector3(5, 0, 0);
		var sourceMaterial = b.GetComponent<MeshRenderer>().sharedMaterials[0];
		root.AddComponent<TallenorModelMeshCombiner>();

		EngineHost.RunFrames(2);

		var mesh = root.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(3, mesh.subMeshCount);
		Assert.Contains(new Vector3(6, 0, 1), mesh.vertices);
		var mats = root.GetComponent<MeshRenderer>().sharedMaterials;
		Assert.Equal(new[] { "a0", "a1", "b0" }, mats.Select(m => m.name.Replace(" (Instance)", "")));
		Assert.DoesNotContain(sourceMaterial, mats);
		Assert.True(a == null && b == null);
		Assert.Null(root.GetComponent<TallenorModelMeshCombiner>());
	}

	// A click shatters the object under the mouse at the hit point, through the scheduler when one is set;
	// a click on nothing or no click shatters nothing.
	[Theory]
	[InlineData(false, true, true, 1)]
	[InlineData(true, true, true, 1)]
	[InlineData(false, false, true, 0)]
	[InlineData(false, true, false, 0)]
	public void ClickShattersWhatIsUnderTheMouse(bool scheduled, bool onTarget, bool click, int expected)
	{
		var cam = StartWithCamera();
		var target = new GameObject("vase", typeof(BoxCollider), typeof(PieceRecorder));
		target.transform.position = new Vector3(0, 0, 5);
		var tool = new GameObject("tool").AddComponent<MouseShatter>();
		if (scheduled)
		{
			tool.scheduler = tool.gameObject.AddComponent<ShatterScheduler>();
		}
		EngineHost.SetMouse(onTarget ? cam.WorldToScreenPoint(target.transform.position) : Vector3.zero, click);
		EngineHost.RunFrames(3);

		var shattered = target.GetComponent<PieceRecorder>().Shattered;
		Assert.Equal(expected, shattered.Count);
		if (expected > 0)
		{
			Assert.Equal(4.5f, shattered[0].z, 3);
		}
	}

	// A drag casts five rays from press to release (the release point itself not included); each ray that
	// hits sends a split by a plane through the hit point that holds the ray and the drag direction.
	[Fact]
	public void DragSplitsAlongTheStroke()
	{
		var cam = StartWithCamera();
		var target = new GameObject("log", typeof(BoxCollider), typeof(PieceRecorder));
		target.transform.position = new Vector3(0, 0, 5);
		target.transform.localScale = new Vector3(2, 1, 1);
		new GameObject("tool").AddComponent<MouseSplit>();

		EngineHost.SetMouse(cam.WorldToScreenPoint(new Vector3(-0.5f, 0, 4.5f)), true);
		EngineHost.RunFrames(1);
		EngineHost.SetMouse(cam.WorldToScreenPoint(new Vector3(3f, 0, 4.5f)), false);
		EngineHost.RunFrames(1);

		var splits = target.GetComponent<PieceRecorder>().Splits;
		Assert.Equal(3, splits.Count);
		for (int i = 0; i < 3; i++)
		{
			var hit = new Vector3(-0.5f + 0.7f * i, 0, 4.5f);
			Assert.Equal(0, splits[i].GetDistanceToPoint(hit), 3);
			Assert.True(Mathf.Abs(splits[i].normal.y) > 0.99f);
		}
	}

	// The cutter gives every visible mesh part a split tool and a UV mapper for its cut faces, copies parts
	// without a mesh, names pieces after their source and hangs each child's pieces on its parent's pieces.
	[Fact]
	public void CutterCutsTargetAndItsChildrenIntoMatchingPieces()
	{
		TestHost.Start("Empty", 1);
		var plate = new GameObject("plate");
		var cake = MeshObject("cake", Square(), plate.transform, "sponge");
		MeshObject("cherry", Square(1), cake.transform, "red");
		new GameObject("candle").transform.SetParent(cake.transform, false);
		var hidden = MeshObject("hidden", Square(), cake.transform);
		hidden.SetActive(false);
		var cutter = new GameObject("cutter").AddComponent<GameMeshObjectCutter>();
		GameObject[] result = null;

		cutter.Cut(cake, 2, 0, pieces => result = pieces);
		EngineHost.RunFrames(3);

		Assert.Equal(new[] { "cake_000", "cake_001", "cake_002", "cake_003" }, result.Select(p => p.name));
		Assert.All(result, p => Assert.Same(plate.transform, p.transform.parent));
		var mapper = result[0].GetComponent<TargetUvMapper>();
		Assert.Equal(Vector2.zero, mapper.targetStart);
		Assert.Equal(Vector2.one * 0.25f, mapper.targetSize);
		for (int i = 0; i < 4; i++)
		{
			var children = result[i].transform.Cast<Transform>().Select(t => t.name).ToList();
			Assert.Contains("candle_00" + i, children);
			Assert.Contains("cherry_00" + i, children);
		}
		var planes = (Plane[])typeof(GameMeshObjectCutter).GetField("m_Planes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(cutter);
		Assert.Equal(1, planes[0].normal.z, 4);
		Assert.Equal(-1, planes[1].normal.x, 4);
	}

	// World mapping: points on the cut plane map to plane axes, shifted so the smallest is 0, then scaled;
	// a cut facing up takes its axes from forward. Both sides share the UVs, tangents differ in w only.
	[Theory]
	[InlineData(0, 0, 1, 3, 5, 0, 7, 6, 0, 2, 0, 0, 1)]
	[InlineData(0, 1, 0, 3, 0, 5, 7, 0, 6, 0, 0, 2, 1)]
	public void WorldUvMapperLaysThePlaneOutFromItsCorner(float nx, float ny, float nz, float ax, float ay, float az, float bx, float by, float bz, float ua, float va, float ub, float vb)
	{
		var mapper = new GameObject("m").AddComponent<WorldUvMapper>();
		mapper.scale = new Vector2(0.5f, 1);
		mapper.Map(new[] { new Vector3(ax, ay, az), new Vector3(bx, by, bz) }, new Vector3(nx, ny, nz), out var tA, out var tB, out var uvA, out var uvB);
		Assert.Equal(new Vector2(ua, va), uvA[0]);
		Assert.Equal(new Vector2(ub, vb), uvA[1]);
		Assert.Same(uvA, uvB);
		Assert.Equal(1, tA[0].w);
		Assert.Equal(-1, tB[1].w);
		Assert.Equal((Vector3)tA[0], (Vector3)tB[0]);
	}

	// Target mapping fits the face's box into the target rectangle, padded to a square and/or made symmetric
	// about the mesh origin first when asked.
	[Theory]
	[InlineData(false, false, 0, 0, 1, 1)]
	[InlineData(true, false, 0, 0.25f, 1, 0.75f)]
	[InlineData(false, true, 0.6667f, 0.6667f, 1, 1)]
	[InlineData(true, true, 0.6667f, 0.625f, 1, 0.875f)]
	public void TargetUvMapperFitsTheFaceIntoItsRectangle(bool square, bool centre, float u0, float v0, float u1, float v1)
	{
		var mapper = new GameObject("m").AddComponent<TargetUvMapper>();
		mapper.square = square;
		mapper.centerMeshOrigo = centre;
		mapper.targetStart = new Vector2(0.5f, 0);
		mapper.targetSize = new Vector2(0.5f, 2);
		var mesh = new Mesh { vertices = new[] { new Vector3(-2, 1, 0), new Vector3(-6, 3, 0), new Vector3(-4, 2, 0) } };
		mapper.Map(mesh.vertices, Vector3.forward, out _, out _, out var uv, out _);
		Assert.Equal(0.5f + 0.5f * u0, uv[0].x, 3);
		Assert.Equal(2 * v0, uv[0].y, 3);
		Assert.Equal(0.5f + 0.5f * u1, uv[1].x, 3);
		Assert.Equal(2 * v1, uv[1].y, 3);
	}
}
