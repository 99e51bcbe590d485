/*
 * Runs the decoration step for either cupcakes or drinks, chosen by gameData.CurSceneID. Awake
 * loads the matching scene object. Start puts a cup model into each slot and collects the topper
 * colliders, then init may show an interstitial ad, moves the camera and opens the Frosting
 * category. The Next and Previous buttons walk through Frosting, Decoration3d, Topper and, for
 * drinks, DrinkStraw. Each switch resets the camera and rebuilds the item list with a slide.
 * Horizontal drags spin the scene object and vertical drags orbit the camera, and Next on the last
 * category dispatches cakeDecorationSingal.
 */
using System.Collections;
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia;
using TabTale.Publishing;
using UnityEngine;
using UnityEngine.UI;

public class CupCakeAndDrinkDecorationControl : GameView
{
    [SerializeField]
    private GameObject m_RightUI;
    [SerializeField]
    private GameObject m_Mask;
    [SerializeField]
    private CCScrollControl m_CategoryScroll;
    [SerializeField]
    private Image m_Complete;
    [SerializeField]
    private GameObject mCameraRotation;
    [SerializeField]
    private GameObject mCakeRotation;
    /// <summary>
    /// Static scene object loaded in Awake; Start and the drag handler both act on it.
    /// </summary>
    static private GameObject mCakeOverDecoration;
    private CupCakeOverDecoration  mCupCakeOverDecoration;
    [SerializeField]
    private float m_MaxCameraAngle = 40;
    private float m_CurCameraAngle = 0;
    private GameObject PreBtnObj;
    /// <summary>
    /// Gathered in Start after the cups are loaded; an empty array makes both Next checks return
    /// true.
    /// </summary>
    CupCakeTopperCollider[] mColliders;
    
    [SerializeField]
    private Collider m_UICollider;
    private bool m_IsDragRotating = false;
    /// <summary>
    /// Set when a drag starts over m_UICollider; it makes the handler ignore Updated events until
    /// the drag ends.
    /// </summary>
    bool isUGUITouched = false;
    
    DragMoveType m_DragMoveType = DragMoveType.None;
    private CakeCategory m_CurCategory = CakeCategory.CupCakeFrosting;
    
    [SerializeField]
    private SceneNextButton m_NextButton;
    
    [Inject]
    public GameMainController m_MainControl { get; set; }
    [Inject]
    public DragGestureSignal m_dragGestureSignal{ get; set; }
    [Inject]
    public CakeDecorationSingal cakeDecorationSingal { get; set; }
    [Inject]
    public CupCakeDecorationStartSingal cupCakeDecorationStart { get; set; }
    [Inject]
    public CupCakeFrostingSingal cupCakeFrosting { get; set; }
    [Inject]
    public DrinkStrawSingal drinkStrawSingal { get; set; }
    [Inject]
    public GameRecordStateModel m_Record { get; set; }
    [Inject]
    public ILocationManager locationManager { get; set; }
    [Inject]
    public LocationClosedSignal interstitialAdResultSignal { get; set; }
    [Inject]
    public GameData gameData { get; set; }
    
    private bool m_SoundEnable;
	/// <summary>
	/// Cleared by ShowInsterstitial and set by OnInterstitialAdResutl once an ad result arrives.
	/// </summary>
	private bool mIsInterstitlaAdClosed;
    
    private List<CakeItemInfo> m_ItemInfoList = new List<CakeItemInfo>();
    private List<CakeItemButton> m_ButtonList = new List<CakeItemButton>();
    private CakeItemButton m_FirstButton;
    [SerializeField]
    private GameObject m_plantCenter;
    private bool m_CameraMoving;
    
    public static CupCakeAndDrinkDecorationControl Create(CakeShapeType type)
    {

		// Only the UI is loaded here; Awake loads the scene object.
		return CCLoad.Load<CupCakeAndDrinkDecorationControl>("cupcake/cupcakeanddrink_decoration_ui", GameMainController.UICamera.transform);
    	
    }

    /// <summary>
    /// Runs on the frosting signal; Next keeps its Next state and is shown only once every collider
    /// has frosting.
    /// </summary>
    private void CupCakeSetFrosting()
    {
        m_NextButton.SetNextState();
        m_NextButton.gameObject.SetActive(isCanShowNextInFrosting());
    }

    /// <summary>
    /// Runs on the straw signal; Next shows its Complete state only once every collider has a
    /// straw, otherwise it is hidden.
    /// </summary>
    private void SetDrinkStraw()
    {
        if (isCanShowNextInDrinkStraw())
        {
            m_NextButton.SetCompleteState();
            m_NextButton.gameObject.SetActive(true);
        }
        else
        {
            m_NextButton.gameObject.SetActive(false);
        }
    }
    
    protected override void AddListeners()
    {
        base.AddListeners();
        m_dragGestureSignal.AddListener(OnSceneDrag);
        cupCakeFrosting.AddListener(CupCakeSetFrosting);
        drinkStrawSingal.AddListener(SetDrinkStraw);
        interstitialAdResultSignal.AddListener(OnInterstitialAdResutl);
        // Each CCButton gets OnButtonClick, and RemoveListeners unhooks the same set. The Previous
        // button is kept for SetCategory and starts hidden because the first category has no
        // predecessor.
        CCButton[] buttons = GetComponentsInChildren<CCButton>();
        foreach(var btn in buttons)
        {
            if(btn.ButtonID == GameButtonID.Scene_Previous)
            {
                PreBtnObj = btn.gameObject;
                PreBtnObj.SetActive(false);
            }
        	btn.onClick += OnButtonClick;
        }

    }

    private void OnSceneDrag(DragGesture pDragGesture)
    {
        // Drags are dropped while moveCamera runs, so they cannot fight its tween.
        if (m_CameraMoving)
        {
            return;
        }
 
        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                isUGUITouched = CCCollider.IsTouchCollider(GameMainController.UICamera, m_UICollider);
                if (isUGUITouched)
                {
                    return;
                }
                // The direction is fixed once from the first delta: |x| > |y| means horizontal, so
                // (3, -5) or a tie gives vertical.
                m_IsDragRotating = Mathf.Abs(pDragGesture.DeltaMove.x) > Mathf.Abs(pDragGesture.DeltaMove.y);
                m_DragMoveType = Mathf.Abs(pDragGesture.DeltaMove.x) > Mathf.Abs(pDragGesture.DeltaMove.y) ? DragMoveType.Horizontal : DragMoveType.Vertical;
                if(m_DragMoveType == DragMoveType.Horizontal)
                {
                	mCakeRotation.SetActive(false);
                }
                if(m_DragMoveType == DragMoveType.Vertical)
                {
                	mCameraRotation.SetActive(false);
                }
                break;
            case ContinuousGesturePhase.Updated:
                if (isUGUITouched)
                {
                    return;
                }
                if (m_DragMoveType == DragMoveType.Horizontal)
                {
                    // Spins the decoration object about its Y axis by -0.3 times the horizontal
                    // delta.
                    mCakeOverDecoration.transform.Rotate(0f, pDragGesture.DeltaMove.x * -0.3f, 0f); //左右
                }
                else if (m_DragMoveType == DragMoveType.Vertical && !m_InMoveCamera)
                {
                    // The orbit is clamped: at 38 with a maximum of 40, a y delta of -50 adds 5,
                    // is clamped to 40, and only 2 degrees are applied around the object.
                    float delta = pDragGesture.DeltaMove.y * -0.1f;
                    float angle = m_CurCameraAngle;
                    m_CurCameraAngle = Mathf.Clamp(m_CurCameraAngle + delta, -20, m_MaxCameraAngle);
                    float rotAngle = m_CurCameraAngle - angle;
                    // At a clamp limit the step is zero and the camera is left alone.
                    if (rotAngle == 0)
                    {
                        break;
                    }
                    Camera.main.transform.RotateAround(mCakeOverDecoration.transform.position, Vector3.left, rotAngle);
                }
                break;
            // Resets the state so the next drag picks its direction afresh.
            case ContinuousGesturePhase.Ended:
                isUGUITouched = false;
                m_DragMoveType = DragMoveType.None;
                break;
        }
    }
    

    protected virtual void OnButtonClick(CCButton button)
    {
        // Clicks are ignored during the camera reset so the category cannot change under it.
        if (m_CameraMoving)
        {
            return;
        }
        switch(button.ButtonID)
        {
            case GameButtonID.Scene_Next:
                if(!isEndCategory())
                    SetCategory (getNextCategory());
                else
                {
                    // The last category closes the step: the panel, Previous and both rotation
                    // objects are hidden, drags stop, and the decoration signal is dispatched.
                    Hide();
                    PreBtnObj.SetActive(false);
                    mCameraRotation.SetActive(false);
                    mCakeRotation.SetActive(false);
                    m_dragGestureSignal.RemoveListener(OnSceneDrag);
                    cakeDecorationSingal.Dispatch();
                }
                break;
            case GameButtonID.Scene_Previous:
                if(!isFristCategory())
                    SetCategory(getFontCategory());
                break;
            default :
                break;
                
        }
    }
    
    /// <summary>
    /// On the last category Next shows its Complete state, otherwise its Next state. Frosting shows
    /// it only when all are frosted, Topper always shows it, DrinkStraw hides it while any straw is
    /// missing, and other categories keep their current visibility.
    /// </summary>
    private void setNextBtnStatus()
    {
        if(isEndCategory())
		{
			m_NextButton.SetCompleteState();
		}
		else
		{
			m_NextButton.SetNextState();
		}
        if (m_CurCategory == CakeCategory.CupCakeFrosting)
        {
            m_NextButton.gameObject.SetActive(isCanShowNextInFrosting());
        }
        else if (m_CurCategory == CakeCategory.CupCakeTopper)
        {
            m_NextButton.gameObject.SetActive(true);
        }
        else if (m_CurCategory == CakeCategory.DrinkStraw)
        {
            if (isCanShowNextInDrinkStraw())
            {
                m_NextButton.SetCompleteState();
            }
            else
            {
                m_NextButton.gameObject.SetActive(false);
            }
        }
    }
    
	/// <summary>
	/// Forward order Frosting, Decoration3d, Topper, DrinkStraw; anything after that gives Null.
	/// </summary>
	private CakeCategory getNextCategory()
	{
		switch(m_CurCategory)
		{
			case CakeCategory.CupCakeFrosting:
				return CakeCategory.CupCakeDecoration3d;
			case CakeCategory.CupCakeDecoration3d:
				return CakeCategory.CupCakeTopper;
			case CakeCategory.CupCakeTopper:
                return CakeCategory.DrinkStraw;
			default :
				return CakeCategory.Null;
		}
		
	}
	
	/// <summary>
	/// Backward order of getNextCategory; Frosting and unknown values give Null.
	/// </summary>
	private CakeCategory getFontCategory()
	{
		switch(m_CurCategory)
		{
			case CakeCategory.DrinkStraw:
				return CakeCategory.CupCakeTopper;
			case CakeCategory.CupCakeTopper :
				return CakeCategory.CupCakeDecoration3d;
			case CakeCategory.CupCakeDecoration3d :
				return CakeCategory.CupCakeFrosting;
			default :
				return CakeCategory.Null;
		}
		
	}
	
	/// <summary>
	/// Drinks end at DrinkStraw; any other scene ends at Topper, so Next never reaches DrinkStraw
	/// for cupcakes.
	/// </summary>
	private bool isEndCategory()
	{
        if (gameData.CurSceneID == GameSceneID.Drinks)
        {
            return m_CurCategory == CakeCategory.DrinkStraw;
        }
		return m_CurCategory == CakeCategory.CupCakeTopper; 
	}
	private bool isFristCategory()
	{
		return m_CurCategory == CakeCategory.CupCakeFrosting; 
	}

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        m_dragGestureSignal.RemoveListener(OnSceneDrag);
        cupCakeFrosting.RemoveListener(CupCakeSetFrosting);
        drinkStrawSingal.RemoveListener(SetDrinkStraw);
        interstitialAdResultSignal.RemoveListener(OnInterstitialAdResutl);
        CCButton[] buttons = GetComponentsInChildren<CCButton>();
        foreach(var btn in buttons)
        {
        	btn.onClick -= OnButtonClick;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        GetComponent<Canvas>().worldCamera = GameMainController.UICamera;
        // Parks the right panel off-screen at x = 400; init and Show slide it to 0.
        m_RightUI.transform.SetLocal_X(400);
        if (gameData.CurSceneID == GameSceneID.Drinks)
        {
            mCakeOverDecoration = CCLoad.LoadGameObject("drink/drink_over_decoration", new Vector3(-0.8f, -0.0065f, 0.97f));
        }
        else
        {
            mCakeOverDecoration = CCLoad.LoadGameObject("cupcake/cupcake_over_decoration", new Vector3(-0.8f, -0.0065f, 0.97f));    
        }
        
    }

    /// <summary>
    /// Scans all colliders and returns true only if each reports frosting.
    /// </summary>
    private bool isCanShowNextInFrosting()
    {
        bool value = true;
        for (int i = 0; i < mColliders.Length; i++)
        {
            if (mColliders[i].hasFrosting() == false)
            {
                value = false;
            }
        }
        return value;
    }

    private bool isCanShowNextInDrinkStraw()
    {
        bool value = true;
        for (int i = 0; i < mColliders.Length; i++)
        {
            if (mColliders[i].hasDrinkStraw() == false)
            {
                value = false;
            }
        }
        return value;
    }

	/// <summary>
	/// An optional ad comes first, then the start signal; one frame later the camera moves over 0.8
	/// s. Frosting is opened before the panel slides in, and the mask and rotation objects are
	/// switched on when the slide completes.
	/// </summary>
	IEnumerator init()
    {
        Debug.LogError("ShowInsterstitial !!!!!");
        if (GetInsterstitialEnable())
        {
            yield return new WaitForSeconds(0.5f);
            yield return ShowInsterstitial();
        }
		cupCakeDecorationStart.Dispatch();
        yield return new WaitForEndOfFrame();
        Camera.main.gameObject.Move(new Vector3(-0.836f, 0.414f, 1.285f), 0.8f, LeanTweenType.linear);
        Camera.main.gameObject.RotateTo(new Vector3(49, -180f, 0), 0.8f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.8f);
		LeanTween.cancel(m_RightUI);
		SetCategory(CakeCategory.CupCakeFrosting);
		LeanTween.moveLocalX(m_RightUI,0,0.3f).setOnComplete(()=>{
            m_Mask.SetActive(true);
            mCameraRotation.SetActive(true);
            mCakeRotation.SetActive(true);
		});
	}

    /// <summary>
    /// Returns false in a first-time flow while CCBehavior.GameDuration is under 3, when the NoAds
    /// product is owned, or when the SceneTransitions location is not ready; otherwise returns
    /// true.
    /// </summary>
    private bool GetInsterstitialEnable()
	{
        bool isFirstTime = (m_Record.FirstTimeFlow1 || m_Record.FirstTimeFlow2);//currently we have two first time flows
        if (isFirstTime && CCBehavior.GameDuration < 3)
            return false;

        bool hasNoAdsPack = StoreData.Instance.IsPurchased (GameProductID.NoAds);
		if(hasNoAdsPack)
			return false;
		
		if(!locationManager.IsReady(ApplicationLocation.SceneTransitions))
		    return false;
		return true;
	}

	/// <summary>
	/// Clears the flag before showing the ad, then polls it once per frame until
	/// OnInterstitialAdResutl sets it.
	/// </summary>
	private IEnumerator ShowInsterstitial() 
	{
		mIsInterstitlaAdClosed = false;
		Debug.LogWarning("Test : Insterstitial Start !!!");
		locationManager.Show(ApplicationLocation.SceneTransitions);
		while(!mIsInterstitlaAdClosed)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	void OnInterstitialAdResutl(LocationResult pLocationResult )
	{
		Debug.LogWarning("Test : OnInterstitialAdResutl is : " + pLocationResult);
		// A result for either the Interstitial or the SceneTransitions location counts as the ad
		// closing.
		if(pLocationResult.location == ApplicationLocation.Interstitial
			||pLocationResult.location == ApplicationLocation.SceneTransitions)
		{
			Debug.LogWarning("Test : Insterstitial End !!!");
			mIsInterstitlaAdClosed = true;
		}
	}
    
	protected override void Start()
	{
		base.Start();
        m_Mask.SetActive(true);
        mCupCakeOverDecoration = mCakeOverDecoration.GetComponent<CupCakeOverDecoration>();
        GameObject cup = null;
        for (int i = 0; i < mCupCakeOverDecoration.mCupCakes.Length; i++)
        {
            // Each slot gets a model whose path is getCupPath() followed by
            // gameData.getCupIndex(i). It is parented to the slot and centred on it.
            cup = CCLoad.LoadGameObject(getCupPath() + gameData.getCupIndex(i), mCupCakeOverDecoration.mCupCakes[i].transform, true);
            cup.transform.localPosition = Vector3.zero;
        }
        // Collected after the cups are loaded, so colliders inside the loaded models are included.
        mColliders = mCakeOverDecoration.GetComponentsInChildren<CupCakeTopperCollider>();
		StartCoroutine(init());
	}

    private string getCupPath()
    {
        if (gameData.CurSceneID == GameSceneID.Drinks)
        {
            return "drink/glass_001_0";
        }
        return "cupcake/cake@oven_cupcake_cake_0";
    }
    
    private void OnCupSelected()
    {
        // The UI is destroyed only after the 0.3 s slide-out finishes.
        LeanTween.moveLocalX(m_RightUI, 400, 0.3f).setOnComplete(()=>{
            Destroy(gameObject);
        });
        m_Mask.SetActive(true);
    }
	
	public void Hide()
	{	
		m_Mask.SetActive(true);
		LeanTween.cancel(m_RightUI);
		LeanTween.moveLocalX(m_RightUI, 400, 0.3f);
	}
	
	public void Show()
	{
		LeanTween.cancel(m_RightUI);
		LeanTween.moveLocalX(m_RightUI, 0, 0.3f);
	}
    
    private void SetCategory(CakeCategory category)
    {
        // Reports the category start through CCFlurry before the state changes. Previous is hidden
        // only on Frosting, and the camera reset and list rebuild then run side by side.
        CCFlurry.setDecoratingStart(gameData.CurSceneID, gameData.getDecoratingIndex(category, gameData.CurRecipeItemId));
        m_CurCategory = category;
		setNextBtnStatus();
        if (m_CurCategory == CakeCategory.CupCakeFrosting)
        {
            PreBtnObj.SetActive(false);
        }
        else
        {
            PreBtnObj.SetActive(true);
        }
        StartCoroutine(moveCamera());
        StartCoroutine(UpdateList());
    }

    private bool m_InMoveCamera = false;

    /// <summary>
    /// Returns the camera to the default view over 0.3 s. The angle is reset because the view is
    /// back at its origin, and m_CameraMoving blocks drags and clicks meanwhile.
    /// </summary>
    IEnumerator moveCamera()
    {
        m_CameraMoving = true;
        Camera.main.gameObject.Move(new Vector3(-0.836f, 0.414f, 1.285f), 0.3f, LeanTweenType.linear);
        Camera.main.gameObject.RotateTo(new Vector3(49, -180f, 0), 0.3f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.3f);
        m_CurCameraAngle = 0;
        m_CameraMoving = false;
    }

    /// <summary>
    /// Touch and scrolling stay off while the grid slides down to -768 and is cleared. After one
    /// frame it is refilled, and after another it is moved to its own height and slid back to 0.
    /// Then input is restored and a finger guides from the first item to m_plantCenter.
    /// </summary>
    IEnumerator UpdateList()
    {
        GameMainController.Guide.HideFinger();
        m_MainControl.SetTouchEnable(false);
        m_CategoryScroll.ScrollRect.enabled = false;
        var rectTrans = m_CategoryScroll.GridGroup.GetComponent<RectTransform>();
        m_CategoryScroll.GridGroup.gameObject.MoveLocalY(-768, 0.3f);
        yield return new WaitForSeconds(0.3f);
        m_CategoryScroll.Clear();
        yield return new WaitForEndOfFrame();
        this.LoadItemList();
        yield return new WaitForEndOfFrame();
        m_CategoryScroll.GridGroup.transform.SetLocal_Y(rectTrans.GetHeight());
        m_CategoryScroll.GridGroup.gameObject.MoveLocalY(0, 0.3f);
        yield return new WaitForSeconds(0.3f);
        m_CategoryScroll.ScrollRect.enabled = true;
        m_MainControl.SetTouchEnable(true);
        if (m_FirstButton != null)
        {
            GameMainController.Guide.ShowFinger(m_FirstButton.transform.position, m_plantCenter.transform.position, true);
        }
    }
    
    private void LoadItemList()
    {
        // m_FirstButton becomes the first button created, or stays null for an empty list, in
        // which case UpdateList shows no finger.
        m_FirstButton = null;
        m_ButtonList.Clear();
        this.InitItemInfo();
        m_CategoryScroll.GridGroup.SetInfo(m_CurCategory.GetGridInfo());
        var isDragable = m_CurCategory.GetDragEnable();
        foreach (var itemData in m_ItemInfoList)
        {
            CakeItemButton btn = this.CreateItemButton(itemData);
            btn.enableMove = isDragable;
            m_ButtonList.Add(btn);
            if (m_FirstButton == null)
            {
                m_FirstButton = btn;
            }
        }
        m_CategoryScroll.InitSize();
        m_CategoryScroll.SetGridEnable(true);
    }
    
    private CakeItemButton CreateItemButton(CakeItemInfo _data)
    {
        var itemBtn = _data.CreateButton(m_CategoryScroll.GridGroup.transform);
        itemBtn.SetUnSelected();
        return itemBtn;
    }
    
    /// <summary>
    /// Fills the list with ids 1 to GetCount. For Patten each i gives four ids i*100+j, so a count
    /// of 2 yields 101 to 104 and 201 to 204, and id 0 is then inserted at position 1. For Ribbon
    /// the entries at positions 4 and 5 are replaced by ids 6 and 5, which needs at least six
    /// entries.
    /// </summary>
    private void InitItemInfo()
    {
        m_ItemInfoList.Clear();

        var count = gameData.GetCount(m_CurCategory);
        
        for (int i = 1; i <= count; i++)
        {
            if (m_CurCategory == CakeCategory.Patten)
            {
                for (int j = 1; j <= 4; j++)
                {
                    int idx = i * 100 + j;
                    m_ItemInfoList.Add(new CakeItemInfo(m_CurCategory, idx));
                }
            }
            else
            {
                m_ItemInfoList.Add(new CakeItemInfo(m_CurCategory, i));
            }
        }
        if (m_CurCategory == CakeCategory.Patten)
        {
            m_ItemInfoList.Insert(1, new CakeItemInfo(m_CurCategory, 0));
        }
        if (m_CurCategory == CakeCategory.Ribbon)
        {
            var first = new CakeItemInfo(m_CurCategory, 5) ;
            var second = new CakeItemInfo(m_CurCategory, 6);
            m_ItemInfoList[4] = second;
            m_ItemInfoList[5] = first;
        }

    }
}
