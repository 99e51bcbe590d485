/*
 * Runs one ad banner as a single scene object that loads the index once and then loops: wait
 * LoopDelay seconds, fetch the next icon, hand it to DisplayAdCoroutneFunc, and wait again.
 * mStatus records which step is running. Update only acts in LoopDelay, and the download callbacks
 * move the status forward. Callers start the banner with InitAd and steer it through the static
 * AdPaused flag and the display function; while the display function is null, the cycle halts.
 */
namespace RenreRia.EmbeddedAdvertising
{
	using UnityEngine;
	using System;
	using System.Collections;
	using TabTale;
	
	public class TallenorAppShelfIconController : GameView
	{
		private enum ProcessStatus
		{
			Non,
			DataDownload,
			ImageDownload,
			ImageDisplay,
			LoopDelay,
		}
		
		public delegate IEnumerator ImageDisplayCoroutneFunc(Texture2D pNewImage);
		
		private const string mRecordUpdateTimeKey = "tallenor_ad_update_time";
		private const string mRecordUpdateVersionKey = "tallenor_ad_update_version";
		
		public static TallenorAppShelfIconController SharedController {
			get;
			private set;
		}
		
		/// <summary>
		/// Creates the controller on first use, and AddComponent runs Awake, which already sets
		/// SharedController. Repeat calls are ignored unless an earlier index load failed and reset
		/// the status to Non.
		/// </summary>
		public static void InitAd(string pUrl) {
			if(SharedController == null) {
				GameObject instanceGo = new GameObject("_AppShelfController");
				
				SharedController = instanceGo.AddComponent<TallenorAppShelfIconController>();
				SharedController.Init();
			}
			
			SharedController.StartDownloadIndexData(pUrl);
		}
		
		public static ImageDisplayCoroutneFunc DisplayAdCoroutneFunc {
			get;
			set;
		}

		public static bool AdPaused {
			get;
			set;
		}
	
		public static bool AdIsDisplaying {
			get {
				// Becomes true once any image has finished displaying and stays true afterwards.
				return SharedController != null && SharedController.mCurrImage != null;
			}
		}
		
		private TallenorAdDownloadManager mDownloadManager;
		
		private ProcessStatus mStatus;
		private bool mShouldDisplay;
		
		//indexData related
		private TallenorAdIndexData mIndexData;
		
		private TallenorAdIndexAppData mMainAppData;           //data->main_app
		
		private int mCurrAppDataIndex;                     //当前正在显示的图片在data数组里的下标
		private double mCurrLoopDelay;
		
		//appData related
		private TallenorAdIndexAppData mCurrAppData;           //当前正在显示的data数组
		//imageData related
		private Texture2D mCurrImage;                      //当前正在显示的图片
		private int mUpdateVersion;
		
		void Awake() {
			
			if(SharedController != null && SharedController != this) {
				Debug.LogWarning("sss");
				Destroy(this);
				return;
			}
			SharedController = this;
		}
		
		void Update() {
			//图片展示阶段里面轮播
			switch(mStatus) {
			case ProcessStatus.LoopDelay:
				if(AdPaused) return;
			
				// When the display function changes from null to set, the delay is cleared, so the
				// next image is fetched in this same frame.
				if(mShouldDisplay != NeedDisplay) {
					mShouldDisplay = !mShouldDisplay;
					
					//刚生效时重新开始计时
					if(mShouldDisplay) {
						mCurrLoopDelay = 0;
					}
				}
				if (!mShouldDisplay) return;
				
				if(mCurrLoopDelay > 0) {
					mCurrLoopDelay -= Time.deltaTime;
				} else {
					StartDownloadNextImage();
				}
				break;
			}
		}
		
		private void Init()
		{
			this.mDownloadManager = new TallenorAdDownloadManager();

			this.mStatus = ProcessStatus.Non;
			
			mIndexData = null;

			this.mShouldDisplay = false;

			AdPaused = false;
			 
		}
		
		private void StartDownloadIndexData(string pUrl) {
			if(mStatus != ProcessStatus.Non) {
				Debug.LogWarning(GetType() + "->StartDownloadIndexData: ad process ALREADY started.");
				return;
			}
			mStatus = ProcessStatus.DataDownload;
			StartCoroutine(mDownloadManager.DownloadIndexData(pUrl, IndexDataDownloadFinished));
			
		}
		
		private void IndexDataDownloadFinished(TallenorAdIndexData pIndexData) {
			if(pIndexData == null) {
				Debug.LogWarning(GetType() + "->IndexDataDownloadFinished: index data download failed.");
				mStatus = ProcessStatus.Non;
				return;
			}
			if(pIndexData.AppDatas == null || pIndexData.AppDatas.Count <= 0) {
				Debug.LogWarning(GetType() + "->IndexDataDownloadFinished: can NOT get app datas.");
				mStatus = ProcessStatus.Non;

				return;
			}

			mIndexData = pIndexData;

			mMainAppData = null;
			foreach(TallenorAdIndexAppData iIndexAppData in mIndexData.AppDatas) {
				// Only the first entry whose Id matches MainAppId is used. When one is found, it
				// is the only image ever shown.
				if(iIndexAppData.Id == mIndexData.MainAppId) {
					mMainAppData = iIndexAppData;
					break;
				}
			}

			SetUpdateVersion();
			// Starting at -1 makes the first pick index 0. StartLoopDelay then replaces the zero
			// delay with the feed's LoopDelay.
			mCurrAppDataIndex = -1;
			mCurrAppData = null;
			mCurrImage = null;
			mCurrLoopDelay = 0;
			
			StartLoopDelay();
		}
		
		private void SetUpdateVersion() {
			bool tSave = false;
			// The version counter rises by one whenever the feed's UpdateTime is later than the
			// stored time, or differs from it when either time fails to parse. For example, stored
			// version 2 with an older stored time gives 3, which renames every image cache path. A
			// first run stores version 0.
			if(PlayerPrefs.HasKey(mRecordUpdateTimeKey)) { 
				string lastTime = PlayerPrefs.GetString(mRecordUpdateTimeKey);
				mUpdateVersion = PlayerPrefs.GetInt(mRecordUpdateVersionKey);
				DateTime serverTime, localTime;
				if(DateTime.TryParse(lastTime, out localTime) && DateTime.TryParse(mIndexData.UpdateTime, out serverTime)) {
					if(serverTime > localTime) {
						mUpdateVersion += 1;
						tSave = true;
					}
				} else if(mIndexData.UpdateTime != lastTime) {
					mUpdateVersion += 1;
					tSave = true;
				}
			} else {
				mUpdateVersion = 0;
				tSave = true;
			}
			
			if(tSave) {
				PlayerPrefs.SetString(mRecordUpdateTimeKey, mIndexData.UpdateTime);
				PlayerPrefs.SetInt(mRecordUpdateVersionKey, mUpdateVersion);
			}
		}
		
		private void StartDownloadNextImage() {
			
			// Once the main app image has been shown, this returns at once on every call, so the
			// banner stays on that image.
			if(mMainAppData != null && mMainAppData == mCurrAppData) return;

			// With three apps, the index runs 0, 1, 2, 0, and so on.
			mCurrAppDataIndex = (++mCurrAppDataIndex) % mIndexData.AppDatas.Count;

			mCurrAppData = mMainAppData != null ? mMainAppData : mIndexData.AppDatas[mCurrAppDataIndex];

			if(mCurrAppData == null) return;
			
			mStatus = ProcessStatus.ImageDownload;
			StartCoroutine(mDownloadManager.DownloadImage(mCurrAppData.Icon, mUpdateVersion, ImageDonwloadFinished));
		}
		
		private void ImageDonwloadFinished(Texture2D pTexture) {
			// A failed image still restarts the delay, so after LoopDelay the loop moves on to the
			// next entry.
			if(pTexture == null) {
				Debug.LogWarning(GetType() + "->IndexDataDownloadFinished: image download failed.");
				mCurrAppData = null;
				StartLoopDelay();
			} else {
				StartCoroutine(DisplayImage(pTexture));
			}
		}

		bool NeedDisplay {
			get {
				return DisplayAdCoroutneFunc != null;
			}
		}

		
		private IEnumerator DisplayImage(Texture2D pTexture) {
			//进入展示阶段
			mStatus = ProcessStatus.ImageDisplay;
			
			// The image waits here while paused; Update also skips its countdown during a pause.
			while(AdPaused) {
				yield return new WaitForEndOfFrame();
			}

			if(DisplayAdCoroutneFunc != null) {
				yield return StartCoroutine(DisplayAdCoroutneFunc(pTexture));
			}

			// The previous texture is destroyed only after the display function has finished with
			// the new one.
			if(mCurrImage != null) {
				Destroy(mCurrImage);
			}
			mCurrImage = pTexture;
			StartLoopDelay();
		}

		private void StartLoopDelay() {
			mStatus = ProcessStatus.LoopDelay;
			mCurrLoopDelay = mIndexData.LoopDelay;
		}
	}
}
