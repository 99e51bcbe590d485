/*
 * Waits frame by frame until the asset manager reports it is ready, logging the frame count, then
 * logs whether the suit category is missing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestLoadAssets : MonoBehaviour
{
	void Start ()
	{
		StartCoroutine (StartLoadAssets ());
	}

	private IEnumerator StartLoadAssets ()
	{
		float pTime = 0;
		while (true) {
			if(TallenorAssetsManager.instance.GlobalConfigInit)
			{
				break;
			}

			Debug.LogWarning("init fame " + pTime);

			yield return new WaitForEndOfFrame();

			pTime ++;
		}

		Debug.LogWarning("xxx " + (TallenorAssetsManager.instance.GetTargetCategoryHolder (AssetCategoryType.DU_Suit) == null));
	}
}
