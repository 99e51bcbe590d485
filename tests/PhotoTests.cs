using System.Collections.Generic;
using System.IO;
using System.Linq;
using Gesture;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PhotoTests
{
	static readonly Texture2D Cover = new Texture2D(1, 1);

	static Color32 Shade(int photo)
	{
		return new Color32((byte)(40 * photo), 10, 10, 255);
	}

	/// <summary>Takes photos as the cake scenes' shot does: full and small PNGs, the path kept in the record.</summary>
	static string[] TakePhotos(int count)
	{
		var record = TestHost.Get<GameRecordStateModel>();
		for (int i = 0; i < count; i++)
		{
			string path = Application.persistentDataPath + "/photo" + i;
			foreach (var (suffix, size) in new[] { (".png", 4), ("_small.png", 2) })
			{
				var texture = new Texture2D(size, size);
				texture.SetPixels32(Enumerable.Repeat(Shade(i), size * size).ToArray());
				File.WriteAllBytes(path + suffix, texture.EncodeToPNG());
			}
			record.addCakePhotoPath(path);
		}
		return record.getCakePhotoPaths().ToArray();
	}

	static Renderer Photo<T>(GameObject parent, string name, float x) where T : Renderer
	{
		GameObject go = T3Kit.Child(parent, name, typeof(T), typeof(BoxCollider), typeof(AlbumPhotoMananger));
		go.transform.position = new Vector3(x, 0, 5);
		T renderer = go.GetComponent<T>();
		renderer.material = new Material((Shader)null);
		return renderer;
	}

	/// <summary>The map's cook book as its scene file holds it: page, arrows, book and turning-page photos, detail view.</summary>
	static AlbumControl Album()
	{
		var album = new GameObject("CakeAlbum", typeof(AlbumControl)).GetComponent<AlbumControl>();
		T3Kit.Set(Object.FindObjectOfType<MapSceneManager>(), "mCakeAlbum", album.gameObject);
		GameObject root = album.gameObject;
		T3Kit.Set(album, "mAlbumPage", T3Kit.Child(root, "Page", typeof(Animation)));
		T3Kit.Set(album, "mNextBtn", T3Kit.Ui<CCButton>("Next", root));
		T3Kit.Set(album, "mPreviousBtn", T3Kit.Ui<CCButton>("Previous", root));
		T3Kit.Set(album, "mBookPhotos", Enumerable.Range(0, 4).Select(i => (MeshRenderer)Photo<MeshRenderer>(root, "Book" + i, i * 2)).ToList());
		T3Kit.Set(album, "mPagePhotos", Enumerable.Range(0, 4).Select(i => (SkinnedMeshRenderer)Photo<SkinnedMeshRenderer>(root, "Turn" + i, 20 + i * 2)).ToList());
		T3Kit.Set(album, "mOriTex", Cover);
		var camera = new GameObject("AlbumCamera", typeof(Camera));
		album.detailImage = T3Kit.Child(T3Kit.Child(camera, "Frame", typeof(Image)), "Detail", typeof(RawImage)).GetComponent<RawImage>();
		album.albumShield = T3Kit.Child(root, "Shield");
		album.closeBtn = T3Kit.Ui<CCButton>("Close", root);
		return album;
	}

	static AlbumControl OpenAlbum()
	{
		TestHost.Restart("Map", 0);
		AlbumControl album = null;
		T3Kit.InScene("Map", () => album = Album());
		T3Kit.RunFrames(2);
		album.InitPic();
		album.ShowBtn = true;
		album.AddTapGestureEvent();
		return album;
	}

	static Color32 ShadeOf(Renderer photo)
	{
		return ((Texture2D)photo.material.GetTexture("_MainTex")).GetPixel(0, 0);
	}

	[Fact]
	public void TheAlbumShowsTheRecordsPhotosNewestFirstFourAPageOneInFullOnATapAndSavesACopy()
	{
		TestHost.Start();
		string[] paths = TakePhotos(6);
		AlbumControl album = OpenAlbum();
		var book = T3Kit.Get<List<MeshRenderer>>(album, "mBookPhotos");
		CCButton next = T3Kit.Get<CCButton>(album, "mNextBtn"), previous = T3Kit.Get<CCButton>(album, "mPreviousBtn");

		Assert.Equal(new[] { Shade(5), Shade(4), Shade(3), Shade(2) }, book.Select(ShadeOf));
		Assert.Equal(paths[5], book[0].GetComponent<AlbumPhotoMananger>().photoPath);
		Assert.True(next.gameObject.activeSelf && !previous.gameObject.activeSelf);

		next.OnPointerClick(null);
		T3Kit.RunFrames(20);
		Assert.Equal(new[] { Shade(1), Shade(0) }, book.Take(2).Select(ShadeOf));
		Assert.Same(Cover, book[3].material.GetTexture("_MainTex"));
		Assert.Equal(string.Empty, book[3].GetComponent<AlbumPhotoMananger>().photoPath);
		Assert.True(!next.gameObject.activeSelf && previous.gameObject.activeSelf);

		Camera camera = album.detailImage.GetComponentInParent<Camera>();
		TestHost.Get<TapGestureSignal>().Dispatch(new TapGesture { Position = camera.WorldToScreenPoint(book[0].transform.position) });
		var detail = (Texture2D)album.detailImage.texture;
		Assert.Equal((4, Shade(1)), (detail.width, (Color32)detail.GetPixel(0, 0)));
		Assert.True(album.albumShield.activeSelf);

		album.SaveImageEvent();
		T3Kit.RunFrames(20);
		string saved = Assert.Single(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "gallery")));
		var copy = new Texture2D(2, 2);
		Assert.True(copy.LoadImage(File.ReadAllBytes(saved)));
		Assert.Equal((4, Shade(1)), (copy.width, (Color32)copy.GetPixel(0, 0)));
		Assert.StartsWith("shot_", Path.GetFileName(saved));
		Assert.False(album.albumShield.activeSelf);
		Assert.Null(album.detailImage.texture);
	}

	[Fact]
	public void WithNoWebcamThereIsNothingToSwitchAndThePreviewFillsTheScreenShapedCanvas()
	{
		TestHost.Start("BirthdayCake", 0);
		PhotoCameraControl camera = null;
		RawImage preview = null;
		T3Kit.InScene("BirthdayCake", () =>
		{
			camera = T3Kit.Child(null, "PhotoCamera", typeof(PhotoCameraControl)).GetComponent<PhotoCameraControl>();
			T3Kit.Set(Object.FindObjectOfType<CakeSceneManager>(), "mCameraControl", camera);
			var canvas = T3Kit.Ui<CanvasScaler>("Canvas");
			canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1024, 768);
			T3Kit.Set(camera, "m_CanvasScaler", canvas);
			T3Kit.Set(camera, "m_selfImage", preview = T3Kit.Ui<RawImage>("Preview"));
		});
		T3Kit.RunFrames(2);
		camera.gameObject.SetActive(true);
		camera.Init();
		T3Kit.RunFrames(2);

		Assert.Null(preview.texture);
		Assert.False(camera.GetSwitchEnable());
		Assert.Equal(new Vector2(513, 385), preview.rectTransform.offsetMax);
		Assert.Equal(new Vector2(-513, -385), preview.rectTransform.offsetMin);
	}

	// The cake scenes' photo: the shot is written with its small copy and kept in the record; Download saves it to the gallery.
	[Fact]
	public void TheCakeShotIsKeptInTheRecordAndItsDownloadSavesItToTheGallery()
	{
		TestHost.Start("BirthdayCake", 1);
		GameData.Instance.CurSceneID = GameSceneID.BirthdayCake;
		GameObject popup = T3Kit.Prefab("Cake_Shot", typeof(CakeShotControl));
		T3Kit.Set(popup.GetComponent<CakeShotControl>(), "mRotationParent", T3Kit.Child(popup, "Rotation"));
		T3Kit.Set(popup.GetComponent<CakeShotControl>(), "mPhotoFinishTrans", T3Kit.Child(popup, "Finish").transform);
		T3Kit.Set(popup.GetComponent<CakeShotControl>(), "m_Picture", T3Kit.Ui<Image>("Picture", popup));
		T3Kit.Set(popup.GetComponent<CakeShotControl>(), "m_Particle", T3Kit.Ui<ParticleSystem>("Particle", popup));
		T3Kit.Ui<CCButton>("Download", popup).ButtonID = GameButtonID.Download;
		GameMainController.Instance.ShowPopup("Cake_Shot");
		T3Kit.RunFrames(5);
		string shot = Assert.Single(TestHost.Get<GameRecordStateModel>().getCakePhotoPaths());
		Assert.True(File.Exists(shot + ".png") && File.Exists(shot + "_small.png"));

		Object.FindObjectOfType<CakeShotControl>().GetComponentInChildren<CCButton>().OnPointerClick(null);
		T3Kit.RunFrames(30);
		string saved = Assert.Single(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "gallery")));
		Assert.Equal(File.ReadAllBytes(shot + ".png"), File.ReadAllBytes(saved));
		Assert.Null(Object.FindObjectOfType<CakeShotControl>());
	}
}
