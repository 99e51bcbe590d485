/*
 * Loader that carries a scene change through an empty scene. Start runs LoadScene, which clears
 * the static scene references, disables touch and loads "Empty". It then stops sound and may show
 * an interstitial ad, waiting for its close result. Next it loads the scene for CurSceneID and
 * waits while GameKeepTransitionSignal holds the transition. Finally it re-enables touch,
 * dispatches GameLoadLevelFinishedSignal, which starts CCSceneBase.OnLoadingFinished, and destroys
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using TabTale;
using TabTale.Published;
using TabTale.Publishing;
using TabTale.Zenmenia;


/// <summary>
/// 场景切换过度Loader
/// </summary>
public class SceneSwitchControl : GameView
{
	const string targetSceneTransitionResName = "LocalFramework/UI Scene Transition";
	bool mIsInterstitlaAdClosed = false;


	bool m_SoundEnable;

	[Inject] public LocationClosedSignal interstitialAdResultSignal { get; set; } 
	[Inject] public ILocationManager locationManager{ get; set; }

	[Inject]
	public GameData m_GameData {get;set;}

	[Inject]
	public GameKeepTransitionSignal m_KeepSignal {get;set;}

	[Inject]
	public GameLoadLevelFinishedSignal m_FishedSignal {get;set;}

	[Inject]
	public GameRecordStateModel recordStateModel {get;set;}


	public static SceneSwitchControl Create()
	{
		return CCLoad.Load<SceneSwitchControl>(targetSceneTransitionResName,null);
	}

	protected override void AddListeners ()
	{
		base.AddListeners ();
		interstitialAdResultSignal.AddListener(OnInterstitialAdResutl);
	}
	protected override void RemoveListeners ()
	{
		interstitialAdResultSignal.RemoveListener(OnInterstitialAdResutl);
		base.RemoveListeners();
	}

	private bool m_OnKeepTransition = false;



	protected override void Start ()
	{
		base.Start ();
		StartCoroutine(LoadScene());
	}

	IEnumerator LoadScene()
	{
		GameMainController.SceneManager = null;
		GameMainController.Canvas_UI = null;
		GameMainController.UICamera = null;

		// Kept alive so that this coroutine survives both level loads.
		DontDestroyOnLoad(gameObject);

		// Subscribed before loading, so the new scene can hold the transition by sending true.
		m_KeepSignal.AddListener(OnKeepTransition);
		
		GameMainController.SceneStaus = SceneStatus.Ready;
		GameMainController.Instance.SetTouchEnable(false);
		Application.LoadLevel("Empty");
		while(Application.isLoadingLevel)
		{
			yield return new WaitForEndOfFrame();
		}
	
		yield return new WaitForSeconds(0.5f);

		CCSound.StopSound();
		Resources.UnloadUnusedAssets();

		if(GetInsterstitialEnable() == true)
		{
			yield return new WaitForSeconds(0.5f);
			yield return ShowInsterstitial();
			yield return new WaitForSeconds(0.5f);
		}


		string name = m_GameData.CurSceneID.GetSceneName();
		Application.LoadLevel(name);

		while(Application.isLoadingLevel)
		{
			yield return new WaitForEndOfFrame();
		}
		while(m_OnKeepTransition)
		{
			yield return new WaitForEndOfFrame();
		}
		Resources.UnloadUnusedAssets();

		yield return new WaitForEndOfFrame();

		if (EventSystem.current != null)
		{
			// Half a centimetre in pixels. Screen.dpi divided by 2.54 gives pixels per centimetre,
			// so 320 dpi gives 62.99, truncated to 62.
			EventSystem.current.pixelDragThreshold = (int)(0.5f * Screen.dpi / 2.54f);
		}

		GameMainController.SceneStaus = SceneStatus.Play;
		GameMainController.Instance.SetTouchEnable(true);

		// Dispatched only after the status is Play and touch is back on.
		m_FishedSignal.Dispatch();

		// The keep listener is removed before the object is destroyed.
		m_KeepSignal.RemoveListener(OnKeepTransition);
		Destroy(gameObject);
	}

	[Inject]
    public GameRecordStateModel m_Record { get; set; }

	bool GetInsterstitialEnable()
	{
        // No ad is shown during the first-time flows while GameDuration is under 3, after a NoAds
        // purchase, or when the transition placement is not ready.
        bool pFirstFlow = m_Record.FirstTimeFlow1 || m_Record.FirstTimeFlow2;
        if (pFirstFlow && CCBehavior.GameDuration < 3) return false;

		bool isPurchase = StoreData.Instance.IsPurchased(GameProductID.NoAds);


		if (isPurchase)
			return false;

		if (!locationManager.IsReady(ApplicationLocation.SceneTransitions))
			return false;

		return true;
	}

	IEnumerator ShowInsterstitial()
	{
		mIsInterstitlaAdClosed = false;
		Debug.LogWarning("Test : Insterstitial Start !!!");
		locationManager.Show(ApplicationLocation.SceneTransitions);
		// Waits frame by frame until OnInterstitialAdResutl reports that the ad has closed.
		while(!mIsInterstitlaAdClosed)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	void OnInterstitialAdResutl(LocationResult pLocationResult)
	{
		Debug.LogWarning("Test : OnInterstitialAdResutl is : "+pLocationResult);
		// A close result for either the interstitial location or the transition location ends the
		// wait.
		if( pLocationResult.location == ApplicationLocation.Interstitial ||
		    pLocationResult.location == ApplicationLocation.SceneTransitions)
		{
			Debug.LogWarning("Test : Insterstitial End !!!");
			mIsInterstitlaAdClosed = true;
		}
	}

	void OnKeepTransition(bool value)
	{
		// While this is true, LoadScene stays on the loaded scene before it finishes.
		m_OnKeepTransition = value;
	}
}
