/*
 * Plain data classes that LitJson fills from the global and category JSON files; the global holder
 * lists category entries, and the model, material and image holders each pair an asset path with
 * an asset bundle path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TallenorDressAssetsGlobalHolder
{
	public int version;

	/// <summary>
	/// LitJson maps JSON keys to member names, so this field's name must match the key exactly as
	/// spelled.
	/// </summary>
	public List<TallenorDressCategoryConfigHolder> dessCategoryHoldersList = new List<TallenorDressCategoryConfigHolder>();
}

[Serializable]
public class TallenorDressCategoryConfigHolder
{
	public AssetCategoryType categoryType;

	public string dressName = "testCategoryName";

	public string jsonFilePathByLocal = string.Empty;

	public string jsonFilePathByServer = string.Empty;

	public List<TallenorAssetsHolder> assetsHolderList = new List<TallenorAssetsHolder>();

	#region Inspector serialization

	// Foldout for inspector
	public bool foldOut = true;

	#endregion
}

[Serializable]
public class TallenorModelAssetsHolder
{
	public string fbxPath = string.Empty;

	public string assetBundlePath = string.Empty;

	public List<TallenorMaterialAssetsHolder> materialHolderList = new List<TallenorMaterialAssetsHolder>();
}

[Serializable]
public class TallenorMaterialAssetsHolder
{
	public string materialPath = string.Empty;

	public string assetBundlePath = string.Empty;
}

[Serializable]
public class TallenorImageAssetsHolder
{
	public string imagePath = string.Empty;

	public string assetBundlePath = string.Empty;
}
