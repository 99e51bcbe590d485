/*
 * Answers which scenes and items are locked. A product counts as bought when the SDK's inventory
 * holds it (the store and restore put quantity 1 there) or when the full version is held. Drinks,
 * Photo, WeddingCake and Party each need their own product; Party also opens while the daily lock
 * of DailySceneLockData has run out. An item stays locked until its product is bought or the game
 * itself releases its rewarded-video key for this session through AddTempRelease.
 */
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia;

public class StoreConfigData
{
	//商店商品key
	public string id;

	//购买后解锁的场景
	public GameSceneID sceneId;

	public StoreConfigData(string pId, GameSceneID pSceneId)
	{
		id = pId;
		sceneId = pSceneId;
	}
}

public class StoreData
{
	private static StoreData _this;

	/// <summary>
	/// The one shared instance; the game context binds this same object for [Inject], so the
	/// temporary releases are seen by both paths.
	/// </summary>
	public static StoreData Instance
	{
		get
		{
			if (_this == null)
			{
				_this = new StoreData();
			}
			return _this;
		}
	}

	public Dictionary<GameProductID, StoreConfigData> m_ConfigData = new Dictionary<GameProductID, StoreConfigData>();

	private List<string> m_TempReleaseKeys = new List<string>();

	public StoreData()
	{
		AddConfig(GameProductID.FullVersion, GameSceneID.None);
		AddConfig(GameProductID.AllItems, GameSceneID.None);
		AddConfig(GameProductID.NoAds, GameSceneID.None);
		AddConfig(GameProductID.Drinks, GameSceneID.Drinks);
		AddConfig(GameProductID.Photo, GameSceneID.Photo);
		AddConfig(GameProductID.WeddingCake, GameSceneID.WeddingCake);
		AddConfig(GameProductID.Party, GameSceneID.Party);
	}

	private void AddConfig(GameProductID pId, GameSceneID pSceneId)
	{
		m_ConfigData.Add(pId, new StoreConfigData(pId.ToString().ToLower(), pSceneId));
	}

	/// <summary>
	/// What the booted SDK's inventory holds; read each time, so it follows the live context.
	/// </summary>
	private InventoryStateModel Inventory
	{
		get { return CCTool.GetInstance<InventoryStateModel>(); }
	}

	public string GetProductKey(GameProductID pId)
	{
		return m_ConfigData[pId].id;
	}

	private bool HasProduct(GameProductID pId)
	{
		return Inventory.GetQuantity(GetProductKey(pId)) > 0;
	}

	public bool IsPurchased(GameProductID pId)
	{
		return HasProduct(GameProductID.FullVersion) || HasProduct(pId);
	}

	public bool IsSceneLocked(GameSceneID pSceneId)
	{
		foreach (KeyValuePair<GameProductID, StoreConfigData> pair in m_ConfigData)
		{
			if (pair.Value.sceneId != pSceneId || pSceneId == GameSceneID.None)
			{
				continue;
			}
			if (IsPurchased(pair.Key))
			{
				return false;
			}
			// 每日锁定场景:倒计时结束后免费开放
			return pSceneId != GameSceneID.Party || !DailySceneLockData.Instance.IsReady();
		}
		return false;
	}

	public bool IsCurSceneLock
	{
		get { return IsSceneLocked(GameData.Instance.CurSceneID); }
	}

	public bool IsItemLocked(GameProductID pId, string pRVKey)
	{
		return !IsPurchased(pId) && !m_TempReleaseKeys.Contains(pRVKey);
	}

	/// <summary>
	/// Opens one item for the rest of this session, after the game has seen its rewarded video.
	/// </summary>
	public void AddTempRelease(string pRVKey)
	{
		if (!m_TempReleaseKeys.Contains(pRVKey))
		{
			m_TempReleaseKeys.Add(pRVKey);
		}
	}

	/// <summary>
	/// Once the full version is held, every product it contains is put into the inventory too.
	/// </summary>
	public void CheckFullversion()
	{
		if (!HasProduct(GameProductID.FullVersion))
		{
			return;
		}
		foreach (StoreConfigData config in m_ConfigData.Values)
		{
			Inventory.SetQuantity(config.id, 1);
		}
	}
}
