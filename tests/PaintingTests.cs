using System.IO;
using System.Linq;
using TabTale;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PaintingTests
{
	static readonly Color32 Blank = new Color32(255, 255, 255, 255), Paint = new Color32(200, 0, 0, 255);
	static Texture2D[] s_Blanks;

	/// <summary>The PaintGame scene's manager as its scene file holds it, its blank pictures as children.</summary>
	static GameManager Pictures(int count)
	{
		Object.DestroyImmediate(Object.FindObjectOfType<GameManager>().gameObject);
		GameObject root = T3Kit.Child(null, "GameManager");
		root.SetActive(false);
		s_Blanks = new Texture2D[count];
		for (int i = 0; i < count; i++)
		{
			s_Blanks[i] = new Texture2D(4, 4);
			s_Blanks[i].SetPixels32(Enumerable.Repeat(Blank, 16).ToArray());
			T3Kit.Child(root, "Picture" + i, typeof(MeshRenderer), typeof(Character)).GetComponent<MeshRenderer>().material = new Material((Shader)null) { mainTexture = s_Blanks[i] };
		}
		var manager = root.AddComponent<GameManager>();
		root.SetActive(true);
		return manager;
	}

	static GameManager StartPainting(int shown)
	{
		Character.currentCharacterIndex = shown;
		TestHost.Start("PaintGame", 0);
		GameManager manager = null;
		T3Kit.InScene("PaintGame", () => manager = Pictures(3));
		T3Kit.RunFrames(2);
		return manager;
	}

	static int[] Shown(GameManager manager)
	{
		return manager.GetComponentsInChildren<Character>().Select(c => c.transform.GetSiblingIndex()).ToArray();
	}

	/// <summary>The picture choice popup's prefab: one item per picture (the first a blank page), label and icon.</summary>
	static void SelectPicPrefab(int pictures)
	{
		GameObject popup = T3Kit.Prefab("SelectPicUI", typeof(SelectPicPopupView));
		for (int i = 0; i < pictures; i++)
		{
			GameObject item = T3Kit.Child(popup, "Item" + i, typeof(PaintSelectPicItem));
			item.GetComponent<PaintSelectPicItem>().Index = i;
			item.GetComponent<PaintSelectPicItem>().isBlankPage = i == 0;
			T3Kit.Child(item, "Text");
			T3Kit.Child(item, "Image");
		}
	}

	[Fact]
	public void BackClosesThePictureChoiceAndChoosingOneShowsItClosesItAndIsKeptForTheNextVisit()
	{
		GameManager manager = StartPainting(0);
		Assert.Equal(new[] { 0 }, Shown(manager));
		SelectPicPrefab(3);

		TestHost.Get<GameShowSelectPicSignal>().Dispatch();
		T3Kit.RunFrames(15);
		EngineHost.SetKey(KeyCode.Escape, true);
		T3Kit.RunFrames(1);
		EngineHost.SetKey(KeyCode.Escape, false);
		T3Kit.RunFrames(15);
		Assert.Null(SelectPicPopupView.Instance);

		TestHost.Get<GameShowSelectPicSignal>().Dispatch();
		T3Kit.RunFrames(15);
		PaintSelectPicItem[] items = SelectPicPopupView.Instance.GetComponentsInChildren<PaintSelectPicItem>();
		Assert.True(items[0].isSelect && items[0].BlankPage.activeSelf && !items[0].IconImage.activeSelf);
		Assert.True(!items[2].isSelect && items[2].IconImage.activeSelf && !items[2].BlankPage.activeSelf);

		items[2].OnSelect();
		T3Kit.RunFrames(15);
		Assert.Equal(new[] { 2 }, Shown(manager));
		Assert.Null(SelectPicPopupView.Instance);
		Assert.False(TestHost.Get<IModalityManager>().IsModalPresent);

		manager = StartPainting(Character.currentCharacterIndex);
		Assert.Equal(new[] { 2 }, Shown(manager));
	}

	[Theory]
	[InlineData(3, 0)]
	[InlineData(-1, 0)]
	[InlineData(1, 1)]
	public void APictureIndexPastThePicturesFallsBackToTheFirst(int index, int shown)
	{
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
		foreach (Texture2D page in pages)
		{
			page.SetPixel(1, 1, Paint);
		}
		var popup = T3Kit.Add<ClearPagePopupView>(null, "ClearPage");
		popup.gameObject.AddComponent<AppModalView>();
		T3Kit.RunFrames(1);

		popup.ClearAndDisAppear();
		T3Kit.RunFrames(15);

		Assert.Equal(Blank, (Color32)pages[1].GetPixel(1, 1));
		Assert.Equal(Paint, (Color32)pages[0].GetPixel(1, 1));
		Assert.All(s_Blanks, blank => Assert.Equal(Blank, (Color32)blank.GetPixel(1, 1)));
		Assert.True(popup == null);
	}

	[Fact]
	public void SavingAPaintingWritesTheScreenCaptureAndSavesItToTheGallery()
	{
		StartPainting(0);
		var photo = T3Kit.Ui<Image>("Photo");
		GameObject popup = T3Kit.Prefab("SavePaintPopup", typeof(SavePaintPopup));
		T3Kit.Set(popup.GetComponent<SavePaintPopup>(), "m_Photo", photo);
		T3Kit.Ui<CCButton>("Save", popup).ButtonID = GameButtonID.Photo_SavePhoto;
		TestHost.Get<GameMainController>().ShowPopup("SavePaintPopup");
		T3Kit.RunFrames(15);
		Assert.Equal(1024, photo.sprite.texture.width);

		Object.FindObjectOfType<SavePaintPopup>().GetComponentInChildren<CCButton>().OnPointerClick(null);
		T3Kit.RunFrames(30);

		string saved = Assert.Single(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "gallery")));
		Assert.StartsWith("shot_", Path.GetFileName(saved));
		var file = new Texture2D(2, 2);
		Assert.True(file.LoadImage(File.ReadAllBytes(saved)));
		Assert.Equal((1024, 768), (file.width, file.height));
		Assert.Null(Object.FindObjectOfType<SavePaintPopup>());
	}
}
