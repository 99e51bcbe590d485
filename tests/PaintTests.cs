using System.Collections.Generic;
using System.Linq;
using RenreRia.MakeupSalon;
using TabTale.Zenmenia;
using UnityEngine;
using Xunit;

public class PaintTests
{
	/// <summary>An upright 2x2 square at depth z, facing the camera at the origin, with its collider.</summary>
	static GameObject Layer(string name, Transform parent, float z)
	{
		var go = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(0, 0, z);
		go.GetComponent<MeshFilter>().sharedMesh = new Mesh
		{
			vertices = new[] { new Vector3(-1, -1, 0), new Vector3(-1, 1, 0), new Vector3(1, 1, 0), new Vector3(1, -1, 0) },
			uv = new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) },
			triangles = new[] { 0, 1, 2, 0, 2, 3 },
		};
		go.GetComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		go.AddComponent<MeshCollider>();
		return go;
	}

	static Color32 Pixel(GameObject layer, string texture, int x, int y)
	{
		return ((Texture2D)layer.GetComponent<MeshRenderer>().material.GetTexture(texture)).GetPixel(x, y);
	}

	/// <summary>The birthday cake with three frosting layers, set up for frosting as the decoration step does.</summary>
	static List<GameObject> StartFrosting()
	{
		GameData.Instance.CurSceneID = GameSceneID.BirthdayCake;
		TestHost.Start("BirthdayCake", 1);
		GameData.Instance.CurRecipeItemId = RecipeItemId.BirthdayCake_Normal;
		GameData.Instance.m_FrostingRecord.Clear();
		var control = new GameObject("cake").AddComponent<CakeControl>();
		var shape = new GameObject("cake_shape");
		shape.transform.SetParent(control.transform, false);
		var layers = new List<GameObject>();
		for (int i = 1; i <= 3; i++)
		{
			var layer = Layer("layer" + i, shape.transform, 2 + i);
			CakeTests.SetField(layer.AddComponent<CakeColorControl>(), "m_layerNumber", i);
			layers.Add(layer);
		}
		CakeTests.SetField(control, "m_ColorManager", shape.AddComponent<CakeColorManager>());
		control.InitLayerTexture();
		control.StartCoroutine(control.SetCakeCategory(CakeCategory.Frosting));
		EngineHost.RunFrames(20);
		control.RandomFrostingBrush();
		control.SetFrostingTexture(6);
		return layers;
	}

	// Frosting: a stroke on a layer stamps the brush (128 px on the 512 px canvas) in the chosen colour on that
	// layer only; once three layers are frosted the next button is enabled.
	[Fact]
	public void FrostingStrokePaintsTheTouchedLayer()
	{
		var layers = StartFrosting();
		var enabled = new List<bool>();
		TestHost.Get<NextButtonEnableSingal>().AddListener(enabled.Add);
		var frost = TestHost.Get<CakeColorSingal>();

		frost.Dispatch(6, 1, new Vector2(0.5f, 0.5f));

		Color32 painted = Pixel(layers[0], "_MainTex", 256, 256);
		Assert.Equal(255, painted.a);
		Assert.NotEqual(new Color32(255, 255, 255, 255), painted);
		Assert.Equal(painted, Pixel(layers[0], "_MainTex", 256 - 63, 256 + 63));
		Assert.Equal(0, Pixel(layers[0], "_MainTex", 256 - 65, 256).a);
		Assert.NotEqual(Pixel(layers[0], "_BumpMap", 0, 0), Pixel(layers[0], "_BumpMap", 256, 256));
		Assert.Equal(0, Pixel(layers[1], "_MainTex", 256, 256).a);
		Assert.Empty(enabled);

		frost.Dispatch(6, 2, new Vector2(0.5f, 0.5f));
		frost.Dispatch(6, 2, new Vector2(0.5f, 0.5f));
		frost.Dispatch(6, 3, new Vector2(0.5f, 0.5f));
		Assert.Equal(new[] { true }, enabled);
		Assert.True(GameData.Instance.m_FrostingRecord.IsFinished());
	}

	// Patterns: a press over a pattern layer lays a band of the brush's height across the whole 256 px canvas,
	// reading the pattern at the same canvas place (tinted on the colour map); erasing puts the blank back.
	[Fact]
	public void PatternPressLaysTheCanvasPatternAndEraseRestoresIt()
	{
		GameData.Instance.CurSceneID = GameSceneID.BirthdayCake;
		TestHost.Start("BirthdayCake", 1);
		GameData.Instance.CurRecipeItemId = RecipeItemId.BirthdayCake_Normal;
		var patterns = new GameObject("patten").AddComponent<CakePattenControl>();
		var layer = Layer("band", patterns.transform, 3);
		layer.AddComponent<CakePattenItem>().m_layer = 1;
		CakeTests.SetField(patterns, "m_PattenAnimator", new GameObject("caketool_patten").AddComponent<Animator>());
		EngineHost.RunFrames(1);
		patterns.Init();
		var main = new Texture2D(256, 256);
		var normal = new Texture2D(256, 256);
		main.SetPixels32(Enumerable.Range(0, 256 * 256).Select(i => new Color32(255, 255, 255, 255)).ToArray());
		normal.SetPixels32(Enumerable.Range(0, 256 * 256).Select(i => new Color32((byte)(i % 256), (byte)(i / 256), 200, 255)).ToArray());
		layer.GetComponent<CakePattenItem>().SetPatten(new TallenorMakeupPattern(main, TallenorMakeupPattern.FillMode.BrushArea),
			new TallenorMakeupPattern(normal, TallenorMakeupPattern.FillMode.BrushArea));
		patterns.SetColorIndex(103);
		var press = Camera.main.WorldToScreenPoint(new Vector3(0, 0, 3)) + new Vector3(80, 50, 0);

		Assert.True(patterns.Paint(press));
		patterns.PaintEnd();

		Assert.Equal(new Color32(5, 150, 200, 255), Pixel(layer, "_BumpMap", 5, 150));
		Assert.Equal(new Color32(250, 100, 200, 255), Pixel(layer, "_BumpMap", 250, 100));
		Assert.Equal(new Color32(128, 128, 128, 128), Pixel(layer, "_BumpMap", 5, 170));
		var tinted = Pixel(layer, "_MainTex", 5, 150);
		Assert.NotEqual(new Color32(255, 255, 255, 0), tinted);
		Assert.NotEqual(new Color32(255, 255, 255, 255), tinted);
		Assert.Equal(tinted, Pixel(layer, "_MainTex", 250, 100));
		Assert.Equal(new Color32(255, 255, 255, 0), Pixel(layer, "_MainTex", 5, 170));

		patterns.SetEraseEnable(true);
		Assert.True(patterns.Paint(press));
		Assert.Equal(new Color32(255, 255, 255, 0), Pixel(layer, "_MainTex", 5, 150));
		Assert.Equal(new Color32(128, 128, 128, 128), Pixel(layer, "_BumpMap", 250, 100));
		Assert.False(patterns.Paint(Vector3.zero));
	}

	// The painted-pixel count changes only when a pixel leaves or returns to no paint; alphas clamp to the
	// given maximum, indexes outside the picture change nothing, and cleaning clears all.
	[Fact]
	public void PaintInfoCountsPaintedPixels()
	{
		var mask = new Texture2D(2, 1);
		mask.SetPixels32(new[] { new Color32(0, 0, 0, 0), new Color32(9, 9, 9, 77) });
		var origin = new[] { new Color32(1, 2, 3, 4), new Color32(5, 6, 7, 8) };
		var info = new TallenorMakeupPaintInfo(3, mask, origin);
		origin[0] = new Color32(0, 0, 0, 0);
		Assert.Equal(new byte[] { 0, 77 }, info.PaintMaskPoints);
		Assert.Equal(new Color32(1, 2, 3, 4), info.PaintOriginPixels[0]);
		Assert.False(info.IsPainted);

		Assert.Equal(100, info.UpdatePaintAlpha(0, 100));
		Assert.Equal(120, info.UpdatePaintAlpha(0, 50, 120));
		Assert.Equal(10, info.UpdatePaintAlpha(1, 10));
		Assert.Equal(0, info.UpdatePaintAlpha(0, -150));
		Assert.True(info.IsPainted);
		Assert.Equal(0, info.UpdatePaintAlpha(2, 50));
		Assert.Equal(0, info.UpdatePaintAlpha(-1, 50));
		Assert.Equal(0, info.UpdatePaintAlpha(1, -10));
		Assert.False(info.IsPainted);

		info.UpdatePaintAlpha(1, 30);
		info.CleanPaintAlpha();
		Assert.False(info.IsPainted);
		Assert.Equal(30, info.UpdatePaintAlpha(1, 30));
		Assert.True(info.IsPainted);

		var open = new TallenorMakeupPaintInfo(1, null, origin);
		Assert.Equal(new byte[] { 255 }, open.PaintMaskPoints);
		Assert.Equal(1, open.PaintMaskWidth);
	}

	// A brush starts at half its mask's width (rounded up, at least 1) and spaces its points an eighth of its
	// size apart above size 8, else 1 apart; no mask is one full-strength point, no pattern one white pixel.
	[Theory]
	[InlineData(32, 0, 16, 2)]
	[InlineData(4, 0, 2, 1)]
	[InlineData(0, 0, 1, 1)]
	public void BrushSizeSetsItsPointSpacing(int maskWidth, float setSize, float size, float spacing)
	{
		Texture2D mask = null;
		if (maskWidth > 0)
		{
			mask = new Texture2D(maskWidth, 2);
			mask.SetPixels32(Enumerable.Repeat(new Color32(0, 0, 0, 66), maskWidth * 2).ToArray());
		}
		var brush = new TallenorMakeupBrushInfo(mask, null);
		if (setSize != 0)
		{
			brush.BrushSize = setSize;
		}
		Assert.Equal(size, brush.BrushSize);
		Assert.Equal(spacing, brush.BrushMaxPointSpacing);
		Assert.Equal(maskWidth > 0 ? 66 : 255, brush.MaskPoints[0]);
		Assert.Equal(new Color32(255, 255, 255, 255), brush.BrushPatternPixels.Single());
	}
}
