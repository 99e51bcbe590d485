/*
 * Shows a locked, ad-offer (free) or released look on an item button, and lets a locked item be
 * unlocked by watching a rewarded ad. InitRVInfo stores the product and key and calls UpdateState,
 * which reads the lock from the store and picks one visual state. UpdateState also reruns on every
 * refreshRvSignal or price-update signal. The owning button calls ShowRV, which either requests an
 * ad and waits for RewardResultEvent or opens the mini store. A successful reward releases the
 * item through StoreData, plays effects, redispatches refreshRvSignal so buttons refresh, and
 * invokes action_OnReleased.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;
using TabTale;
using UnityEngine.Purchasing;

public class ButtonStateControl : GameView
{
	[SerializeField]
	protected GameObject
		m_FreeObj;
	
	[SerializeField]
	protected GameObject
		m_LockObj;
	
	[SerializeField]
	public GameObject
		m_GoldObj;
	
	[HideInInspector]
	public bool
		IsLocked;
	
	public bool
		IsRvReady;
	
	private bool
		b_NoAdsPurchased;
	
	private bool
		m_bShowRVEnable;
	
	
	/// <summary>
	/// Defaults to an empty lambda so RewardResultEvent can invoke it without a null check.
	/// </summary>
	public Action<ButtonStateControl> action_OnReleased = t =>{};

	[Inject]
	public UpdateRvButtonSignal refreshRvSignal { get; set;}


	[Inject]
	public RequestRewardedAdsSignal requestRvSignal { get; set; }
	
	[Inject]
	public RewardedAdResultSignal rewardAdResultSignal { get; set; }
	
	[Inject]
	public TabTale.Publishing.IRewardedAds rewardedAds { get; set; }

	[Inject]
	public GameMainController m_MainControl { get; set; }
	[Inject]
	public TabTale.Zenmenia.GameData m_GameData { get; set; }
	
	[Inject]
	public StoreData m_StoreData { get; set; }
	
	[Inject]
	public StoreUpdatePriceSignal m_RequestUpdatePriceSignal { get; set; }

	protected GameProductID
		m_ProductID;
	
	protected string
		m_RVKey = string.Empty;

	[HideInInspector]
	public bool foreverLock {get; set;}

	public bool isGoldLock {get; set;}

	public bool isRVLovk {get; set;}

	protected override void AddListeners()
	{
		base.AddListeners();
		refreshRvSignal.AddListener(UpdateState);
		m_RequestUpdatePriceSignal.AddListener(UpdateState);
	}
	
	protected override void RemoveListeners()
	{
		base.RemoveListeners();
		refreshRvSignal.RemoveListener(UpdateState);
		m_RequestUpdatePriceSignal.RemoveListener(UpdateState);
	}
	
	public void InitRVInfo(GameProductID ID, string pRVKey)
	{
		m_ProductID = ID;
		m_RVKey = pRVKey;

		// Reads foreverLock and isGoldLock, so the caller must set them first; CakeCupButton sets
		// foreverLock before calling this.
		isRVLovk = !isGoldLock && !foreverLock;
		UpdateState();
	}
	
	protected override void Start()
	{
		base.Start();
	}
	
	public void UpdateState()
	{
		UpdateLockState();
		
		if (IsLocked)
		{
			IsRvReady = rewardedAds.IsAdReady();
			b_NoAdsPurchased = m_StoreData.IsPurchased(GameProductID.NoAds);
			// A forever-locked item never offers an ad, even when one is loaded.
			if (foreverLock) {
				SetLockState();
				m_bShowRVEnable = false;
			} else {
				// The ad offer appears only if NoAds has not been bought and an ad is ready.
				// m_BShowRVEnable records which path ShowRV will take.
				if (!b_NoAdsPurchased && IsRvReady)
				{
					SetFreeState();
					CCFlurry.RewardedVideosImpression(m_RVKey);
					m_bShowRVEnable = true;
				} else {
					CCFlurry.PushRVUnImpression(m_RVKey);
					SetLockState();
					m_bShowRVEnable = false;
				}
			}
		}
		else
		{
			SetReleasedState();
		}
	}
	
	protected virtual void SetLockState()
	{
		m_FreeObj.SetActive(false);
		m_LockObj.SetActive(true);
		if (m_GoldObj != null) {
			m_GoldObj.SetActive(false);
		}
	}
	
	protected virtual void SetFreeState()
	{
		m_FreeObj.SetActive(true);
		m_LockObj.SetActive(false);
		if (m_GoldObj != null) {
			m_GoldObj.SetActive(false);
		}
	}

	protected virtual void SetGoldState()
	{
		m_FreeObj.SetActive(false);
		m_LockObj.SetActive(false);
		if (m_GoldObj != null) {
			m_GoldObj.SetActive(true);
		}
	}
	
	protected virtual void SetReleasedState()
	{
		m_FreeObj.SetActive(false);
		m_LockObj.SetActive(false);
		if (m_GoldObj != null) {
			m_GoldObj.SetActive(false);
		}
	}
	
	protected virtual void RewardResultEvent(bool pResult, GameElementData pData)
	{
		string logStr = string.Format("RewardResultEvent = {0}, pData = {1}", pResult, pData.ToString());
		Debug.LogError(logStr);

		// Unsubscribes on the first result, whether or not it matches, so each ShowRV call listens
		// for a single result.
		rewardAdResultSignal.RemoveListener(RewardResultEvent);
		
		// Results for other keys are ignored, but this button has already stopped listening above.
		if (pData.key != m_RVKey)
			return;

		if (!pResult)
			return;
		
		IsLocked = false;
		
		StoreData.Instance.AddTempRelease(m_RVKey);
		OnRvReleased();
		refreshRvSignal.Dispatch();
		
		action_OnReleased(this);
	}
	
	public bool ShowRV()
	{	
		// Returns true whenever the item is locked, and callers then abort their own click or
		// drag. False means the item is free to use.
		if (!IsLocked)
			return false;

		if (m_bShowRVEnable)
		{
			CCFlurry.RewardedVideosClicked(m_RVKey);
			rewardAdResultSignal.AddListener(RewardResultEvent);
			GameElementData data = new GameElementData( GameElementType.State , m_RVKey, 0); 
			requestRvSignal.Dispatch(data);
		}
		else
		{
			m_MainControl.ShowPopup("Panel_MiniStore", IModalMaskType.NonMasked);
			MiniStoreManager.MiniStoreType = CCStoreType.ItemMini;
		}
		
		return true;
	}
	
	protected virtual void UpdateLockState()
	{
		// The store decides the lock from both the product and the per-item key.
		IsLocked = m_StoreData.IsItemLocked(m_ProductID, m_RVKey);
	}
	
	protected virtual void OnRvReleased()
	{
		CCLoad.LoadGameObject("particle_getfree", this.transform.parent, true);
		CCSound.Play(GameAudioType.Button_Released);
	}
	
	protected virtual void OnGoldReleased()
	{
		CCLoad.LoadGameObject("particle_getfree", this.transform.parent, true);
		CCSound.Play(GameAudioType.Button_Released);
	}
}
