/*
 * Looks up the game's texts by key in Resources/Localization.txt, one "key=text" pair per line,
 * read once on first use. A key the file does not hold comes back as itself, so a missing text
 * shows its key on screen.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameLocalization
{
	private const string FileName = "Localization";

	private static Dictionary<string, string> mTexts;

	public static string Get(string pKey)
	{
		if (mTexts == null)
		{
			Load();
		}
		string tText;
		return mTexts.TryGetValue(pKey, out tText) ? tText : pKey;
	}

	private static void Load()
	{
		mTexts = new Dictionary<string, string>();
		TextAsset tAsset = Resources.Load<TextAsset>(FileName);
		if (tAsset == null)
		{
			Debug.LogError("GameLocalization: " + FileName + " is null");
			return;
		}
		foreach (string tLine in tAsset.text.Split('\n'))
		{
			int tIndex = tLine.IndexOf('=');
			if (tIndex > 0)
			{
				mTexts[tLine.Substring(0, tIndex).Trim()] = tLine.Substring(tIndex + 1).Trim();
			}
		}
	}
}
