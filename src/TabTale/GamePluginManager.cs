/*
 * The game's door to the device plug-ins: it runs their coroutines and holds the per-device
 * flips of the camera picture (1 keeps an axis, -1 mirrors it). A runtime permission exists only
 * on Android; elsewhere the request answers granted on the next frame.
 */
using System;
using System.Collections;
using UnityEngine;

namespace TabTale
{
	public class GamePluginManager : MonoBehaviour
	{
		public float FrontCamScaleXReverse = 1;
		public float FrontCamScaleYReverse = 1;
		public float BackCamScaleXReverse = 1;
		public float BackCamScaleYReverse = 1;

		void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		public IEnumerator RequestPremission(string pPermission, string pRationale, Action<bool> pResult)
		{
			yield return null;
			bool tGranted = Application.platform != RuntimePlatform.Android;
			if (!tGranted)
			{
				Debug.LogWarning("GamePluginManager: " + pPermission + " not granted. " + pRationale);
			}
			if (pResult != null)
			{
				pResult(tGranted);
			}
		}
	}
}
