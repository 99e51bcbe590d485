/*
 * Fetches the ad index JSON and icon images over WWW, caching each in the temporary cache folder
 * so later runs can load from disk. Both methods are coroutines that report through a callback,
 * passing null when every source fails. The controller starts them with StartCoroutine and moves
 * its own state forward in those callbacks.
 */
namespace RenreRia.EmbeddedAdvertising {
	using UnityEngine;
	using System.Collections;

	internal class TallenorAdDownloadManager {
		public TallenorAdDownloadManager() {
			
		}
		
		public IEnumerator DownloadIndexData(string pUrl, System.Action<TallenorAdIndexData> pEndAction) {
			string tUrlLocaltion = null;
			TallenorAdIndexData indexData = null;
			// The cache file name comes from the URL's file name, so two feeds with the same file
			// name share one cache file.
			string cachePath = Application.temporaryCachePath + "/" + System.IO.Path.GetFileNameWithoutExtension(pUrl) + "_" + System.IO.Path.GetExtension(pUrl);
			if(System.IO.File.Exists(cachePath)) {
				// Set only when a cache file already exists before this call; otherwise the
				// fallback read below is skipped.
				tUrlLocaltion = RenreRia.GlobalCommon.TallenorPlatformSpecialSettings.LocalPathProtocalHeader + cachePath;
			}
			
			//网络可用则重新下载index.json 更新本地的数据
			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
				using(WWW www = new WWW(pUrl)) {
					yield return www;
					if(!string.IsNullOrEmpty(www.error)) {
						Debug.LogWarning(GetType() + "->DownloadIndexData: www error [" + www.error + "]");
					} else {
						Boomlagoon.JSON.JSONObject jo = Boomlagoon.JSON.JSONObject.Parse(www.text);
						if(jo == null) {
							Debug.LogWarning( www.text);
							Debug.LogWarning(GetType() + "->DownloadIndexData: json parse failed.");
						} else {
							indexData = TallenorAdIndexData.PhaseData(jo);
							if(indexData == null) {
								Debug.LogWarning(GetType() + "->DownloadIndexData: index data parse failed.");
							} else {
								// The raw bytes are cached only after they parse into valid index
								// data, so a broken response never replaces a good cache.
								System.IO.File.WriteAllBytes(cachePath, www.bytes);
							}
						}
					}
				}
			}
			
			//网络不可用读取缓存文件
			if(indexData == null && !string.IsNullOrEmpty(tUrlLocaltion)) {
				using(WWW www = new WWW(tUrlLocaltion)) {
					yield return www;
					if(!string.IsNullOrEmpty(www.error)) {
						Debug.LogWarning(GetType() + "->DownloadIndexData: www error [" + www.error + "]");
					} else {
						Boomlagoon.JSON.JSONObject jo = Boomlagoon.JSON.JSONObject.Parse(www.text);
						if(jo == null) {
							Debug.LogWarning(www.text);
							Debug.LogWarning(GetType() + "->DownloadIndexData: json parse failed.");
						} else {
							indexData = TallenorAdIndexData.PhaseData(jo);
							if(indexData == null) {
								Debug.LogWarning(GetType() + "->DownloadIndexData: index data parse failed.");
							}
						}
					}
				}
			}
			// The callback runs once, with null when neither the network nor the cache gave
			// parsable data.
			if(pEndAction != null) {
				pEndAction.Invoke(indexData);
			}
		}
	
		public IEnumerator DownloadImage(string pUrl, int pVersion, System.Action<Texture2D> pEndAction) {
			Texture2D texture = null;
			
			// The version is part of the file name, so raising it (icon.png at version 3 becomes
			// icon_3.png) misses the old cache and forces a fresh download.
			string cachePath = Application.temporaryCachePath + "/" +     System.IO.Path.GetFileNameWithoutExtension(pUrl) + "_" + pVersion + System.IO.Path.GetExtension(pUrl);
			if(System.IO.File.Exists(cachePath)) {
				pUrl = RenreRia.GlobalCommon.TallenorPlatformSpecialSettings.LocalPathProtocalHeader + cachePath;
			}
			
			using(WWW www = new WWW(pUrl)) {
				yield return www;
				if(!string.IsNullOrEmpty(www.error)) {
					Debug.LogWarning(GetType() + "->DownloadIndexData: www error [" + www.error + "]");
				} else {
					texture = www.textureNonReadable;

					//把下载的广告位图片存到本地缓存中便于下一次进入游戏时快速加载
					System.IO.File.WriteAllBytes(cachePath, www.bytes);
				}
			}
			
			if(pEndAction != null) {
				pEndAction.Invoke(texture);
			}
		}
	}
}
