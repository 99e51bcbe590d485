/*
 * Runs the small in-scene store popup. On start it keeps the one offer button that fits the
 * current scene and destroys the others. Close taps, back presses and the go-to-main-store button
 * are logged under an event name chosen by the static MiniStoreType. A completed purchase is
 * logged and closes the popup. Opening and closing scale the root over 0.5 seconds, and after
 * closing a still-locked scene brings up the scene-lock panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TabTale.Zenmenia;
public class MiniStoreManager :CCPopupView {
    /// <summary>
    /// Static, so every mini store shares it; it picks both the click event name and the store type
    /// sent with purchases. Starts as ItemMini.
    /// </summary>
    public static CCStoreType MiniStoreType = CCStoreType.ItemMini;

	[Inject]
	public GameMainController m_MainControl{get;set;}
	
	[Inject]
	public StoreData m_StoreData{ get; set; }
	[Inject]
	public ProducteItemClickSingle m_ProducteClickSingle{ get; set; }

	[Inject]
	public StoreUpdateStateSignal m_UpdateStoreStateSingal{ get; set; }

	[SerializeField]
	private GameObject m_ItemAllitems;
	[SerializeField]
	private  GameObject m_Photo;
	[SerializeField]
	private  GameObject m_Drink;
	[SerializeField]
	private  GameObject m_WeddingCake;
	[SerializeField]
	private  GameObject m_Party;
	[SerializeField]
	private GameObject m_ScaleRoot;
	[SerializeField]
	private Image m_Mask;

    private GameObject m_ShowButton;

    protected override void AddListeners(){
        m_ProducteClickSingle.AddListener(OnProductClick);
		m_UpdateStoreStateSingal.AddListener(AfterPurchased);
        base.AddListeners();
    }
    protected override void RemoveListeners(){
        m_ProducteClickSingle.RemoveListener(OnProductClick);
		m_UpdateStoreStateSingal.RemoveListener(AfterPurchased);
        base.RemoveListeners();
    }
    protected override void Start(){
        base.Start();
        popupkey = "store";
        InitButton();
    }

    /// <summary>
    /// Drinks, Photo and WeddingCake each get their own button. Party gets the party button only
    /// while the current scene is locked, and every other scene gets the all-items button.
    /// </summary>
    private void InitButton()
    {
        GameSceneID SceneID = TabTale.Zenmenia.GameData.Instance.CurSceneID;
        switch (SceneID)
        {
            case GameSceneID.Drinks:
                m_ShowButton = m_Drink;
                break;
            case GameSceneID.Photo:
                m_ShowButton = m_Photo;
                break;
            case GameSceneID.WeddingCake:
                m_ShowButton = m_WeddingCake;
                break;
			case GameSceneID.Party:
			if(m_StoreData.IsCurSceneLock){
				m_ShowButton=m_Party;
			}
			else{
				m_ShowButton=m_ItemAllitems;
			}

                break;
            default:
                m_ShowButton = m_ItemAllitems;
                break;
        }
        // Activated before the destroy calls; DestoryButton skips whichever button was chosen, so
        // only that object survives.
        m_ShowButton.SetActive(true);
        DestoryButton(m_ItemAllitems);
        DestoryButton(m_Drink);
        DestoryButton(m_Photo);
        DestoryButton(m_WeddingCake);
		DestoryButton(m_Party);
    }

    private void DestoryButton(GameObject button)
    {
        if (button != m_ShowButton)
        {
            Destroy(button);
        }
    }

	public override bool OnBackButtonPress()
	{
		OnProductClick ("Close");
		ClosePopup ();
		return true;
	}

    protected override void OnButtonClick(CCButton button)
    {
        switch (button.ButtonID)
        {
            case GameButtonID.Popup_Close:
                ClosePopup();
                OnProductClick("Close");
                    break;
			// Closes this popup before opening the main store and logs the switch as a Main_Store
			// click.
			case GameButtonID.Store_Gostore:
				_view.Close();
				m_MainControl.ShowPopup("Panel_MainStore", TabTale.IModalMaskType.NonMasked);
				OnProductClick("Main_Store");
			break;
            default:
                    break;
            }
    }



	/// <summary>
	/// Unlike the main store, a purchase here also closes the popup.
	/// </summary>
	private void AfterPurchased(){
		SendPurchasedFlurry ();
		ClosePopup ();
	}
	public override void OnDelayClose ()
	{
		base.OnDelayClose ();
		if (m_StoreData.IsSceneLocked(GameData.Instance.CurSceneID)) {
			m_MainCtrl.ShowPopup("Panel_SceneLock", TabTale.IModalMaskType.NonMasked);
		}
	}

    private void SendPurchasedFlurry()
    {
        GameSceneID SceneID = m_MainCtrl.gameData.CurSceneID;
        CCFlurry.OnPurchase(SceneID, MiniStoreType);
        
    }

    private void OnProductClick(string pItem)
    {
        if (string.IsNullOrEmpty(pItem))
        {
            return;
        }

        // Example: with ItemMini the event is ItemsMinistore; with ActivityMini in a scene whose
        // CCFlurry.SceneName is X it is ActivityMinistore_X. With None or Main the name stays
        // empty and nothing is logged.
        string evt = string.Empty;
        if (MiniStoreType == CCStoreType.ItemMini) {
			evt = "ItemsMinistore";
		} else if (MiniStoreType == CCStoreType.ActivityMini) {
			evt = "ActivityMinistore_" + CCFlurry.SceneName (GameData.Instance.CurSceneID);
		}

        if (string.IsNullOrEmpty(evt))
        {
            return;
        }
        CCFlurry.CountWithLuanchInfo(evt, "Click", pItem);
    }

    /// <summary>
    /// This is the same in-place scale-up the main store uses off the Map, with no move from a
    /// button position.
    /// </summary>
    protected override float Show()
    {
		transform.localScale=Vector3.one;
		
		m_ScaleRoot.transform.localScale=Vector3.zero;
		gameObject.SetActive(true);
		LeanTween.scale (m_ScaleRoot,Vector3.one,0.5f).setEase(LeanTweenType.easeInOutSine);
		return 0.5f;
    }

  
    protected override float Hide()
    {
		
		LeanTween.scale (m_ScaleRoot,Vector3.zero,0.5f).setEase(LeanTweenType.easeInOutSine);
		return 0.5f;
  
    }
}
