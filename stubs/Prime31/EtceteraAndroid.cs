// Stand-in for Prime31's Etcetera plugin: there is no web view here, so showWebView logs the address and opens nothing;
// there is no device photo gallery, so saveImageToGallery copies the image into the `gallery` folder of the persistent
// data folder and answers whether the copy was made (false when the path holds no file).
using System.IO;
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showWebView(string url)
	{
		Debug.Log("EtceteraAndroid.showWebView stand-in: " + url + " (no web view opened)");
	}

	public static bool saveImageToGallery(string existingImagePath, string title)
	{
		if (!File.Exists(existingImagePath))
		{
			return false;
		}
		string gallery = Path.Combine(Application.persistentDataPath, "gallery");
		Directory.CreateDirectory(gallery);
		File.Copy(existingImagePath, Path.Combine(gallery, title + Path.GetExtension(existingImagePath)), true);
		return true;
	}
}
