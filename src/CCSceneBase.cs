/*
 * Base view for game scenes that runs the scene's lifecycle and reports its analytics. Start calls
 * PlayInit, which prepares the hidden main character and takes the shared done-click flag, and
 * then PlayStart, which subscribes to the back button and wires every child CCButton.
 * OnLoadingFinished runs when SceneSwitchControl dispatches GameLoadLevelFinishedSignal, or runs
 * directly when there is no previous scene. It plays music, shows the lock popup, starts the
 * duration timer, logs the entry event and releases the transition loader. Leaving goes through
 * ChangeScene, and OnChangeScene runs the PlayEnd teardown. A successful purchase can move the
 * duration timer from its locked key to its unlocked key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using strange.extensions.context.api;
using TabTale.Zenmenia;
using TabTale;
using TabTale.Published;
public class CCSceneBase : GameView, IBackButtonListener
{
    [Inject]
    public GameLoadLevelFinishedSignal loadFinishedSignal { get; set; }
    [Inject]
    public IAPPurchaseDoneSignal m_PurchaseDoneSignal { get; set; }

	[Inject]
	public GameMainController m_MainController {get;set;}

	[Inject]
	public GameData m_GameData {get;set;}

	[Inject]
	public StoreData m_StoreData {get;set;}
	
	[Inject]
	public CCCharacterManager m_CharacterManager {get;set;}

	[Inject]
	public SceneProcessSaveSignal m_ProcessSave {get;set;}

	[Inject]
	public CCPopupViewCloseSignal m_PopupViewCloseSignal {get;set;}

	[Inject]
	public OnPopupClosedSingnal m_OnPopCloseSignal {get;set;}

	[Inject]
	public GameRecordStateModel m_Record {get;set;}

	//---------------------------------------
    protected override void AddListeners()
    {
		base.AddListeners();
		// OnLoadingFinished must not run before this subscription exists, because PlayStart only
		// calls it directly when lastSceneId is None.
		loadFinishedSignal.AddListener(OnLoadingFinished);
        m_PurchaseDoneSignal.AddListener(OnPurchasedSucceed);
		m_OnPopCloseSignal.AddListener(OnPopupClosed);
    }
	protected override void RemoveListeners()
	{
		// Unsubscribes in the reverse order of AddListeners, with the base class last.
		m_PurchaseDoneSignal.RemoveListener(OnPurchasedSucceed);
		loadFinishedSignal.RemoveListener(OnLoadingFinished);
		m_OnPopCloseSignal.RemoveListener(OnPopupClosed);
		base.RemoveListeners();
	}
	//---------------------------------------

	protected virtual void PlayInit()
	{
		// The main character is built and its state saved here, but it stays hidden until a
		// subclass shows it.
		m_CharacterManager.InitMainCharacter();
		m_CharacterManager.SaveState();
        m_CharacterManager.MainCharacter.SetActive(false);
		
		CCBehavior.AddEntriesCount();

			// Copies the shared flag into this scene and clears it, so a later scene does not
			// inherit it. SceneEntryFlurry and AppClosedFlurry read only this copy.
			isDoneClick = m_GameData.isClick;
		m_GameData.isClick = false;
	}

	/// <summary>
	/// Lock state used for the running duration timer's key, so that the same key is later ended or
	/// swapped.
	/// </summary>
	protected bool m_SceneLocked;
	protected bool isDoneClick = false;
    protected override void Start()
    {
	    base.Start();

		// PlayInit must come before PlayStart, because PlayStart may call OnLoadingFinished, which
		// reads isDoneClick.
		PlayInit();

        //是否要添加ratesceneid
        if (!StoreData.Instance.IsCurSceneLock)
        {
            // Only a scene that is currently unlocked is added to GameData's rate-us scene list.
            GameData.Instance.AddRateusSceneList(GameData.Instance.CurSceneID);
        }

	    PlayStart();
        String sceneName = SceneManager.GetActiveScene().name;
    }
    /// <summary>
    /// Destination for both the back button and the Scene_Back button. A value of None makes
    /// ChangeScene run the back service's default action first.
    /// </summary>
    public GameSceneID NextSceneID;

	protected virtual void PlayStart()
	{
		SubscribeToBackButtonEvent();

		// GetComponentsInChildren without includeInactive returns only active buttons, so inactive
		// buttons are neither passed to InitButton nor given the click handler.
		CCButton[] btns = GetComponentsInChildren<CCButton>();
		foreach(var btn in btns)
		{
			InitButton(btn);
			btn.onClick += OnButtonClick;
		}

		// With no previous scene there is no loader to signal the end of loading, so the finish
		// step runs here instead.
		if (m_GameData.lastSceneId == GameSceneID.None)
		{
			OnLoadingFinished();
		}
	}

	#region IBackButtonListener implementation
	[Inject]
	public BackButtonService backButtonService { get; set; }
	
	public void SubscribeToBackButtonEvent()
    {
		backButtonService.AddListener(this);
    }
	
    public void UnSubscribeFromBackButtonEvent()
    {
		backButtonService.RemoveListener(this);
    }
	
    public bool HandleBackButtonPress()
    {
        // Delegates to the virtual OnBackButtonPress so that subclasses can change back handling.
        // The return value tells the service whether the press was consumed.
        return OnBackButtonPress();
    }
	#endregion

	/// <summary>
	/// Empty hook, called once for each active button before its click handler is attached.
	/// </summary>
	public virtual void InitButton(CCButton pBtn)
	{
	
	}
	
    public virtual void OnLoadingFinished()
    {
		// The steps run in order: music, lock popup, then SceneBeginFlurry, which records
		// m_SceneLocked for the timer key, then the entry event, then cleanup.
		CCSound.PlayBgMusic(m_GameData.CurSceneID);
		
        AddSceneLock();

		SceneBeginFlurry();

		SceneEntryFlurry();

	    //进入场景加载控制器,清理数据
	    StartCoroutine(CleanTranstionAssets());
    }

    /// <summary>
    /// Waits one frame before clearing the static loader reference, and another before unloading
    /// unused assets and forcing a garbage collection.
    /// </summary>
    private IEnumerator CleanTranstionAssets()
    {
		yield return new WaitForEndOfFrame ();
		GameMainController.sceneSwitchControl = null;
        yield return new WaitForEndOfFrame();
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    #region FlurryEntries

    /// <summary>
    /// Builds the entry event name, entry type and progress label from the current scene, the
    /// previous scene, the lock state, the first-time flow and isDoneClick.
    /// </summary>
    public virtual void SceneEntryFlurry()
    {
        string targetscenename = CCFlurry.getFlurrySceneName(m_GameData.CurSceneID);
        string lockedName = StoreData.Instance.IsSceneLocked(m_GameData.CurSceneID) ? "locked" : "unlocked";
        string pFirstTimeFlow = m_Record.FirstTimeFlow ? "1" : "2";
        string newTargetSceneName = string.Empty;


        // These checks run one after another, and each match overwrites the name and type set by
        // earlier matches. A done click overrides a Map or Contest entry, and entering one of the
        // four cake scenes from Contest overrides even a done click. If no check matches, the name
        // stays empty and mCurEnterEventType keeps its previous value.
        if (m_GameData.lastSceneId == GameSceneID.Map && m_GameData.CurSceneID != GameSceneID.CoverPage)
        {
            //Map->Scene
            newTargetSceneName = targetscenename + "_" + lockedName;
            CCFlurry.mCurEnterEventType = SceneEnterEventType.From_Map_Click;
        }
        if (m_GameData.CurSceneID == GameSceneID.Contest && m_GameData.lastSceneId != GameSceneID.Map)
        {
            // first direct  进入Contest
            CCFlurry.mCurEnterEventType = SceneEnterEventType.From_Other;
            newTargetSceneName = targetscenename + "_" + lockedName;
        }


        if (isDoneClick)
        {
            CCFlurry.mCurEnterEventType = SceneEnterEventType.From_Done_Click;
            // Example: outside the first-time flow, an unlocked scene gives "2_<scene
            // name>_unlocked", because pFirstTimeFlow still holds "1" or "2" at this point.
            newTargetSceneName = string.Format("{0}_{1}_{2}", pFirstTimeFlow, targetscenename, lockedName);
        }

        if (m_GameData.CurSceneID == GameSceneID.Map || m_GameData.CurSceneID == GameSceneID.CoverPage)
        {
            if (!isDoneClick)
            {
                CCFlurry.mCurEnterEventType = SceneEnterEventType.From_Other;
                newTargetSceneName = targetscenename + "_" + lockedName;
            }
        }


        if (m_GameData.CurSceneID == GameSceneID.BirthdayCake || m_GameData.CurSceneID == GameSceneID.CupCake || m_GameData.CurSceneID == GameSceneID.Drinks || m_GameData.CurSceneID == GameSceneID.WeddingCake)
        {
            if (m_GameData.lastSceneId == GameSceneID.Contest)
            {
                CCFlurry.mCurEnterEventType = SceneEnterEventType.From_Other;
                newTargetSceneName = targetscenename + "_" + lockedName;
            }
        }


	    // Progress
        if (m_Record.FirstTimeFlow)
        {
            // From here on, pFirstTimeFlow is reused as the progress label that is sent with the
            // event.
            pFirstTimeFlow = "1_Progress";
            if (isDoneClick)
            {
                m_Record.SceneEntryTimes++;
            }
        }
        else if(m_GameData.lastSceneId == GameSceneID.Map)
        {
            // Outside the first-time flow, an entry from Map never increments SceneEntryTimes,
            // even after a done click.
            pFirstTimeFlow = "0_Progress";
        }
        else
        {
            pFirstTimeFlow = "2_Progress";
            if (isDoneClick)
            {
                m_Record.SceneEntryTimes++;
            }
        }

        CCFlurry.SceneEntry(newTargetSceneName, pFirstTimeFlow, m_Record.SceneEntryTimes.ToString());
    }

    /// <summary>
    /// Repeats the derivation in SceneEntryFlurry, including the write to mCurEnterEventType, but
    /// never increments SceneEntryTimes. It reports the current count through CCFlurry.AppClosed.
    /// </summary>
    public virtual void AppClosedFlurry()
    {
        string targetscenename = CCFlurry.getFlurrySceneName(m_GameData.CurSceneID);
        string lockedName = StoreData.Instance.IsSceneLocked(m_GameData.CurSceneID) ? "locked" : "unlocked";
        string pFirstTimeFlow = m_Record.FirstTimeFlow ? "1" : "2";
        string newTargetSceneName = string.Empty;


        if (m_GameData.lastSceneId == GameSceneID.Map && m_GameData.CurSceneID != GameSceneID.CoverPage)
        {
            //Map->Scene
            newTargetSceneName = targetscenename + "_" + lockedName;
            CCFlurry.mCurEnterEventType = SceneEnterEventType.From_Map_Click;
        }
        if (m_GameData.CurSceneID == GameSceneID.Contest && m_GameData.lastSceneId != GameSceneID.Map)
        {
            // first direct  进入Contest
            CCFlurry.mCurEnterEventType = SceneEnterEventType.From_Other;
            newTargetSceneName = targetscenename + "_" + lockedName;
        }


        if (isDoneClick)
        {
            CCFlurry.mCurEnterEventType = SceneEnterEventType.From_Done_Click;
            newTargetSceneName = string.Format("{0}_{1}_{2}", pFirstTimeFlow, targetscenename, lockedName);
        }

        if (m_GameData.CurSceneID == GameSceneID.Map || m_GameData.CurSceneID == GameSceneID.CoverPage)
        {
            if (!isDoneClick)
            {
                CCFlurry.mCurEnterEventType = SceneEnterEventType.From_Other;
                newTargetSceneName = targetscenename + "_" + lockedName;
            }
        }


        if (m_GameData.CurSceneID == GameSceneID.BirthdayCake || m_GameData.CurSceneID == GameSceneID.CupCake || m_GameData.CurSceneID == GameSceneID.Drinks || m_GameData.CurSceneID == GameSceneID.WeddingCake)
        {
            if (m_GameData.lastSceneId == GameSceneID.Contest)
            {
                CCFlurry.mCurEnterEventType = SceneEnterEventType.From_Other;
                newTargetSceneName = targetscenename + "_" + lockedName;
            }
        }


        //  Progress
        if (m_Record.FirstTimeFlow)
        {
            pFirstTimeFlow = "1_Progress";
        }
        else if (m_GameData.lastSceneId == GameSceneID.Map)
        {
            pFirstTimeFlow = "0_Progress";
        }
        else
        {
            pFirstTimeFlow = "2_Progress";
        }

        CCFlurry.AppClosed(newTargetSceneName, pFirstTimeFlow, m_Record.SceneEntryTimes.ToString());
    }



	/// <summary>
	/// Returns four values in a fixed order: the enter event, the state name, the progress label
	/// and the done count, all taken from CCBehavior.
	/// </summary>
	public virtual List<object> GetEntryProgressFlurry()
	{
		List<object> list = new List<object>(){
			CCBehavior.sceneEnterEvent,
			CCBehavior.sceneStateName,
			GetProgress(),
			CCBehavior.DoneNumber
		};
		
		return list;
	}
	/// <summary>
	/// Returns "1_Progress" until the first flow is finished. After that it returns "2_Progress" if
	/// the enter event contains From_Done_Click, and "0_Progress" otherwise.
	/// </summary>
	private string GetProgress()
	{
		if(CCBehavior.FirstFlowFinished == false)
			return "1_Progress";
		
		if(CCBehavior.sceneEnterEvent.Contains("From_Done_Click") == true)
			return "2_Progress";
		
		return "0_Progress";
	}

    #endregion


    protected virtual void PlayEnd()
    {
        // Touch is turned back on first, so that input disabled during the scene does not stay
        // blocked for the next one.
        GameMainController.Instance.SetTouchEnable(true);
		
		// Builds the timer key from the current lock state, which matches the key that
		// SceneTimeUpdate last started after an unlocking purchase.
		SceneTimeEnd();

        UnSubscribeFromBackButtonEvent();
        m_ProcessSave.Dispatch();
        m_CharacterManager.MainCharacter.Animation.SetStopSound();
        m_CharacterManager.MainCharacter.SetActive(false);
        m_PopupViewCloseSignal.Dispatch();

		// Cleared so that a repeated analytics call from this scene does not count as a done-click
		// entry.
		isDoneClick = false;


        SceneLockManager.ClearShowTime();


        Resources.UnloadUnusedAssets();
    }

    public void OnChangeScene(GameSceneID ID)
    {
        PlayEnd();
    }


    /// <summary>
    /// A locked scene shows the lock panel without a modal mask.
    /// </summary>
    private void AddSceneLock()
    {
        if (m_StoreData.IsCurSceneLock)
        {
            m_MainController.ShowPopup("Panel_SceneLock", IModalMaskType.NonMasked);
        }
    }


    /// <summary>
    /// Returns true on every path, so the back press is always consumed. While touch is disabled or
    /// a popup is showing, the press is ignored.
    /// </summary>
    protected virtual bool OnBackButtonPress()
    {
        if (!m_MainController.GetTouchEnable())
        {
            return true;
        }
        if (m_MainController.isPopupShowing)
        { 
            return true;
        }
        SetBackSceneFlurry();
        ChangeScene(NextSceneID);

        return true;
    }

	#region FlurryTimeRacord

	private void SceneBeginFlurry()
	{
		// Both the duration key and the entry key include the lock state, so locked and unlocked
		// visits are counted apart.
		m_SceneLocked = m_StoreData.IsCurSceneLock;
		CCFlurry.startSceneDurationTime(CCFlurry.GetSceneDurationKey(m_GameData.CurSceneID, m_SceneLocked));
		CCFlurry.setSceneEntry(CCFlurry.GetSceneEntryKey(m_GameData.CurSceneID, m_SceneLocked));
	}
	private void SceneTimeUpdate()
	{
		// Only a change from locked to unlocked swaps timers: the locked key is ended and the
		// unlocked key is started. Any other change only updates the field.
		bool lastLocked = m_SceneLocked;
		m_SceneLocked = m_StoreData.IsCurSceneLock;
		if(lastLocked && !m_SceneLocked)
		{
			CCFlurry.endSceneDurationTime(CCFlurry.GetSceneDurationKey(m_GameData.CurSceneID, lastLocked));
			CCFlurry.startSceneDurationTime(CCFlurry.GetSceneDurationKey(m_GameData.CurSceneID, m_SceneLocked));
		}
	}
	private void SceneTimeEnd()
	{
		m_SceneLocked = m_StoreData.IsCurSceneLock;
		CCFlurry.endSceneDurationTime(CCFlurry.GetSceneDurationKey(m_GameData.CurSceneID, m_SceneLocked));
	}
	#endregion
	/// <summary>
	/// Scene_Back acts like the back button but skips the checks for disabled touch and a showing
	/// popup.
	/// </summary>
	protected virtual void OnButtonClick(CCButton button)
	{
		switch (button.ButtonID)
		{
		case GameButtonID.Scene_Back:
			SetBackSceneFlurry();
			ChangeScene(NextSceneID);
			break;
		case GameButtonID.GoStore:
			m_MainController.ShowPopup("Panel_MainStore", IModalMaskType.NonMasked);
			break;
		default:
			break;
		}
	}
	protected virtual void ChangeScene(GameSceneID ID)
	{
        // For None, the back service's default action runs, and EnterScene is still called
        // afterwards.
        if (ID == GameSceneID.None)
        {
            backButtonService.DefaultBackButtonAction();
        }
		GameMainController.EnterScene(ID);
	}

	protected virtual void OnPopupClosed(string popupkey)
	{
	
	}

	protected virtual void OnPurchasedSucceed(PurchaseIAPResult result)
	{
		// Only a successful purchase is handled, because only that can unlock the current scene
		// and require the timer swap.
		if (result.result!= PurchaseResultType.Succeed)
		{
			return;
		}
		SceneTimeUpdate();
	}

	protected virtual void SetBackSceneFlurry()
	{
		// Records a From_Other entry for NextSceneID before the scene changes.
		CCBehavior.SetSceneState(SceneEnterEventType.From_Other, NextSceneID);
	}

    protected virtual void SetAnimator()
    {
        m_CharacterManager.MainCharacter.Animation.SetAnimatorController("common_animator");
    }

	#region Event

	public DownEventSignal m_DownEventSignal {get;set;}

	private void addEventListener()
	{
		m_DownEventSignal.AddListener(OnDownEvent);
	}
	
	private void removeEventListener()
	{
		m_DownEventSignal.RemoveListener(OnDownEvent);
	}
	
	private void OnDownEvent(FingerDownEvent pDownEvent)
	{
	}
	#endregion

	#region Game Logic

    protected CCCharacterControl mCustomerControl;

    public GameMeshObjectCutter cutter;

    /// <summary>
    /// Does nothing in Party. Elsewhere it records a star and this scene, creating the list if it
    /// is null, and then spawns the gift box under the customer. The coroutine finishes in its
    /// first step.
    /// </summary>
    public IEnumerator ShowGiftStep()
    {
        if (m_GameData.CurSceneID == GameSceneID.Party) yield break;
        if (m_GameData.haveFinishedSceneList == null)
        {
            m_GameData.haveFinishedSceneList = new List<GameSceneID>();
        }
        // The star and the scene are recorded before the customer check, so they are kept even
        // when no gift box appears. CakeGiftControl subtracts the list count from CurStarNum to
        // get the earlier total.
        m_Record.CurStarNum++;
        m_GameData.haveFinishedSceneList.Add(m_GameData.CurSceneID);
        if (mCustomerControl == null)
        {
            Debug.LogError("Not have Customer !!!");
            yield break;
        }
        CakeGiftControl tGiftControl = CakeGiftControl.Create(mCustomerControl.transform);
        mCustomerControl.Animation.PlayAnimation(m_GameData.CA_Bunny_GifBox);
        yield break;
    }
    /// <summary>
    /// Resets both values together, so their difference stays zero.
    /// </summary>
    protected void CleanStars()
    {
        m_Record.CurStarNum = 0;
        m_GameData.haveFinishedSceneList = new List<GameSceneID>();
    }

    /// <summary>
    /// Cuts with two planes starting at 45 degrees. The object is activated first because the
    /// cutter includes only nodes that are active in the hierarchy, and CutFinished receives the
    /// top-level pieces.
    /// </summary>
    protected void CutCake(GameObject pObj)
    {
        if (cutter == null) return;
        if (pObj != null)
        {
            pObj.SetActive(true);
            cutter.Cut(pObj, 2, 45f, pieces =>
            {
                CutFinished(pieces);
            });
        }
    }
    /// <summary>
    /// Empty hook that receives the pieces of the top object once the cutter has finished.
    /// </summary>
    protected virtual void CutFinished(GameObject[] pObjs)
    {
    }
	#endregion
}
