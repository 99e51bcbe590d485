/*
 * Tests of the painting scene: each test starts PaintGame with its GameManager rebuilt in code by
 * Pictures (three blank pictures), then drives it through signals, button clicks, an Escape press
 * and mouse drags, running frames between steps so popups and scene changes can finish. Two
 * statics carry state between calls: s_Blanks keeps the source textures from the latest Pictures
 * call, and Character.currentCharacterIndex carries the chosen picture from one scene start to the
 * next. Popups with no registered prefab only log that they are not shipped, so tests register a
 * prefab before they need a real popup.
 */
using System.IO;
using System.Linq;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PaintingTests
{
	/// <summary>
	/// Blank fills every source page; Paint is set as the manager's paint colour, so a pixel equal
	/// to Paint was laid by a stroke.
	/// </summary>
	static readonly Color32 Blank = new Color32(255, 255, 255, 255), Paint = new Color32(200, 0, 0, 255);
	/// <summary>
	/// Replaced on each Pictures call; tests check these stay blank, which shows painting and
	/// clearing act on the material's texture and not on the source.
	/// </summary>
	static Texture2D[] s_Blanks;

	/// <summary>The PaintGame scene's manager as its scene file holds it: its blank pictures (2 x 2 quads 10 in front of the
	/// camera) as children, its Select, Save, Clean and Back buttons, its paint colour and the map as the scene Back goes to.</summary>
	static GameManager Pictures(int count)
	{
		// The scene's own manager is removed first, so that FindObjectOfType and the child
		// searches only find the one built here.
		Object.DestroyImmediate(Object.FindObjectOfType<GameManager>().gameObject);
		GameObject root = PrefabKit.Child(null, "GameManager");
		// Kept inactive while children, buttons and fields are added, so the GameManager's Awake
		// runs only once all of them are in place.
		root.SetActive(false);
		root.transform.position = new Vector3(0, 0, 10);
		// Corners run from (-1,-1) to (1,1) with uv 0 to 1, so texture coordinate (u,v) sits at
		// world (2u-1, 2v-1, 10); Drag relies on this mapping.
		var quad = new Mesh { vertices = new[] { new Vector3(-1, -1), new Vector3(1, -1), new Vector3(-1, 1), new Vector3(1, 1) }, uv = new[] { Vector2.zero, Vector2.right, Vector2.up, Vector2.one }, triangles = new[] { 0, 2, 1, 2, 3, 1 } };
		s_Blanks = new Texture2D[count];
		for (int i = 0; i < count; i++)
		{
			s_Blanks[i] = new Texture2D(32, 32);
			s_Blanks[i].SetPixels32(Enumerable.Repeat(Blank, 32 * 32).ToArray());
			GameObject picture = PrefabKit.Child(root, "Picture" + i, typeof(MeshRenderer), typeof(MeshFilter), typeof(MeshCollider), typeof(Character));
			picture.GetComponent<MeshRenderer>().material = new Material((Shader)null) { mainTexture = s_Blanks[i] };
			picture.GetComponent<MeshFilter>().sharedMesh = quad;
		}
		foreach (GameButtonID id in new[] { GameButtonID.Paint_Select, GameButtonID.Paint_Save, GameButtonID.Paint_Clean, GameButtonID.Scene_Back })
		{
			PrefabKit.Ui<CCButton>(id.ToString(), root).ButtonID = id;
		}
		var manager = root.AddComponent<GameManager>();
		// The paint colour is set by reflection, so painted pixels can be compared exactly with
		// Paint.
		PrefabKit.Set(manager, "m_PaintColor", (Color)Paint);
		manager.NextSceneID = GameSceneID.Map;
		root.SetActive(true);
		return manager;
	}

	static GameManager StartPainting(int shown)
	{
		// Set before the scene starts because the manager reads it on start; an index outside the
		// three pictures falls back to 0.
		Character.currentCharacterIndex = shown;
		TestHost.Start("PaintGame", 0);
		PrefabKit.CharacterPrefabs();
		GameManager manager = null;
		PrefabKit.InScene("PaintGame", () => manager = Pictures(3));
		PrefabKit.RunFrames(2);
		return manager;
	}

	static int[] Shown(GameManager manager)
	{
		// Without includeInactive only active Characters are returned, so the result lists the
		// sibling indexes of the pictures on show; a single entry means exactly one is shown.
		return manager.GetComponentsInChildren<Character>().Select(c => c.transform.GetSiblingIndex()).ToArray();
	}

	/// <summary>The picture choice popup's prefab: one item per picture (the first a blank page), label and icon.</summary>
	static void SelectPicPrefab(int pictures)
	{
		GameObject popup = PrefabKit.Prefab("SelectPicUI", typeof(SelectPicPopupView));
		for (int i = 0; i < pictures; i++)
		{
			GameObject item = PrefabKit.Child(popup, "Item" + i, typeof(PaintSelectPicItem));
			item.GetComponent<PaintSelectPicItem>().Index = i;
			// Item 0 is the blank page, so the test expects its BlankPage object shown and its
			// IconImage hidden, and the reverse for the other items.
			item.GetComponent<PaintSelectPicItem>().isBlankPage = i == 0;
			PrefabKit.Child(item, "Text");
			PrefabKit.Child(item, "Image");
		}
	}

	[Fact]
	public void BackClosesThePictureChoiceAndChoosingOneShowsItClosesItAndIsKeptForTheNextVisit()
	{
		GameManager manager = StartPainting(0);
		Assert.Equal(new[] { 0 }, Shown(manager));
		SelectPicPrefab(3);

		TestHost.Get<GameShowSelectPicSignal>().Dispatch();
		PrefabKit.RunFrames(15);
		// Escape is held for one frame and then released, which counts as a back press and closes
		// the popup.
		EngineHost.SetKey(KeyCode.Escape, true);
		PrefabKit.RunFrames(1);
		EngineHost.SetKey(KeyCode.Escape, false);
		PrefabKit.RunFrames(15);
		Assert.Null(SelectPicPopupView.Instance);

		TestHost.Get<GameShowSelectPicSignal>().Dispatch();
		PrefabKit.RunFrames(15);
		PaintSelectPicItem[] items = SelectPicPopupView.Instance.GetComponentsInChildren<PaintSelectPicItem>();
		Assert.True(items[0].isSelect && items[0].BlankPage.activeSelf && !items[0].IconImage.activeSelf);
		Assert.True(!items[2].isSelect && items[2].IconImage.activeSelf && !items[2].BlankPage.activeSelf);

		items[2].OnSelect();
		PrefabKit.RunFrames(15);
		Assert.Equal(new[] { 2 }, Shown(manager));
		Assert.Null(SelectPicPopupView.Instance);
		Assert.False(TestHost.Get<IModalityManager>().IsModalPresent);

		// Restarting with the stored index shows the choice survives a new visit.
		manager = StartPainting(Character.currentCharacterIndex);
		Assert.Equal(new[] { 2 }, Shown(manager));
	}

	[Theory]
	[InlineData(3, 0)]
	[InlineData(-1, 0)]
	[InlineData(1, 1)]
	public void APictureIndexPastThePicturesFallsBackToTheFirst(int index, int shown)
	{
		// Index 3 (one past the last picture) and -1 both show picture 0 and reset the stored
		// index to 0; index 1 is kept.
		GameManager manager = StartPainting(index);
		Assert.Equal(new[] { shown }, Shown(manager));
		Assert.Equal(shown, Character.currentCharacterIndex);
	}

	[Fact]
	public void ClearingThePageBlanksOnlyTheShownPictureAndTheSourceStaysUnpainted()
	{
		GameManager manager = StartPainting(1);
		Character[] pictures = manager.GetComponentsInChildren<Character>(true);
		Texture2D[] pages = pictures.Select(p => (Texture2D)p.GetComponent<MeshRenderer>().material.mainTexture).ToArray();
		// Every page gets the same mark, so afterwards only the shown page (index 1) may have lost
		// it.
		foreach (Texture2D page in pages)
		{
			page.SetPixel(1, 1, Paint);
		}
		var popup = PrefabKit.Add<ClearPagePopupView>(null, "ClearPage");
		popup.gameObject.AddComponent<AppModalView>();
		PrefabKit.RunFrames(1);

		popup.ClearAndDisAppear();
		PrefabKit.RunFrames(15);

		Assert.Equal(Blank, (Color32)pages[1].GetPixel(1, 1));
		Assert.Equal(Paint, (Color32)pages[0].GetPixel(1, 1));
		Assert.All(s_Blanks, blank => Assert.Equal(Blank, (Color32)blank.GetPixel(1, 1)));
		Assert.True(popup == null);
	}

	static void Press(GameManager manager, GameButtonID id)
	{
		// Clicked directly with a null event, then 15 frames let the popup or scene react.
		manager.GetComponentsInChildren<CCButton>().Single(b => b.ButtonID == id).OnPointerClick(null);
		PrefabKit.RunFrames(15);
	}

	/// <summary>Holds the mouse down on the picture at each texture coordinate in turn, then lifts it.</summary>
	static void Drag(params Vector2[] coords)
	{
		foreach (Vector2 uv in coords)
		{
			// Example: uv (0.5, 0.5) maps to world (0, 0, 10), the quad's centre.
			EngineHost.SetMouse(Camera.main.WorldToScreenPoint(new Vector3(2 * uv.x - 1, 2 * uv.y - 1, 10)), true);
			PrefabKit.RunFrames(1);
		}
		EngineHost.SetMouse(Vector3.zero, false);
		PrefabKit.RunFrames(1);
	}

	[Fact]
	public void TheScenesButtonsOpenTheirPopupsAndADragPaintsTheShownPictureAlongTheStrokeTillCleanBlanksIt()
	{
		GameManager manager = StartPainting(1);
		foreach (GameButtonID id in new[] { GameButtonID.Paint_Select, GameButtonID.Paint_Save, GameButtonID.Paint_Clean })
		{
			Press(manager, id);
		}
		// None of the three popups has a prefab yet, so each press logs its name; the order shows
		// which button opens which popup.
		Assert.Equal(new[] { "SelectPicUI", "SavePaintPopup", "ClearPagePopup" }, TestHost.Log.Where(l => l.Contains("' is not shipped")).Select(l => l.Split('\'')[1]));

		Texture2D page = (Texture2D)manager.GetComponentInChildren<Character>().GetComponent<MeshRenderer>().material.mainTexture;
		// u runs from 5/20 = 0.25 to 15/20 = 0.75, which is texels 8 to 24 of 32, along v =
		// 16.5/32, the middle of row 16; the checks want texels 10 to 24 of that row painted and
		// nothing outside rows 15 to 17 and columns 8 to 25.
		Drag(Enumerable.Range(5, 11).Select(i => new Vector2(i / 20f, 16.5f / 32)).ToArray());
		Color32[] pixels = page.GetPixels32();
		Assert.All(Enumerable.Range(10, 15), x => Assert.Equal(Paint, pixels[16 * 32 + x]));
		Assert.All(Enumerable.Range(0, pixels.Length).Where(i => !pixels[i].Equals(Blank)), i => Assert.True(Mathf.Abs(i / 32 - 16) <= 1 && i % 32 >= 8 && i % 32 <= 25, "painted off the stroke: " + i));

		// With the prefab registered, Clean now opens a real popup.
		PrefabKit.Prefab("ClearPagePopup", typeof(ClearPagePopupView));
		Press(manager, GameButtonID.Paint_Clean);
		Object.FindObjectOfType<ClearPagePopupView>().ClearAndDisAppear();
		PrefabKit.RunFrames(15);
		Assert.All(page.GetPixels32(), p => Assert.Equal(Blank, p));
	}

	[Fact]
	public void SavingAPaintingWritesTheScreenCaptureAndSavesItToTheGallery()
	{
		StartPainting(0);
		var photo = PrefabKit.Ui<Image>("Photo");
		GameObject popup = PrefabKit.Prefab("SavePaintPopup", typeof(SavePaintPopup));
		PrefabKit.Set(popup.GetComponent<SavePaintPopup>(), "m_Photo", photo);
		PrefabKit.Ui<CCButton>("Save", popup).ButtonID = GameButtonID.Photo_SavePhoto;
		TestHost.Get<GameMainController>().ShowPopup("SavePaintPopup");
		PrefabKit.RunFrames(15);
		// The photo is the screen capture, 1024 wide at the test screen size.
		Assert.Equal(1024, photo.sprite.texture.width);

		Object.FindObjectOfType<SavePaintPopup>().GetComponentInChildren<CCButton>().OnPointerClick(null);
		PrefabKit.RunFrames(30);

		// Exactly one file, prefixed shot_, is written to the gallery folder under
		// persistentDataPath, and it must decode to the 1024 x 768 capture.
		string saved = Assert.Single(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "gallery")));
		Assert.StartsWith("shot_", Path.GetFileName(saved));
		var file = new Texture2D(2, 2);
		Assert.True(file.LoadImage(File.ReadAllBytes(saved)));
		Assert.Equal((1024, 768), (file.width, file.height));
		Assert.Null(Object.FindObjectOfType<SavePaintPopup>());
	}

	[Fact]
	public void BackLeavesThePaintingForTheMapAndTheVisitCountsForRateUs()
	{
		GameData.Instance.CurSceneID = GameSceneID.PaintGame;
		GameManager manager = StartPainting(0);
		// Registers the transition prefab so Back can change scene; 120 frames let the switch to
		// the map complete.
		PrefabKit.Prefab("LocalFramework/UI Scene Transition", typeof(SceneSwitchControl));

		Press(manager, GameButtonID.Scene_Back);
		PrefabKit.RunFrames(120);

		Assert.Equal(GameSceneID.Map, GameData.Instance.CurSceneID);
		Assert.NotNull(Object.FindObjectOfType<MapSceneManager>());
		// RateusSceneList is read by reflection; the visit to PaintGame must be recorded there.
		Assert.Contains(GameSceneID.PaintGame, PrefabKit.Get<System.Collections.Generic.List<GameSceneID>>(GameData.Instance, "RateusSceneList"));
	}
}
