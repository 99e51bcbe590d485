/*
 * Runs the main store popup: it picks where the open animation starts, hides debug buttons outside
 * test mode, and routes button presses to the restore, grant-all and reset actions. It grants
 * items when a restore succeeds. Product clicks, restores and purchase updates arrive through
 * injected signals, which are attached in AddListeners and detached in RemoveListeners. Show and
 * Hide each return the 0.5 second tween length. On the Map scene the panel grows out of the store
 * button's position and shrinks back into it; elsewhere it scales in place.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TabTale.Zenmenia;
public class MainStoreManager :CCPopupView {
	[Inject]
	public StoreUpdatePriceSignal m_RequestUpdatePriceSignal{ get; set; }
	[Inject]
	public TabTale.InventoryStateModel m_Inventory{ get; set; }
	[Inject]
	public ProducteItemClickSingle m_ProducteClickSingle{ get; set; }
	[Inject]
	public TabTale.PurchasesRestoredSignal m_RestoredSignal{ get; set; }
	[Inject]
	public TabTale.IAPConfigModel m_IAPConfigModel{ get; set; }
	[Inject]
	public TabTale.IBillingService m_BillingService{ get; set; }
	[Inject]
	public StoreData m_StoreData{ get; set; }
	[Inject]
	public StoreUpdateStateSignal m_UpdateStoreStateSingal{ get; set; }
	[Inject]
	public TabTale.NetworkCheck networkCheck{ get; set; }
	[Inject]
	public TabTale.RequestRestoreSignal requestRestoreSignal{ get; set; }
	[SerializeField]
	private GameObject m_RestoreBtn;
	[SerializeField]
	private GameObject m_RemoveAdsBtn;
	private CCButton mStoreBtn;
	[SerializeField]
	private GameObject m_PosLeftBottom;
	[SerializeField]
	private GameObject m_ScaleRoot;
	[SerializeField]
	private Image m_Mask;
    private Vector3 mTargetPos;
    private Vector3 StartPos;
	protected override void AddListeners(){
		m_ProducteClickSingle.AddListener (OnProductClick);
		m_RestoredSignal.AddListener (OnRestoreEvent);
		m_UpdateStoreStateSingal.AddListener(AfterPurchased);
		base.AddListeners ();
	}
	protected override void RemoveListeners(){
		m_ProducteClickSingle.RemoveListener (OnProductClick);
		m_RestoredSignal.RemoveListener (OnRestoreEvent);
		m_UpdateStoreStateSingal.RemoveListener(AfterPurchased);
		base.RemoveListeners ();
	}
	protected override void Start(){
        // Scale is forced to one before the corner marker's world position is read, because under
        // a zero-scaled parent every child's world position collapses onto the parent's pivot.
        transform.localScale = Vector3.one;


        StartPos = m_PosLeftBottom.transform.position;

        // The popup then stays invisible until Show runs.
        transform.localScale = Vector3.zero;

		if (m_RestoreBtn != null) {
			m_RestoreBtn.gameObject.SetActive(false);
		}
		if (m_RemoveAdsBtn != null) {
			m_RemoveAdsBtn.transform.localPosition=new Vector3(0,-330.0f,0);
		}
		popupkey = "store";
		// The grant-all and reset buttons are hidden unless GameData.TestMode is set.
		if (!GameData.TestMode) {
				CCButton[] btnList = transform.GetComponentsInChildren<CCButton>();
				foreach (CCButton btn in btnList) {
					if (btn.ButtonID == GameButtonID.Store_God || btn.ButtonID == GameButtonID.Store_Reset){
						btn.gameObject.SetActive(false);
					}
				}
		}

        // If the scene has a GoStore button, its position replaces the corner marker as the
        // animation origin. The first match wins; with no match the corner marker stays.
        CCButton[] scenebtnList = GameMainController.SceneManager.GetComponentsInChildren<CCButton>();
        foreach (CCButton btn in scenebtnList)
        {
            if (btn.ButtonID == GameButtonID.GoStore)
            {

                StartPos = btn.transform.position;
				break;
            }
        }
		base.Start ();
	}

	public override bool OnBackButtonPress()
	{
		// Logs the close the same way the close button does, so back presses and close taps are
		// recorded as the same click.
		OnProductClick ("Close");
		ClosePopup ();
		return true;
	}

	protected override void OnButtonClick (CCButton button)
	{
		base.OnButtonClick (button);
		switch (button.ButtonID) {
		case GameButtonID.Popup_Close:
			ClosePopup();
			OnProductClick("Close");
			break;
		case GameButtonID.Store_Restore:
			Restore();
			break;
		case GameButtonID.Store_God:
			GodPurchase();
			break;
		case GameButtonID.Store_Reset:
			StoreReset();
			break;
		default:
						break;
				}
	}

	private void Restore(){
		// Without a connection no restore request is sent, and a no-internet popup is shown
		// instead.
		if (networkCheck.HasInternetConnection()) {
			requestRestoreSignal.Dispatch();
		} else {
			GameMainController.Instance.ShowPopup("Store_NoInternet", TabTale.IModalMaskType.NonMasked);
		}
	}

	private void AfterPurchased(){
		SendPurchasedFlurry ();
	}

	/// <summary>
	/// Grants quantity 1 of every configured product without going through billing, then asks the
	/// prices to refresh.
	/// </summary>
	private void GodPurchase(){
		foreach (KeyValuePair<GameProductID,StoreConfigData> pair in StoreData.Instance.m_ConfigData) 
		{
			m_Inventory.SetQuantity(pair.Value.id, 1);	
		}
		m_RequestUpdatePriceSignal.Dispatch();
	}

	/// <summary>
	/// Removes all saved preferences, the cache and the local game database file. The message asks
	/// for a restart because only stored data is removed here.
	/// </summary>
	private void StoreReset(){
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		Caching.CleanCache();

		string path = Application.persistentDataPath + "/DB/game.db";
		if (System.IO.File.Exists(path))
		{
			System.IO.File.Delete(path);
		}
		CCLog.ShowPopMsg ("please restart the game, make sure the reset availably",3.0f);
	}

	public override void OnDelayClose ()
	{
		base.OnDelayClose ();
		// Closing without unlocking the current scene leads straight to the scene-lock panel.
		if (m_StoreData.IsSceneLocked(GameData.Instance.CurSceneID)) {
			m_MainCtrl.ShowPopup("Panel_SceneLock", TabTale.IModalMaskType.NonMasked);
		}
	}

    private void SendPurchasedFlurry()
    {
        GameSceneID SceneID = m_MainCtrl.gameData.CurSceneID;
        CCFlurry.OnPurchase(SceneID, CCStoreType.Main);
    }

    private void OnProductClick(string pItem)
    {
        if (string.IsNullOrEmpty(pItem))
        {
            return;
        }
        CCFlurry.CountWithLuanchInfo("MainStore", "Click", pItem);
    }

    protected override float Show()
    {
		if (GameData.Instance.CurSceneID != GameSceneID.Map) {
			transform.localScale=Vector3.one;

			m_ScaleRoot.transform.localScale=Vector3.zero;
			gameObject.SetActive(true);
			LeanTween.scale (m_ScaleRoot,Vector3.one,0.5f).setEase(LeanTweenType.easeInOutSine);
			return 0.5f;
		}
		transform.localScale=Vector3.one;
        // The laid-out position is captured first, then the root jumps to StartPos and the move
        // tween carries it back. Reading pos after the jump would make the tween target StartPos,
        // so the panel would not move.
        Vector3 pos = m_ScaleRoot.transform.position;
        m_ScaleRoot.transform.position = StartPos;
        m_ScaleRoot.transform.localScale = Vector3.zero;
		gameObject.SetActive(true);
		LeanTween.scale (m_ScaleRoot,Vector3.one,0.5f).setEase(LeanTweenType.easeInOutSine);
		LeanTween.move(m_ScaleRoot, pos, 0.5f).setEase(LeanTweenType.easeInOutSine);
		return 0.5f;
    }

    protected override float Hide()
    {
		if (GameData.Instance.CurSceneID != GameSceneID.Map) {

			LeanTween.scale (m_ScaleRoot,Vector3.zero,0.5f).setEase(LeanTweenType.easeInOutSine);
			return 0.5f;
		}

		// On the Map the panel shrinks while it travels back to StartPos, the reverse of Show but
		// with no easing set.
		LeanTween.scale (m_ScaleRoot,Vector3.zero,0.5f);
        LeanTween.move(m_ScaleRoot, StartPos, 0.5f);
		return 0.5f;
    }

	/// <summary>
	/// A failed restore changes nothing. On success, owning the full version grants every
	/// configured product; otherwise each product is granted only if its own store id shows as
	/// purchased. For example, with the full version owned, a product that was never bought still
	/// gets quantity 1.
	/// </summary>
	private void OnRestoreEvent(bool success){
		if (success) {
			string key = StoreData.Instance.GetProductKey (GameProductID.FullVersion);
			bool hasFullVersionPurchased = false;
			string fullversionId = m_IAPConfigModel.GetIAPId(key);
			if (m_BillingService.IsPurchased (fullversionId)) {
				hasFullVersionPurchased = true;
			} 
			foreach (KeyValuePair<GameProductID,StoreConfigData> pair in StoreData.Instance.m_ConfigData) 
			{
				string storekey = pair.Value.id;
				string iapId = m_IAPConfigModel.GetIAPId(storekey);
				if (hasFullVersionPurchased || m_BillingService.IsPurchased (iapId)) {
					m_Inventory.SetQuantity(storekey, 1);	
				}
			}
			// The full-version check and the price refresh run only after every quantity has been
			// set.
			StoreData.Instance.CheckFullversion ();
			m_RequestUpdatePriceSignal.Dispatch();
		}
	}
}
