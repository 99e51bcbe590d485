/*
 * Acts as the scene-wide hub that other code reaches through the static Instance set in Start. It
 * holds the scene status and broadcasts each change through an injected signal, switches touch
 * input through the screen mask and gesture component, and queues popups with the injected
 * modality manager. It also finds the UI camera, UI canvas, scene manager and guide by tag or type
 * the first time they are read. Start decides whether interstitials may show, blocking them for
 * the first 180 seconds of session one, and attaches the behaviour tracker. The helper classes
 * below add animation waits based on clip length, grey darkening of UI images, and an analytics
 * wrapper that turns scene ids and key/value pairs into named events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameMainController : TabTale.GameView
{
	/// <summary>
	/// Assigned in Start, not Awake, so every static accessor below throws a NullReferenceException
	/// if it is reached before this component has started.
	/// </summary>
	public static GameMainController Instance;

	private Transform canvasDialogTrans;
    /// <summary>
    /// Static cache for the Guide property; once created it is never rebuilt by this class's code.
    /// </summary>
    private static CCGuideManager m_Guide = null;
	
	[SerializeField]
	private ScreenMaskControl m_ScreenMask;
	[SerializeField]
	private FingerGestures m_FingerGestures;
	
    
    [Inject]
    public TabTale.Zenmenia.GameRecordStateModel gameRecord {get; set;}
    /// <summary>
    /// Reaches the injected record through Instance, so it works only after Start has assigned
    /// Instance and injection has filled gameRecord.
    /// </summary>
    public static TabTale.Zenmenia.GameRecordStateModel Record {get {return Instance.gameRecord;} }
	
	[Inject]
    public TabTale.Zenmenia.GameData gameData {get; set;}

	[Inject]
	public TabTale.NetworkCheck networkCheck {get;set;}

	[Inject]
	public TabTale.IModalityManager m_PopManager{get;set;}

	[Inject]
	public TabTale.IRateUsService m_RateusService{get;set;}

	//set scene status
	protected static SceneStatus m_SceneStaus = SceneStatus.Play;
	[Inject]
	public SceneStatusChangedSingal m_StatusChangedSignal{get;set;}

    /// <summary>
    /// Setting always dispatches the signal, even when the new value equals the old one, so
    /// listeners must tolerate repeated values.
    /// </summary>
    public static SceneStatus SceneStaus
    {
    	set { 
    		m_SceneStaus = value;
    		Instance.m_StatusChangedSignal.Dispatch(value);
    	}
    	get {
    		return m_SceneStaus;
    	}
    }

    /// <summary>
    /// Returns false only in Play and true for every other status.
    /// </summary>
    public static bool StatusEnableTouch()
    {
    	return SceneStaus==SceneStatus.Play?false:true;
    }

	protected override void AddListeners ()
	{
		base.AddListeners ();
	}

	protected override void RemoveListeners ()
	{
		base.RemoveListeners ();
	}

	protected override void Start ()
	{
		// Instance is set before base.Start, so anything the base start-up reaches can already use
		// the static accessors.
		Instance = this;
		base.Start ();
        
		gameData.AppIsNewInstalled = gameRecord.AppIsNewInstalled;
		Debug.LogWarning("Is App New Installed ? " + gameData.AppIsNewInstalled + " Current Version : "+gameRecord.AppVersion);
		// Interstitials are allowed by default; in the first session they are switched off, and
		// the coroutine turns them back on after 180 seconds of game time.
		shouldShowInsterstitial = true;
		if(CCBehavior.SessionNumber == 1)
		{
			shouldShowInsterstitial = false;
			 StartCoroutine(LimitInsterstitialShow());
		}
		gameData.Init();

		// Runs last, after the interstitial check above has already read CCBehavior.SessionNumber.
		AddBehavior();
 
	}
	void OnApplicationQuit()
	{
		SendAppClosedFlurry();
	}

	/// <summary>
	/// Both quitting and going to the background report a close, so a session that is paused and
	/// then quit can send two close events.
	/// </summary>
	void OnApplicationPause(bool isPause)
	{
		if(isPause)
		{
			SendAppClosedFlurry();
		}
	}

	private void SendAppClosedFlurry()
	{
		// Returns early when no scene manager exists; the SceneManager getter searches with
		// FindObjectOfType each time its cached field is null.
		if(SceneManager == null)
		{
			return;
		}
		SceneManager.AppClosedFlurry();
	}

	private string indicatorText = string.Empty;
	private bool mIndicatorIsShowing = false;

	/// <summary>
	/// The flag makes repeated starts do nothing: a second call while the indicator is showing is
	/// ignored and keeps the first text.
	/// </summary>
	public void StartActivityIndicator(string pIndicatorText)
	{
		if(mIndicatorIsShowing == true)
		{
			return;
		}
		mIndicatorIsShowing = true;
		indicatorText = pIndicatorText;
		Handheld.SetActivityIndicatorStyle (AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator ();
		
	}

	/// <summary>
	/// Mirrors StartActivityIndicator: only a showing indicator is stopped, so unmatched stop calls
	/// are ignored.
	/// </summary>
	public void StopActivityIndicator()
	{
		if(mIndicatorIsShowing == false)
		{
			return;
		}
		mIndicatorIsShowing = false;
		indicatorText = string.Empty;
		Handheld.StopActivityIndicator ();
	}
	public bool IsUITouched {
		get {
			// On Android and iOS the check uses the first touch's finger id; on other platforms it
			// uses the mouse pointer.
			return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ? UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject (Input.GetTouch (0).fingerId) : UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject ();		
		}
	}

	public bool shouldShowInsterstitial{ get; set;}

	/// <summary>
	/// Checks once per frame end until the deadline passes; Time.time is scaled time, so while
	/// PauseGame holds timeScale at 0 the 180-second wait does not advance.
	/// </summary>
	IEnumerator LimitInsterstitialShow()
	{
		var limitTime = Time.time + 180;
		while(limitTime > Time.time)
		{
			yield return new WaitForEndOfFrame();
		}
		shouldShowInsterstitial = true;
	}

    // Scene Switch	
    public static SceneSwitchControl sceneSwitchControl;
	/// <summary>
	/// The scene manager is told first, then lastSceneId takes the old CurSceneID before CurSceneID
	/// is overwritten; for example, going from Map to CupCake leaves lastSceneId Map and CurSceneID
	/// CupCake.
	/// </summary>
	public static void EnterScene(GameSceneID ID)
	{
		SceneManager.OnChangeScene(ID);
		TabTale.Zenmenia.GameData.Instance.lastSceneId = TabTale.Zenmenia.GameData.Instance.CurSceneID;
		TabTale.Zenmenia.GameData.Instance.CurSceneID = ID;
		
		sceneSwitchControl = SceneSwitchControl.Create();
	}

	public void SetTouchEnable( bool enable ) {
		m_ScreenMask.SetTouchEnable( enable );
	}

	/// <summary>
	/// Touch counts as enabled exactly when the screen mask reports no mask present.
	/// </summary>
	public bool GetTouchEnable()
	{
		return !m_ScreenMask.IsMaskPresent;
	}

	/// <summary>
	/// Turns the whole gesture component on or off, independent of the screen mask that
	/// SetTouchEnable uses.
	/// </summary>
	public void SetFingerEnable(bool enable)
	{
        m_FingerGestures.enabled = enable;
	}

	/// <summary>
	/// Both overloads call Add with the same two flags; only the second one passes a mask type into
	/// the handle.
	/// </summary>
	public void ShowPopup(string name)
	{
		m_PopManager.Add(new AppModalHandle(name),true,false);
	}

	public void ShowPopup(string name,TabTale.IModalMaskType pMaskType)
	{
		m_PopManager.Add(new AppModalHandle(name,pMaskType),true,false);
	}

	public bool isPopupShowing{
		get{
			return m_PopManager.IsModalPresent;
		}
	}

    public Camera m_UICamera = null;
    public GameObject m_CanvasUI = null;
    public CCSceneBase m_SceneManager = null;

    /// <summary>
    /// Looks the camera up by tag on the first read, or after the cached camera is destroyed, since
    /// Unity's == null is true for destroyed objects; the setter overrides the cache.
    /// </summary>
    public static Camera UICamera
    {
        get
        {
            if( Instance.m_UICamera == null )
            {
                Instance.m_UICamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
            }
            return Instance.m_UICamera;
        }
        set {
            Instance.m_UICamera = value;
        }
    }

    /// <summary>
    /// Same lazy lookup by tag as UICamera, caching the canvas object.
    /// </summary>
    public static GameObject Canvas_UI
    {
        get
        {
            if( Instance.m_CanvasUI == null )
            {
                Instance.m_CanvasUI = GameObject.FindWithTag("Canvas_UI");
            }
            return Instance.m_CanvasUI;
        }
        set {
            Instance.m_CanvasUI = value;
        }
    }

    /// <summary>
    /// FindObjectOfType returns the first active CCSceneBase it finds, so with several present this
    /// code does not define which one is used.
    /// </summary>
    public static CCSceneBase SceneManager
    {
        get
        {
            if( Instance.m_SceneManager == null )
            {
                Instance.m_SceneManager = GameObject.FindObjectOfType<CCSceneBase>();
            }
            return Instance.m_SceneManager;
        }
        set {
            Instance.m_SceneManager = value;
        }
    }

    /// <summary>
    /// Returns null instead of throwing when no scene manager is found.
    /// </summary>
    public static Transform SceneManagerRoot
    {
        get
        {
            if(SceneManager == null)
            {
                return null;
            }
            return SceneManager.transform;
        }
    }

    /// <summary>
    /// Built once and kept in the static field, parented under the Canvas_UI object, with the UI
    /// camera's child canvas as the alternative parent.
    /// </summary>
    public static CCGuideManager Guide
    {
        get
        {
            if( m_Guide == null )
            {
                GameObject pCanvasObj = GameObject.FindGameObjectWithTag("Canvas_UI");
                Transform pCanvasUI = pCanvasObj != null ? pCanvasObj.transform : null;
                if( pCanvasUI == null )
                {
                    pCanvasUI = UICamera.GetComponentInChildren<Canvas>().transform;
                }

                m_Guide = CCGuideManager.Create(pCanvasUI);
            }

            return m_Guide;
        }
    }

	/// <summary>
	/// Changes only the alpha of the shared modal mask image and keeps its colour; the default 0
	/// makes it fully transparent. DialogCanvas is looked up by name on every call.
	/// </summary>
	public static void SetCommonMaskAlpha( float pAlpha = 0 )
	{
		var ui = GameObject.Find("DialogCanvas").GetComponentInChildren<TabTale.ModalsCanvas>();

		Image img = ui.mask.GetComponent<Image>();
		var col = img.color;

		img.color = new Color(col.r,col.g,col.b,pAlpha);
	}

	/// <summary>
	/// Puts the mask back to its fixed default alpha; pair it with SetCommonMaskAlpha after a popup
	/// that needed different dimming.
	/// </summary>
	public static void ResetCommonMaskAlpha()
	{
		var ui = GameObject.Find("DialogCanvas").GetComponentInChildren<TabTale.ModalsCanvas>();

		Image img = ui.mask.GetComponent<Image>();

		var col = img.color;
		img.color = new Color(col.r,col.g,col.b,0.6431373f);
	}

	private void AddBehavior()
	{
		// Parents the new object under this controller, so it is destroyed along with it.
		GameObject pBehaviorInfoObj = new GameObject("BehaviorInfo");
		pBehaviorInfoObj.transform.parent = transform;
		pBehaviorInfoObj.AddComponent<CCBehavior>();
	}

	/// <summary>
	/// Time.timeScale is global, so pausing also stalls scaled timers such as WaitForSeconds and
	/// the interstitial wait.
	/// </summary>
	public void PauseGame()
	{
		Time.timeScale = 0f;
	}
	
	public void ResumeGame()
	{
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Shows the popup only when the game data reports the display limit is reached and NeverShow,
	/// read through the concrete RateUsService type, is false.
	/// </summary>
	public void ShowRateUs()
	{
		if( TabTale.Zenmenia.GameData.Instance.FinishRateusShowedLimit() && !((TabTale.RateUsService)m_RateusService).NeverShow)
		{
			ShowPopup("RateUsPopup");
		}
	}
}


public static class CCAnimationExtensions
{
    /// <summary>
    /// Plays the default clip when name is null or empty, otherwise the named clip, then waits the
    /// clip's length in scaled seconds before invoking action. If the clip is missing, the
    /// coroutine ends at once and action is never called.
    /// </summary>
    public static IEnumerator WaitForPlay( this Animation animation, string name = null, System.Action action = null )
    {
        if(string.IsNullOrEmpty(name))
        {
            AnimationClip pClip = animation.clip;
            if( pClip == null )
            {
                yield break;
            }

            animation.Play();
            yield return new WaitForSeconds( pClip.length );
        }
        else
        {
            AnimationClip pClip = animation.GetClip(name);
            if( pClip == null )
            {
                yield break;
            }

            animation.Play(name);
            yield return new WaitForSeconds( pClip.length );
        }

        
        
        if( action != null )
        {
            action();
        }
    }

    /// <summary>
    /// Picks the clip by the same rule as WaitForPlay and returns 0 when it is missing, so callers
    /// get a zero wait instead of an error.
    /// </summary>
    public static float GetClipLength( this Animation animation, string name = null )
    {
        AnimationClip pClip = null;
        if(string.IsNullOrEmpty(name))
        {
            pClip = animation.clip;
        }
        else
        {
            pClip = animation.GetClip(name);
        }

        if( pClip == null )
        {
            return 0;
        }

        return pClip.length;
    }
}

public class CCDark
{
	/// <summary>
	/// Sets red, green and blue to the same value/255 and keeps alpha, so any tint becomes grey:
	/// the default 150 gives about 0.588. Values above 255 give components above 1.
	/// </summary>
	public static void SetImage(Image image, int value = 150)
	{
		if(image == null)
		{
			return;
		}
		float lightness = value / 255f;
		Color col = image.color;
		col.r = col.g = col.b = lightness;
		image.color = col;
		
	}

	/// <summary>
	/// Does nothing when obj is null; a missing Image component reaches the other overload as null
	/// and is ignored there.
	/// </summary>
	public static void SetImage(GameObject obj, int value = 150)
	{
		if(obj == null)
		{
			return;
		}

		Image img = obj.GetComponent<Image>();
		SetImage(img , value);
	}
}

[AttributeUsage(AttributeTargets.Enum | AttributeTargets.Field)]
public class EnumDesc : Attribute
{
    public List<string> DescList;
    /// <summary>
    /// Copies the given strings in order, so EnumDesc("a","b") yields a DescList of "a" then "b".
    /// </summary>
    public EnumDesc(params string[] strArray)
    {
        DescList = new List<string>();
        foreach (var i in strArray)
        {
            DescList.Add(i);
        }
    }

    public string Desc { get; private set; }
}



/// <summary>
/// Every static method builds a parameter dictionary and sends it through the single analytics
/// service that Instance fetches on first use.
/// </summary>
public class CCFlurry
{

    public TabTale.Analytics.AnalyticsService m_FlurryService = null;
	private static CCFlurry _this;
	
	/// <summary>
	/// Callers set this before SceneEntry or AppClosed, which read it to pick the key the scene
	/// name is stored under.
	/// </summary>
	public static SceneEnterEventType mCurEnterEventType;
	
	/// <summary>
	/// First access creates the singleton and resolves the analytics service from the game
	/// context's injection binder, so the application's module container must already be set up.
	/// </summary>
	private static CCFlurry Instance
	{
		get
		{
			if(_this == null)
			{
				_this = new CCFlurry();
				TabTale.StrangeRoot rootModule = 
					TabTale.GameApplication.Instance.ModuleContainer.Get<TabTale.StrangeRoot>();
				TabTale.GameRoot gameRoot = rootModule.GameRoot;
				var injectManager = ((TabTale.GameContext)gameRoot.context).injectionBinder;
				
				_this.m_FlurryService = injectManager.GetInstance<TabTale.Analytics.AnalyticsService>();
			}
			return _this;
		}
	}
    /// <summary>
    /// Returns "null" for ids without a case. The four food scenes get a "Contest_" prefix while
    /// needCompleteCakeForVote is set, so CupCake becomes "Contest_CupCake" and the same scene
    /// reports under two names.
    /// </summary>
    public static string getFlurrySceneName(GameSceneID pSceneId) 
    {
		string szName = "null";
		
        switch(pSceneId)
        {
            case GameSceneID.CoverPage : { szName = "CoverPage";} break;
            case GameSceneID.Map : { szName = "Map"; } break;
            case GameSceneID.BirthdayCake: 
                { 
					if(TabTale.Zenmenia.GameData.Instance.needCompleteCakeForVote)
					{
						szName = "Contest_Birthday Cake";
					}
					else
					{
						szName = "Birthday Cake"; 
					}
				} 
				break;

            case GameSceneID.WeddingCake: 
			{
				if(TabTale.Zenmenia.GameData.Instance.needCompleteCakeForVote)
				{
					szName = "Contest_Wedding Cake";
				}
				else
				{
					szName = "Wedding Cake"; 
				}
			} 
			break;

            case GameSceneID.CupCake:     
			{
				if(TabTale.Zenmenia.GameData.Instance.needCompleteCakeForVote)
				{
					szName = "Contest_CupCake";
				}
				else
				{
					szName = "CupCake"; 
				}
			} 
			break;

            case GameSceneID.Drinks:      
			{
				if(TabTale.Zenmenia.GameData.Instance.needCompleteCakeForVote)
				{
					szName = "Contest_Drinks";
				}
				else
				{
					szName = "Drinks"; 
				}
			} 
			break;
			
			
            case GameSceneID.Contest:     { szName = "Cake Contest";} break;
            case GameSceneID.Dress:       { szName = "Kim Chef DU";} break;
            case GameSceneID.PaintGame:   { szName = "Painting";} break;
            case GameSceneID.Party:       { szName = "Cake Party";} break;
            case GameSceneID.Photo:       { szName = "Photo Booth";} break;
		}
        return szName;
    }
	/// <summary>
	/// For example, BirthdayCake, locked, outside a contest gives "Birthday Cake_duration_locked".
	/// </summary>
	public static string GetSceneDurationKey( GameSceneID pID , bool pLock)
    {
        var scene = getFlurrySceneName(pID);
        var lockState = GetLockState(pLock);

        return string.Format("{0}_duration_{1}" , scene , lockState);
    }

	/// <summary>
	/// Passing true marks the event as timed; endSceneDurationTime must be called with the same
	/// name to close it.
	/// </summary>
	public static void startSceneDurationTime(string pEventName)
	{
		Dictionary<string,object> pParams = new Dictionary<string, object>();
		Instance.m_FlurryService.LogEvent(pEventName,pParams,true);
	}

	public static void endSceneDurationTime(string pEventName)
	{
		Dictionary<string,object> pParams = new Dictionary<string, object>();
		Instance.m_FlurryService.EndLogEvent(pEventName,pParams);
	}
    
    /// <summary>
    /// Same pattern as the duration key, so Map unlocked gives "Map_entry_unlocked";
    /// CountSceneEntry builds this same string itself.
    /// </summary>
    public static string GetSceneEntryKey(GameSceneID pID , bool pLock)
    {
        var scene = getFlurrySceneName(pID);
        var lockState = GetLockState(pLock);

        return string.Format("{0}_entry_{1}" , scene , lockState);
    }
    /// <summary>
    /// Attaches the game duration and session number that CCBehavior reports at the moment of the
    /// call.
    /// </summary>
    public static void setSceneEntry(string pEventName)
    {
        Dictionary<string,object> pParams = new Dictionary<string,object>();
        pParams.Add("Game_Duration" , CCBehavior.GameDuration);
        pParams.Add("Session_Number" , CCBehavior.SessionNumber);
        Instance.m_FlurryService.LogEvent(pEventName,pParams,false);
    }
    /// <summary>
    /// Stage is sent as a string, so index 2 in Drinks logs "Drinks_5_Decorating_Start" with Stage
    /// "2".
    /// </summary>
    public static void setDecoratingStart(GameSceneID pScene , int pIndex)
    {
        Dictionary<string,object> pParams = new Dictionary<string,object>();
        pParams.Add("Stage" ,pIndex.ToString());
        Instance.m_FlurryService.LogEvent(getFlurrySceneName(pScene) + "_5_Decorating_Start" ,pParams,false);
    }

    /// <summary>
    /// Sends the same On_Purchase event name as the OnPurchase overloads below, but builds the
    /// dictionary directly instead of going through Count.
    /// </summary>
    public static void setOnPurchase(string pStoreName)
    {
        Dictionary<string,object> pParams = new Dictionary<string,object>();
        pParams.Add("Game_Duration" , CCBehavior.GameDuration);
        pParams.Add("Session_Number" , CCBehavior.SessionNumber);
        pParams.Add("Scene_Name" ,pStoreName);
        Instance.m_FlurryService.LogEvent("On_Purchase" ,pParams,false);
    }
    public static void setStoreClick(string pStoreName , string pBtnName)
    {
        Dictionary<string,object> pParams = new Dictionary<string,object>();
        pParams.Add("Clicks" ,pBtnName);
        pParams.Add("Game_Duration" , CCBehavior.GameDuration);
        pParams.Add("Session_Number" , CCBehavior.SessionNumber);
        Instance.m_FlurryService.LogEvent(pStoreName,pParams,false);
    }

    public static void setVideoAvailableImpression(string pName)
    {
        Dictionary<string,object> pParams = new Dictionary<string,object>();
        pParams.Add("Impression" ,pName);
        Instance.m_FlurryService.LogEvent("Video_Available_Impression" ,pParams,false);
    }
    public static void setVideoUnAvailableImpression(string pName)
    {
        Dictionary<string,object> pParams = new Dictionary<string,object>();
        pParams.Add("Impression" ,pName);
        Instance.m_FlurryService.LogEvent("Video_Unavailable_Impression" ,pParams,false);
    }
    public static void setVideoClicked(string pName)
    {
        Dictionary<string,object> pParams = new Dictionary<string,object>();
        pParams.Add("Clicks" ,pName);
        Instance.m_FlurryService.LogEvent("Video_Clicked" ,pParams,false);
    }

    /// <summary>
    /// Only the key that matches mCurEnterEventType is added; for any other enum value the scene
    /// name is dropped and only the progress/total pair is sent. Dictionary.Add throws if progress
    /// equals the chosen From_ key.
    /// </summary>
    public static void SceneEntry(string pName, string progress, string total)
    {
        Dictionary<string, object> pParams = new Dictionary<string, object>();
		switch(mCurEnterEventType)
		{
		case SceneEnterEventType.From_Done_Click:
			 pParams.Add("From_Done_Click" , pName);
			break;
		case SceneEnterEventType.From_Map_Click:
			 pParams.Add("From_Map_Click" , pName);
			break;
		case SceneEnterEventType.From_Phone_Click:
			 pParams.Add("From_Phone_Click" , pName);
			break;
		case SceneEnterEventType.From_Other:
			 pParams.Add("From_Other" , pName);
			break;
		}
		
        pParams.Add(progress , total);
        Instance.m_FlurryService.LogEvent("Scene_Entry" , pParams , false);
    }

    /// <summary>
    /// Same parameter layout as SceneEntry, logged under App_Closed.
    /// </summary>
    public static void AppClosed(string pName, string progress, string total)
    {
		Dictionary<string, object> pParams = new Dictionary<string, object>();
		switch(mCurEnterEventType)
		{
		case SceneEnterEventType.From_Done_Click:
			 pParams.Add("From_Done_Click" , pName);
			break;
		case SceneEnterEventType.From_Map_Click:
			 pParams.Add("From_Map_Click" , pName);
			break;
		case SceneEnterEventType.From_Phone_Click:
			 pParams.Add("From_Phone_Click" , pName);
			break;
		case SceneEnterEventType.From_Other:
			 pParams.Add("From_Other" , pName);
			break;
		}
		
        pParams.Add(progress , total);
		Instance.m_FlurryService.LogEvent("App_Closed" , pParams , false);
    }


    public static void setRecipeSelectPopUp(GameSceneID pSceneId)
    {
        Dictionary<string,object> pParams = new Dictionary<string,object>();
        string pEvent = getFlurrySceneName(pSceneId) + "_1_Recipe_Select_PopUp";
        Instance.m_FlurryService.LogEvent(pEvent ,pParams,false);
    }

    /// <summary>
    /// For example, WeddingCake, locked, outside a contest logs "Wedding
    /// Cake_2_locked_Recipe_Selected" with Recipe set to the given name.
    /// </summary>
    public static void setRecipeSelected(GameSceneID pSceneId , string pRecipeName , bool pLock)
    {
        Dictionary<string,object> pParams = new Dictionary<string,object>();
        pParams.Add("Recipe",pRecipeName);
        string pEvent = getFlurrySceneName(pSceneId) + "_2_" + GetLockState(pLock) + "_Recipe_Selected";
        Instance.m_FlurryService.LogEvent(pEvent ,pParams,false);

    }
   

    
	public static void setFlurry( string pEventName)
	{
		Dictionary<string,object> pParams = new Dictionary<string,object>();
		Instance.m_FlurryService.LogEvent(pEventName, pParams ,false);
	}

    /// <summary>
    /// Uses the scene name itself as the parameter key, with the index as its value.
    /// </summary>
    public static void setPreparationProgress(GameSceneID pSceneId , int pIndex)
    {
        Dictionary<string,object> pParams = new Dictionary<string,object>();
        pParams.Add(getFlurrySceneName(pSceneId) , pIndex);
        Instance.m_FlurryService.LogEvent("Preparation_Progress" ,pParams , false);
    }

    /// <summary>
    /// Always keyed by the Contest scene name, "Cake Contest", with the count sent as a string.
    /// </summary>
    public static void setStarsProgression(int pCount)
    {
        Dictionary<string,object> pParams = new Dictionary<string,object>();
        pParams.Add(getFlurrySceneName(GameSceneID.Contest) , pCount.ToString());
        Instance.m_FlurryService.LogEvent("Stars_Progression" ,pParams, false);
    }

    public static void setStarRecipe(string pEventName , GameSceneID pSceneId , string pRecipeName)
    {
        Dictionary<string,object> pParams = new Dictionary<string,object>();
        pParams.Add(getFlurrySceneName(pSceneId) , pRecipeName);
        Instance.m_FlurryService.LogEvent(pEventName, pParams ,false);
    }

    public static void setGuestServed(string pEventName , int pCount)
    {
        Dictionary<string,object> pParams = new Dictionary<string,object>();
        pParams.Add("Pieces" ,pCount);
        Instance.m_FlurryService.LogEvent(pEventName, pParams ,false);
    }

    public static void setToContestButton(GameSceneID pSceneId)
    {
        Dictionary<string,object> pParams = new Dictionary<string,object>();
        pParams.Add("Scene",getFlurrySceneName(pSceneId));
        Instance.m_FlurryService.LogEvent("Go_To_Contest_Button", pParams, false);
		Debug.LogError(getFlurrySceneName(pSceneId));
    }


    public static void setContestVoteResults(string pEventName , bool pWin)
    {
        Dictionary<string,object> pParams = new Dictionary<string,object>();
        // Maps the flag to "win" or "failure".
        pParams.Add("Result" , pWin ? "win" : "failure");
        Instance.m_FlurryService.LogEvent(pEventName, pParams , false);
    }

    public static void setContestVote(string pEventName , int pIndex)
    {
        Dictionary<string,object> pParams = new Dictionary<string,object>();
        pParams.Add("Vote" , pIndex.ToString());
        Instance.m_FlurryService.LogEvent(pEventName , pParams ,false);
    }

    public static void setContestMakeFood(string pEventName , GameSceneID pSceneId)
    {
        Dictionary<string,object> pParams = new Dictionary<string,object>();
        pParams.Add("Food" ,getFlurrySceneName(pSceneId));
        Instance.m_FlurryService.LogEvent(pEventName , pParams , false);
    }

    /// <summary>
    /// Takes the event name directly, unlike the overload above that derives it from the scene and
    /// the lock state.
    /// </summary>
    public static void setRecipeSelected(string pEventName , string pName)
    {
        Dictionary<string,object> pParams = new Dictionary<string,object>();
        pParams.Add("Recipe" ,pName);
        Instance.m_FlurryService.LogEvent(pEventName , pParams , false);
    }

    /// <summary>
    /// Appends duration and session pairs after the caller's pairs, so
    /// ("Scene_Name","Map_MainStore") becomes three pairs. An odd-length array is dropped before
    /// anything is added, and a caller key equal to an appended key makes Count throw.
    /// </summary>
    public static void CountWithLuanchInfo( string pEventName ,  params object[] strArray)
    {
        int pRemainder = strArray.Length % 2;
        if (pRemainder != 0)
        {
            return;
        }
        var pList = new List<object>(strArray);
        pList.Add("Game_Duration");
        pList.Add(CCBehavior.GameDuration);
        pList.Add("Session_Number");
        pList.Add(CCBehavior.SessionNumber);
        Count( pEventName , pList.ToArray() );
    }

    /// <summary>
    /// Treats the array as alternating keys and values, so ("A",1,"B","x") logs {A:1, B:"x"} and
    /// one warning line. Odd lengths log nothing; a null key throws from ToString, and a repeated
    /// key throws from Dictionary.Add.
    /// </summary>
    public static void Count(string pEventName, params object[] strArray)
    {
        int pLength = strArray.Length;
        int pRemainder = pLength % 2;
        if (pRemainder != 0)
        {
            return;
        }

        Dictionary<string,object> pParams = new Dictionary<string,object>();
        for (int i = 0; i < pLength; i += 2)
        {
            pParams.Add(strArray[i].ToString() , strArray[i + 1]);
        }

		Instance.m_FlurryService.LogEvent(pEventName, pParams,false);
        string pStr = string.Format(" Flurry : {0} " , pEventName);
        for (int i = 0; i < pLength; i += 2)
        {
            pStr += string.Format( "[{0} => {1}]" , strArray[i].ToString() , strArray[i + 1] );
        }
        Debug.LogWarning(pStr);
    }
	/// <summary>
	/// Ignores null or empty names; otherwise opens a timed event that TimeEnd closes by the same
	/// name.
	/// </summary>
	public static void TimeStart(string pEventName)
	{
		if(string.IsNullOrEmpty(pEventName))
		{
			return;
		}
		Dictionary<string,object> pParam = new Dictionary<string, object>();
		Instance.m_FlurryService.LogEvent(pEventName , pParam , true);
		Debug.LogWarning("Flurry Time Start : " + pEventName);
	}

	public static void TimeEnd(string pEventName)
	{
		if(string.IsNullOrEmpty(pEventName))
		{
			return;
		}
		Dictionary<string,object> pParams = new Dictionary<string, object>();
		Instance.m_FlurryService.EndLogEvent(pEventName , pParams);
		Debug.LogWarning("Flurry Time End : " + pEventName);
	}

    public static string SceneName(GameSceneID pID)
    {
        return pID.GetFlurrySceneName();
    }

    public static string GetLockState(bool pLock)
    {
        return pLock ? "locked" : "unlocked";
    }

    /// <summary>
    /// Reads the lock state from StoreData at call time and sends three pairs, including the scene
    /// entries count.
    /// </summary>
    public static void CountSceneEntry(GameSceneID pSceneId)
    {
        var pScene = getFlurrySceneName(pSceneId);
        var pLockState = GetLockState(StoreData.Instance.IsSceneLocked(pSceneId));

        var pEvent = string.Format("{0}_entry_{1}", pScene, pLockState);

        var pList = new List<object>();
        pList.Add("Game_Duration");
        pList.Add(CCBehavior.GameDuration);
        pList.Add("Session_Number");
        pList.Add(CCBehavior.SessionNumber);
        pList.Add("Scene_Entries_Count");
        pList.Add(CCBehavior.EntriesCount);

        Count(pEvent, pList.ToArray());
    }

    private static void OnPurchase(string pVal)
    {
        if (string.IsNullOrEmpty(pVal))
        {
            return;
        }

        CountWithLuanchInfo("On_Purchase", "Scene_Name", pVal);
    }

    /// <summary>
    /// Map always reports "Map_StoreBuilding" whatever the store type; other scenes join the scene
    /// and store names, so CupCake with Main gives "CupCake_MainStore". The scene part is never
    /// empty, so the empty check in the private overload does not trigger from here.
    /// </summary>
    public static void OnPurchase(GameSceneID pID, CCStoreType pStore)
    {
        var pVal = getFlurrySceneName(pID) + "_" + StoreName(pStore);
        if(pID == GameSceneID.Map)
        {
            pVal = getFlurrySceneName(pID) + "_StoreBuilding";
        }
        OnPurchase(pVal);
    }

    /// <summary>
    /// ActivityMini and ItemMini both map to "ActivityMinistore"; any other type gives an empty
    /// string, which leaves a trailing underscore in the purchase name.
    /// </summary>
    private static string StoreName(CCStoreType pType)
    {
        string pName = string.Empty;
        switch (pType)
        {
            case CCStoreType.Main: pName = "MainStore"; break;
            case CCStoreType.ActivityMini: pName = "ActivityMinistore"; break;
            case CCStoreType.ItemMini: pName = "ActivityMinistore"; break;
        }
        return pName;
    }

    /// <summary>
    /// These three go through Count and so also write a warning log line, unlike
    /// setVideoAvailableImpression and its siblings, which send the same event names directly.
    /// </summary>
    public static void RewardedVideosImpression(string pValName)
    {
        Count("Video_Available_Impression", "Impression", pValName);
    }

    public static void PushRVUnImpression(string pValName)
    {
        Count("Video_Unavailable_Impression", "Impression", pValName);
    }

    public static void RewardedVideosClicked(string pValName)
    {
        Count("Video_Clicked", "Clicks", pValName);
    }
}
