/*
 * Overrides the lock check so that in the WeddingCake and Drinks scenes an item is locked only
 * while the scene itself is locked; every other scene uses the base store check.
 */
using Stores;
using TabTale;
using UnityEngine;
using UnityEngine.Purchasing;

public class CakeButtonStateControl : ButtonStateControl
{
	protected override void UpdateLockState ()
	{
		GameSceneID sceneId = TabTale.Zenmenia.GameData.Instance.CurSceneID;

		if (sceneId == GameSceneID.WeddingCake || sceneId == GameSceneID.Drinks)
		{
			if (StoreData.Instance.IsSceneLocked(sceneId))
			{
				IsLocked = m_StoreData.IsItemLocked(m_ProductID, m_RVKey);
			}
			else
			{
				IsLocked = false;
			}
		}
		else
		{
			IsLocked = m_StoreData.IsItemLocked(m_ProductID, m_RVKey);
		}
	}
}
