/*
 * One entry in the picture-selection popup. Start finds the "Text" and "Image" children, shows the
 * blank-page label or the icon depending on isBlankPage, and caches the popup singleton and the
 * scene's GameManager. OnSelect is the tap path: if SetLockState has attached a lock control and
 * it reports locked, the control shows its rewarded-video offer. Otherwise the GameManager
 * switches to this item's Index and the popup closes. SetLockState can run at any time, but
 * OnSelect depends on references that are assigned only in Start.
 */
using UnityEngine;
using TabTale;
using UnityEngine.UI;
using TabTale.Publishing;

public class PaintSelectPicItem : GameView
{
    const string rvFlurryEvent = "Rewarded_Videos";
    const string rvFlurryAvailKey = "Video_Available_Impression";
    const string rvFlurryClickKye = "Video_Clicked";
    public int Index;
    [HideInInspector]
    public GameObject freegetImage;
    [HideInInspector]
    public GameObject BlankPage;
    [HideInInspector]
    public GameObject IconImage;
    public GameObject lockImage;
    public bool mIsUnLock;
    public bool mIsRvReady;
    public bool isBlankPage;
    private PaintPicButtonState m_StateControl;
    public bool isSelect;
    private string pId;
    string selfname;

    [Inject]
    public GamePluginManager pluginManager { get; set; }
    [Inject]
    public IRewardedAds rewardedAds { get; set; }
    [Inject]
    public RewardedAdResultSignal rewardAdResultSignal { get; set; }
    [Inject]
    public RequestRewardedAdsSignal requestRvSignal { get; set; }
    [Inject]
    public TabTale.Zenmenia.GameData gameData { get; set; }
    [Inject]
    public TabTale.InventoryStateModel inventoryStateModel { get; set; }

    public GameManager paintgameManage { get; set; }
    public SelectPicPopupView selectPicPopupView { get; set; }

    protected override void Start()
    {
        base.Start();
        // FindChild returns null when no child has that name, so a missing "Text" or "Image" child
        // throws here, and init then has nothing to toggle.
        BlankPage = transform.FindChild("Text").gameObject;
        IconImage = transform.FindChild("Image").gameObject;
        selectPicPopupView = SelectPicPopupView.Instance;
        selfname = this.gameObject.name;
        init();
        initLock();
        paintgameManage = GameObject.FindObjectOfType<GameManager>();
    }
    public void init()
    {
        // Marks this item as selected when its Index equals the character index that is currently
        // active.
        isSelect = (Index == Character.currentCharacterIndex);
        if (isBlankPage)
        {
            IconImage.SetActive(false);
            BlankPage.SetActive(true);
        }
        else
        {
            IconImage.SetActive(true);
            BlankPage.SetActive(false);
        }
    }
    protected override void OnRegister()
    {
        base.OnRegister();
    }

    protected override void OnUnRegister()
    {
        base.OnUnRegister();
    }

    public void initLock()
    {

        mIsUnLock = true;
        if (mIsUnLock)
        {   //已解锁(付费/RV)
        }
        else            //未解锁
        {
            mIsRvReady = rewardedAds.IsAdReady();
        }
    }
    public void OnSelect()
    {
        // With no lock control attached, the item always behaves as unlocked.
        if (m_StateControl != null && m_StateControl.IsLocked)
        {
            m_StateControl.ShowRV();
            return;
        }
        // paintgameManage and selectPicPopupView are set only in Start, so a tap before Start has
        // run would hit null references.
        paintgameManage.ChangeCharacter(Index);
        selectPicPopupView.popupViewDisAppear();
    }
    void RewardResultEvent(bool pResult, TabTale.GameElementData pData)
    {
    }
    /// <summary>
    /// Creates the lock control under this item with CCLoad.Load, sets foreverLock, moves it to
    /// local z -3 and gives it the rewarded-video key.
    /// </summary>
    public void SetLockState(bool foreverLock, string key)
    {
        m_StateControl = CCLoad.Load<PaintPicButtonState>("PaintpicButtonState",transform);
        m_StateControl.foreverLock = foreverLock;
        CCPosition.SetLocal_Z(m_StateControl.transform, -3);
        m_StateControl.InitRVInfo(GameProductID.AllItems, key);
    }

}
