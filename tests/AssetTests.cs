// The asset manager (job 16): TallenorAssetsManager reads its streaming-assets index and category files with LitJson.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AssetTests
{
	[Fact]
	public void ShippedConfigLoadsAndTheLoaderSceneFindsTheSuits()
	{
		TestHost.Start();
		new GameObject("loader").AddComponent<TestLoadAssets>();
		// Five frames let the loader component and the manager run their startup.
		EngineHost.RunFrames(5);

		var manager = TallenorAssetsManager.instance;
		Assert.True(manager.GlobalConfigInit);
		// The log line is compared exactly as the game writes it.
		Assert.Contains("Warning: xxx False", TestHost.Log);
		// The shipped config yields seven holders. Lookups by an unknown id, or by a category with
		// no holder, return null rather than throwing.
		Assert.Equal(7, manager.GetAllTallenorAssetsHolders.Count);
		Assert.Equal(3, manager.GetTallenorAssetsHolderById("suit_003").index);
		Assert.Equal("suit_001", manager.GetTallenorAssetsHolderByType(AssetCategoryType.DU_Suit).id);
		Assert.Null(manager.GetTallenorAssetsHolderById("nothing"));
		Assert.Null(manager.GetTallenorAssetsHolderByType(AssetCategoryType.DU_Bib));
	}

	/// <summary>Runs the manager on a streaming-assets folder of its own: a global file listing `listed` (null: no global file),
	/// beside one.json (ids x1, x2) and two.json (ids x2, x3); names not written stand for missing files.</summary>
	[Theory]
	[InlineData("one,two", true, "x1,x2,x3")]
	[InlineData("one,missing", false, "x1,x2")]
	[InlineData("", false, "")]
	[InlineData(null, false, "")]
	public void ReadyOnlyWhenEveryListedFileLoadsAndTheFirstOfAnIdWins(string listed, bool ready, string ids)
	{
		// A GUID folder under the temp path keeps each case's files apart.
		string root = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")) + "/";
		string config = Path.Combine(root, "StreamingAssets", "assets_config");
		Directory.CreateDirectory(config);
		File.WriteAllText(Path.Combine(config, "one.json"), Category(111, "x1", "x2"));
		File.WriteAllText(Path.Combine(config, "two.json"), Category(112, "x2", "x3"));
		if (listed != null)
		{
			// RemoveEmptyEntries turns "" into an empty category list, while null writes no global
			// file at all. Both cases end not ready, with no holders.
			string list = string.Join(",", listed.Split(',', StringSplitOptions.RemoveEmptyEntries)
				.Select(n => "{\"categoryType\":0,\"jsonFilePathByLocal\":\"/assets_config/" + n + ".json\"}"));
			File.WriteAllText(Path.Combine(config, "TallenorDressAssetsHolder.json"), "{\"version\":1,\"dessCategoryHoldersList\":[" + list + "]}");
		}
		TestHost.Start();
		object baseDir = AppContext.GetData("APP_CONTEXT_BASE_DIRECTORY");
		// The base directory is pointed at the temp root so the StreamingAssets folder built above
		// is the one read; the finally block restores it for other tests.
		AppContext.SetData("APP_CONTEXT_BASE_DIRECTORY", root);
		try
		{
			var manager = TallenorAssetsManager.instance;
			EngineHost.RunFrames(5);

			Assert.Equal(ready, manager.GlobalConfigInit);
			// "one,missing" still loads x1 and x2 from one.json but never becomes ready, because a
			// listed file failed to load.
			Assert.Equal(ids, string.Join(",", manager.GetAllTallenorAssetsHolders.Select(h => h.id)));
			if (ids != "")
			{
				// x2 is in both files; its category must come from one.json, the first one listed.
				Assert.Equal(AssetCategoryType.DU_Bib, manager.GetTallenorAssetsHolderById("x2").categoryType);
			}
		}
		finally
		{
			AppContext.SetData("APP_CONTEXT_BASE_DIRECTORY", baseDir);
		}
	}

	static string Category(int type, string id1, string id2)
	{
		// Both holders carry the file's categoryType, with indexes 1 and 2.
		return "{\"categoryType\":" + type + ",\"assetsHolderList\":[{\"categoryType\":" + type + ",\"index\":1,\"id\":\"" + id1
			+ "\"},{\"categoryType\":" + type + ",\"index\":2,\"id\":\"" + id2 + "\"}]}";
	}
}
