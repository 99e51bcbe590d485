/*
 * Tests the map's cook book and the cake scenes' photo camera and shot popup. TakePhotos writes
 * each test photo as a full 4×4 PNG and a small 2×2 PNG in one flat colour from Shade, and stores
 * the shared path in the game record. Album and OpenAlbum then build the album's pages, photo
 * renderers and detail view in the Map scene before loading the photos and enabling taps. ShadeOf
 * reads a renderer's first pixel, so each shown photo can be matched to the one it came from. The
 * two other tests check the webcam preview with no camera present and the shot popup's record and
 * gallery copy.
 */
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
	/// <summary>
	/// The album's placeholder texture; empty slots are checked by reference with Assert.Same.
	/// </summary>
	static readonly Texture2D Cover = new Texture2D(1, 1);

	static Color32 Shade(int photo)
	{
		// The red channel is 40 × photo, so photo 5 gives 200; any index from 7 up would wrap past
		// 255 in the byte cast.
		return new Color32((byte)(40 * photo), 10, 10, 255);
	}

	/// <summary>Takes photos as the cake scenes' shot does: full and small PNGs, the path kept in the record.</summary>
	static string[] TakePhotos(int count)
	{
		var record = TestHost.Get<GameRecordStateModel>();
		for (int i = 0; i < count; i++)
		{
			// The path has no extension; ".png" and "_small.png" are appended to it, so the full
			// file is 4 pixels wide and the small one 2.
			string path = Application.persistentDataPath + "/photo" + i;
			foreach (var (suffix, size) in new[] { (".png", 4), ("_small.png", 2) })
			{
				var texture = new Texture2D(size, size);
				texture.SetPixels32(Enumerable.Repeat(Shade(i), size * size).ToArray());
				File.WriteAllBytes(path + suffix, texture.EncodeToPNG());
			}
			record.addCakePhotoPath(path);
		}
		// The test treats the last path in this array as the newest photo.
		return record.getCakePhotoPaths().ToArray();
	}

	static Renderer Photo<T>(GameObject parent, string name, float x) where T : Renderer
	{
		// The BoxCollider lets a tap hit the photo, and AlbumPhotoMananger holds the path the
		// album assigns.
		GameObject go = PrefabKit.Child(parent, name, typeof(T), typeof(BoxCollider), typeof(AlbumPhotoMananger));
		go.transform.position = new Vector3(x, 0, 5);
		T renderer = go.GetComponent<T>();
		renderer.material = new Material((Shader)null);
		return renderer;
	}

	/// <summary>The map's cook book as its scene file holds it: page, arrows, book and turning-page photos, detail view.</summary>
	static AlbumControl Album()
	{
		var album = new GameObject("CakeAlbum", typeof(AlbumControl)).GetComponent<AlbumControl>();
		PrefabKit.Set(Object.FindObjectOfType<MapSceneManager>(), "mCakeAlbum", album.gameObject);
		GameObject root = album.gameObject;
		PrefabKit.Set(album, "mAlbumPage", PrefabKit.Child(root, "Page", typeof(Animation)));
		PrefabKit.Set(album, "mNextBtn", PrefabKit.Ui<CCButton>("Next", root));
		PrefabKit.Set(album, "mPreviousBtn", PrefabKit.Ui<CCButton>("Previous", root));
		// Book photos sit at x 0, 2, 4 and 6 and turning-page photos at x 20 to 26, all at z 5.
		PrefabKit.Set(album, "mBookPhotos", Enumerable.Range(0, 4).Select(i => (MeshRenderer)Photo<MeshRenderer>(root, "Book" + i, i * 2)).ToList());
		PrefabKit.Set(album, "mPagePhotos", Enumerable.Range(0, 4).Select(i => (SkinnedMeshRenderer)Photo<SkinnedMeshRenderer>(root, "Turn" + i, 20 + i * 2)).ToList());
		PrefabKit.Set(album, "mOriTex", Cover);
		var camera = new GameObject("AlbumCamera", typeof(Camera));
		// Placing Detail under Frame under AlbumCamera lets GetComponentInParent<Camera> later
		// find the camera that projects taps.
		album.detailImage = PrefabKit.Child(PrefabKit.Child(camera, "Frame", typeof(Image)), "Detail", typeof(RawImage)).GetComponent<RawImage>();
		album.albumShield = PrefabKit.Child(root, "Shield");
		album.closeBtn = PrefabKit.Ui<CCButton>("Close", root);
		return album;
	}

	static AlbumControl OpenAlbum()
	{
		TestHost.Restart("Map", 0);
		AlbumControl album = null;
		PrefabKit.InScene("Map", () => album = Album());
		// The frames let the scene start before InitPic loads the record's photos; buttons and
		// taps are enabled afterwards.
		PrefabKit.RunFrames(2);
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
		var book = PrefabKit.Get<List<MeshRenderer>>(album, "mBookPhotos");
		CCButton next = PrefabKit.Get<CCButton>(album, "mNextBtn"), previous = PrefabKit.Get<CCButton>(album, "mPreviousBtn");

		// Six photos, newest first: page one holds photos 5 to 2, read from their small copies.
		Assert.Equal(new[] { Shade(5), Shade(4), Shade(3), Shade(2) }, book.Select(ShadeOf));
		Assert.Equal(paths[5], book[0].GetComponent<AlbumPhotoMananger>().photoPath);
		Assert.True(next.gameObject.activeSelf && !previous.gameObject.activeSelf);

		next.OnPointerClick(null);
		PrefabKit.RunFrames(20);
		// Page two holds photos 1 and 0; the other slots get the cover and an empty path, and only
		// Previous stays visible.
		Assert.Equal(new[] { Shade(1), Shade(0) }, book.Take(2).Select(ShadeOf));
		Assert.Same(Cover, book[3].material.GetTexture("_MainTex"));
		Assert.Equal(string.Empty, book[3].GetComponent<AlbumPhotoMananger>().photoPath);
		Assert.True(!next.gameObject.activeSelf && previous.gameObject.activeSelf);

		Camera camera = album.detailImage.GetComponentInParent<Camera>();
		TestHost.Get<TapGestureSignal>().Dispatch(new TapGesture { Position = camera.WorldToScreenPoint(book[0].transform.position) });
		var detail = (Texture2D)album.detailImage.texture;
		// The detail view uses the full file, 4 pixels wide, of the tapped photo 1, and the shield
		// goes up.
		Assert.Equal((4, Shade(1)), (detail.width, (Color32)detail.GetPixel(0, 0)));
		Assert.True(album.albumShield.activeSelf);

		album.SaveImageEvent();
		PrefabKit.RunFrames(20);
		// Saving writes exactly one "shot_" file to the gallery folder with the full image, then
		// hides the shield and clears the detail texture.
		string saved = Assert.Single(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "gallery")));
		var copy = new Texture2D(2, 2);
		Assert.True(copy.LoadImage(File.ReadAllBytes(saved)));
		Assert.Equal((4, Shade(1)), (copy.width, (Color32)copy.GetPixel(0, 0)));
		Assert.StartsWith("shot_", Path.GetFileName(saved));
		Assert.False(album.albumShield.activeSelf);
		Assert.Null(album.detailImage.texture);

		// Back on the first page, a photo whose preview is gone shows the cover and opens nothing.
		File.Delete(paths[5] + "_small.png");
		previous.OnPointerClick(null);
		PrefabKit.RunFrames(20);
		Assert.Same(Cover, book[0].material.GetTexture("_MainTex"));
		Assert.Equal(string.Empty, book[0].GetComponent<AlbumPhotoMananger>().photoPath);
	}

	[Fact]
	public void WithNoWebcamThereIsNothingToSwitchAndThePreviewFillsTheScreenShapedCanvas()
	{
		TestHost.Start("BirthdayCake", 0);
		PhotoCameraControl camera = null;
		RawImage preview = null;
		PrefabKit.InScene("BirthdayCake", () =>
		{
			camera = PrefabKit.Child(null, "PhotoCamera", typeof(PhotoCameraControl)).GetComponent<PhotoCameraControl>();
			PrefabKit.Set(Object.FindObjectOfType<CakeSceneManager>(), "mCameraControl", camera);
			var canvas = PrefabKit.Ui<CanvasScaler>("Canvas");
			canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1024, 768);
			PrefabKit.Set(camera, "m_CanvasScaler", canvas);
			PrefabKit.Set(camera, "m_selfImage", preview = PrefabKit.Ui<RawImage>("Preview"));
		});
		PrefabKit.RunFrames(2);
		// The camera object is activated before Init, and two more frames run before the checks.
		camera.gameObject.SetActive(true);
		camera.Init();
		PrefabKit.RunFrames(2);

		Assert.Null(preview.texture);
		Assert.False(camera.GetSwitchEnable());
		// On the 1024 × 768 canvas the preview's offsets are ±513 by ±385.
		Assert.Equal(new Vector2(513, 385), preview.rectTransform.offsetMax);
		Assert.Equal(new Vector2(-513, -385), preview.rectTransform.offsetMin);
	}

	// The cake scenes' photo: the shot is written with its small copy and kept in the record; Download saves it to the gallery.
	[Fact]
	public void TheCakeShotIsKeptInTheRecordAndItsDownloadSavesItToTheGallery()
	{
		TestHost.Start("BirthdayCake", 1);
		GameData.Instance.CurSceneID = GameSceneID.BirthdayCake;
		GameObject popup = PrefabKit.Prefab("Cake_Shot", typeof(CakeShotControl));
		// The popup prefab's fields are filled by name, as its serialized references would be.
		PrefabKit.Set(popup.GetComponent<CakeShotControl>(), "mRotationParent", PrefabKit.Child(popup, "Rotation"));
		PrefabKit.Set(popup.GetComponent<CakeShotControl>(), "mPhotoFinishTrans", PrefabKit.Child(popup, "Finish").transform);
		PrefabKit.Set(popup.GetComponent<CakeShotControl>(), "m_Picture", PrefabKit.Ui<Image>("Picture", popup));
		PrefabKit.Set(popup.GetComponent<CakeShotControl>(), "m_Particle", PrefabKit.Ui<ParticleSystem>("Particle", popup));
		PrefabKit.Ui<CCButton>("Download", popup).ButtonID = GameButtonID.Download;
		GameMainController.Instance.ShowPopup("Cake_Shot");
		PrefabKit.RunFrames(5);
		// Showing the popup alone records exactly one shot, with both its full and small files
		// written.
		string shot = Assert.Single(TestHost.Get<GameRecordStateModel>().getCakePhotoPaths());
		Assert.True(File.Exists(shot + ".png") && File.Exists(shot + "_small.png"));

		// Download is the popup's only CCButton, so GetComponentInChildren finds it.
		Object.FindObjectOfType<CakeShotControl>().GetComponentInChildren<CCButton>().OnPointerClick(null);
		PrefabKit.RunFrames(30);
		string saved = Assert.Single(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "gallery")));
		// The gallery file matches the full shot byte for byte, and the popup is gone afterwards.
		Assert.Equal(File.ReadAllBytes(shot + ".png"), File.ReadAllBytes(saved));
		Assert.Null(Object.FindObjectOfType<CakeShotControl>());
	}
}
