/*
 * Loads a global JSON config from the streaming-assets folder, then starts one coroutine per
 * category file it lists, so all category files load at once. Each finished file replaces its own
 * slot in the category list and adds its asset holders to an id dictionary and a flat list. Every
 * coroutine, failed or not, counts down a shared pending counter. The ready flag is set only when
 * that counter reaches zero with no failure, so callers poll GlobalConfigInit before using the
 * lookups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class TallenorAssetsManager : MonoBehaviour
{
	private const string asssetsGlobalConfigFilePath = "/assets_config/TallenorDressAssetsHolder.json";
	private const string asssetsGlobalConfigFilePathByServer = "www.assets-server.example/";

	private bool haveFailedFile;

	private float timeCount;

	private int initFileCount;

	private bool globalConfigInit;

	private List<TallenorDressCategoryConfigHolder> allCategoryConfigList = new List<TallenorDressCategoryConfigHolder> ();

	private Dictionary<string,TallenorAssetsHolder> allTallenorAssetsHoldersDic = new Dictionary<string, TallenorAssetsHolder> ();

	private List<TallenorAssetsHolder> allTallenorAssetsHoldersList = new List<TallenorAssetsHolder>();

	private static TallenorAssetsManager assetsManager = null;

	/// <summary>
	/// When the manager is made through instance, Awake runs inside AddComponent before the static
	/// field is assigned, so that first component passes the check and starts loading.
	/// </summary>
	private void Awake ()
	{
		if (assetsManager != null && assetsManager != this) 
		{
			Destroy (this);
			return;
		}

		assetsManager = this;

		DontDestroyOnLoad (this);

		StartCoroutine (InitConfigFiles ());
	}

	public static TallenorAssetsManager instance 
	{
		get
		{
			if(assetsManager == null)
			{
				GameObject pInstance = new GameObject ("TallenorAssetsManager");

				assetsManager = pInstance.AddComponent<TallenorAssetsManager>();
			}

			return assetsManager;
		}
	}

	private string platformPath
	{
		get
		{
			if(Application.platform == RuntimePlatform.WindowsPlayer)
				return Application.dataPath + "/Raw";
			else if(Application.platform == RuntimePlatform.Android)
				return "jar:file://" + Application.dataPath + "!/assets";
			else
				return "file://" + Application.dataPath +"/StreamingAssets";
		}
	}

	private string headerString
	{
		get
		{
			return Application.platform == RuntimePlatform.Android ? string.Empty : "file://";
		}
	}

	private IEnumerator InitConfigFiles ()
	{
		timeCount = Time.unscaledTime;

		string pGlobalJsonPath = headerString + Application.streamingAssetsPath + asssetsGlobalConfigFilePath;

		WWW pWWW = new WWW (pGlobalJsonPath);
		yield return pWWW;

		if(!string.IsNullOrEmpty(pWWW.error))
		{
			Debug.LogWarning("TallenorAssetsManager -> InitConfigFiles : " + pWWW.error);
			// If the global file fails, no category loads and the ready flag stays false.
			yield break;
		}

		TallenorDressAssetsGlobalHolder pGlobalHolder = JsonMapper.ToObject<TallenorDressAssetsGlobalHolder>(pWWW.text);

		allCategoryConfigList = pGlobalHolder.dessCategoryHoldersList;

		// Set before any category coroutine starts; with an empty category list no coroutine runs,
		// ProcessFileInit is never called and the ready flag stays false.
		initFileCount = allCategoryConfigList.Count;

		for(int i = 0; i < allCategoryConfigList.Count; i++)
		{
			string pJsonPath = headerString + Application.streamingAssetsPath + allCategoryConfigList[i].jsonFilePathByLocal;

			// The index lets each result land in its own slot whatever order the loads finish in.
			StartCoroutine (InitCategoryConfigFile (pJsonPath, i));
		}
	}

	private IEnumerator InitCategoryConfigFile (string pFilePath, int pIndex)
	{
		WWW pWWW = new WWW (pFilePath);
		yield return pWWW;

		if(!string.IsNullOrEmpty(pWWW.error))
		{
			Debug.LogWarning("path: " + pFilePath + " " + pWWW.error);

			// A failed file still counts down, but this flag keeps the ready flag false from then
			// on.
			haveFailedFile = true;

			ProcessFileInit ();

			yield break;
		}

		allCategoryConfigList[pIndex] = JsonMapper.ToObject<TallenorDressCategoryConfigHolder>(pWWW.text);

		foreach(TallenorAssetsHolder pAssetsHolder in allCategoryConfigList[pIndex].assetsHolderList)
		{
			// Files finish in any order, so when two files share an id, the one that loads first
			// wins and later duplicates are dropped.
			if(!allTallenorAssetsHoldersDic.ContainsKey(pAssetsHolder.id))
			{
				allTallenorAssetsHoldersDic.Add(pAssetsHolder.id, pAssetsHolder);

				allTallenorAssetsHoldersList.Add(pAssetsHolder);
			}
		}

		ProcessFileInit ();
	}

	private void ProcessFileInit ()
	{
		// With three files the counter goes 3, 2, 1, 0; only the call that reaches 0 can set the
		// flag, and only if no file failed.
		initFileCount--;

		if (haveFailedFile || initFileCount > 0)
		{
			return;
		}

		globalConfigInit = true;
	}

	public bool GlobalConfigInit
	{
		get
		{
			return globalConfigInit;
		}
	}

	public List<TallenorDressCategoryConfigHolder> AllAssetsCategoryHolderList
	{
		get
		{
			return allCategoryConfigList;
		}
	}

	public TallenorDressCategoryConfigHolder GetTargetCategoryHolder (AssetCategoryType pType)
	{
		TallenorDressCategoryConfigHolder pTargetCategoryHolder = null;

		// Returns the first category of that type, or null; until its file loads, a slot still
		// holds the entry read from the global file.
		for (int i = 0; i < allCategoryConfigList.Count; i++) 
		{
			if(allCategoryConfigList[i].categoryType == pType)
			{
				pTargetCategoryHolder = allCategoryConfigList[i];

				break;
			}
		}

		return pTargetCategoryHolder;
	}

	public TallenorAssetsHolder GetTallenorAssetsHolderById (string pTargetId)
	{
		if(!allTallenorAssetsHoldersDic.ContainsKey(pTargetId))
		{
			return null;
		}

		return allTallenorAssetsHoldersDic[pTargetId];
	}

	public TallenorAssetsHolder GetTallenorAssetsHolderByType (AssetCategoryType pType)
	{
		TallenorDressCategoryConfigHolder pCategoryConfigHolder = GetTargetCategoryHolder (pType);
		// Null when the category is missing or has no assets; otherwise its first asset.
		if(pCategoryConfigHolder == null || pCategoryConfigHolder.assetsHolderList.Count < 1)
		{
			return null;
		}

		return pCategoryConfigHolder.assetsHolderList[0];
	}

	public List<TallenorAssetsHolder> GetAllTallenorAssetsHolders
	{
		get
		{
			return allTallenorAssetsHoldersList;
		}
	}
}
