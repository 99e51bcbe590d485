/*
 * Runs a cooking scene from the opening pose to serving the finished food. Start places the main
 * character and camera, clears earlier cake data and may open a recipe-selection popup. Injected
 * signals then drive the phases in turn: ingredients start preparation, often after a customer
 * walk-in; cake design plays a win animation, may show an interstitial and opens decoration at
 * Frosting; decoration end runs a camera shot and a photo popup. Closing that popup either goes to
 * the Contest scene or starts serving, where the player drags the portions in cakeList, indexed by
 * m_EatIndex, onto the customer. Flags such as canDrag, canEatCake, mSceneEnd and m_finished carry
 * state between coroutines, and PlayEnd uses m_finished to decide whether the food is saved or
 * deleted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TabTale;
using TabTale.Zenmenia;
using TabTale.Publishing;

/// <summary>
/// Implements all logic for all Cooking scenes.
/// </summary>
public class CakeSceneManager : CCSceneBase
{
    /// <summary>
    /// InitStep dispatches a step number from 0 to 4 on this signal whenever the decoration
    /// category changes.
    /// </summary>
    [Inject]
    public SceneStepSingal m_StepSingal { get; set; }
    /// <summary>
    /// Its dispatch calls SceneTransition, which starts the preparation phase.
    /// </summary>
    [Inject]
    public IngredientsSigin m_IngredientsSigin{get;set;}

    /// <summary>
    /// Its dispatch calls startCakeDesigin, which ends preparation and opens decoration.
    /// </summary>
    [Inject]
    public CakeDesignSigin m_CakeDesignSigin{get;set;}

    /// <summary>
    /// Found in Start; its CurCategory drives how the Next and Previous buttons move between
    /// decoration steps.
    /// </summary>
    CakeUIControl m_UIControl;

    /// <summary>
    /// Found in Start; owns m_CakeObject, which is cloned for saving, cut into serving portions, or
    /// cleaned up when the scene ends unfinished.
    /// </summary>
    CakeControl m_CakeControl;

    [SerializeField]
    private GameObject m_Tray;

    [SerializeField]
    private SceneNextButton m_NextButton;

    /// <summary>
    /// Only this collider's x position is read: during a drag it sets the depth from the camera at
    /// which the screen point is turned into a world point.
    /// </summary>
    [SerializeField]
    private Collider m_CakeCollider;

    /// <summary>
    /// Last world point computed from the drag position in OnSceneDrag's Updated phase.
    /// </summary>
    Vector3 cakePos = Vector3.zero;

    /// <summary>
    /// Drop target for serving: hovering a portion over it opens the customer's mouth, releasing
    /// over it serves the portion, and showCustomerBuy points the guide finger at it.
    /// </summary>
    [SerializeField]
    private Collider m_CustomerCollider;

    [SerializeField]
    public GameObject m_BackBtnObj;


    [SerializeField]
    private GameObject m_Albums;

	/// <summary>
	/// Switched on at the start of the win animation in initCakeDesigin and destroyed 4.5 seconds
	/// later.
	/// </summary>
	[SerializeField]
	private GameObject winParticle;

    private SceneStepControl m_SceneStepControl;

    private CakeStepControl m_CakeStepControl;

    private CCCharacterControl m_CharacterControl;
    GirlAnimationData aniData;
    CCCharacterAnimation mAnimCtrl;

    /// <summary>
    /// Set in Start only when the Birthday Cake scene opens during FirstTimeFlow3; endPreparation
    /// and endDecoration then log extra first-time-flow events.
    /// </summary>
    bool mFirstTimeFlow3;
    /// <summary>
    /// Becomes true only in savePhotoFinish. PlayEnd then saves the food instead of deleting the
    /// stored cake.
    /// </summary>
    bool m_finished;

    /// <summary>
    /// Photo camera object, shown only while a photo is being taken. Start, the photo buttons and
    /// the back button switch it off again.
    /// </summary>
    [SerializeField]
    private TabTale.Zenmenia.PhotoCameraControl mCameraControl;

    /// <summary>
    /// showSceneTransition stops waiting at the customer's bubble once this is true or once 5
    /// seconds have passed.
    /// </summary>
    public bool isClickBubble;
    /// <summary>
    /// Cleared when ShowInsterstitial shows an ad and set by OnInterstitialAdResutl. The ad
    /// coroutine waits on it.
    /// </summary>
    bool mIsInterstitlaAdClosed;
    /// <summary>
    /// Used to inject IModalityManager.
    /// </summary>
    /// <value>The modality manager.</value>
    [Inject]
    public IModalityManager modalityManager { get; set; }

    [Inject]
    public DragGestureSignal m_dragGestureSignal{get;set;}

    [Inject]
    public CakeDecorationSingal cakeDecorationSingal {get;set;}

    #region BaseScene Overrides


    /// <summary>
    /// Add scene specific listeners here
    /// </summary>
    protected override void AddListeners()
    {
	        // Each handler added here is removed with the same delegate in RemoveListeners, so a
	        // new signal subscription needs a matching removal there.
	        base.AddListeners();

        m_IngredientsSigin.AddListener(SceneTransition);
        m_CakeDesignSigin.AddListener(startCakeDesigin);
        m_dragGestureSignal.AddListener(OnSceneDrag);
        cakeDecorationSingal.AddListener(cakeDecorationEnd);
        cakegiftFinishSignal.AddListener(giftFinish);
        cupCakeDecorationStart.AddListener(cupCakeDecoration);
        interstitialAdResultSignal.AddListener(OnInterstitialAdResutl);
    }

    /// <summary>
    /// Remove scene specific listeners here
    /// </summary>
    protected override void RemoveListeners()
    {
        m_IngredientsSigin.RemoveListener(SceneTransition);
        m_CakeDesignSigin.RemoveListener(startCakeDesigin);
        m_dragGestureSignal.RemoveListener(OnSceneDrag);
        cakeDecorationSingal.RemoveListener(cakeDecorationEnd);
        cakegiftFinishSignal.RemoveListener(giftFinish);
        cupCakeDecorationStart.RemoveListener(cupCakeDecoration);
        interstitialAdResultSignal.RemoveListener(OnInterstitialAdResutl);
        // The base removal runs last, mirroring AddListeners, where the base registration runs
        // first.
        base.RemoveListeners();
    }
    /// <summary>
    /// Called when central controller ready to start scene.
    /// </summary>
	protected override void Start()
    {
        // The photo camera object is active only while base.Start runs, then hidden until a photo
        // is taken.
        if (mCameraControl != null)
        {
            mCameraControl.gameObject.SetActive(true);
        }
        base.Start();
        if (mCameraControl != null)
        {
            mCameraControl.gameObject.SetActive(false);
        }
		m_CharacterManager.MainCharacter.SetActive(true);

        m_CharacterControl = m_CharacterManager.MainCharacter;
        // -0.36 matches the y the character is placed at throughout this class, so the shadow sits
        // under its feet.
        m_CharacterControl.Shadow.OffsetY = -0.36f;
        aniData = new GirlAnimationData();
        mAnimCtrl = m_CharacterManager.MainCharacter.Animation;
        // The animator controller and animation data must be set before auto-switching is enabled
        // and SwitchAnimation is called.
        mAnimCtrl.SetAnimatorController("KimAnim");
        mAnimCtrl.SetAnimationData(aniData);
        mAnimCtrl.SetAutoSwithEnable(true);
        mAnimCtrl.SwitchAnimation();

        // Fixed opening camera pose. showSceneTransition tweens the camera from here toward the
        // customer.
        Camera.main.transform.localPosition = new Vector3(0.425f, 0.709f, 2.175f);
        Camera.main.transform.localEulerAngles = new Vector3(16.0f, 180.0f, 0);

        m_CharacterControl.transform.localPosition = new Vector3(0.14f, -0.36f, 0.436f);
        m_CharacterControl.transform.localEulerAngles = new Vector3(0, 0, 0);
        m_CharacterManager.MainCharacter.SetActive(true);
        m_CharacterControl.transform.localScale = Vector3.one *1.1f;

        m_CakeStepControl = GetComponent<CakeStepControl>();
        m_UIControl = GetComponentInChildren<CakeUIControl>();
        m_SceneStepControl = GetComponentInChildren<SceneStepControl>();
		// The player always starts from a fresh cake. When completing a cake for a vote, the vote
		// cake is removed; otherwise any cake already stored for this scene is deleted.
		if (m_GameData.needCompleteCakeForVote) {
			m_GameData.deleteVoteCake();
		}else if(m_GameData.getCake(m_GameData.CurSceneID) != null && !m_GameData.needCompleteCakeForVote){
			m_GameData.deteleCake(m_GameData.CurSceneID);
		}

        m_CakeControl = GetComponentInChildren<CakeControl>();

        // The frosting record is per session, so it is emptied before decoration can add to it.
        m_GameData.m_FrostingRecord.Clear();

        // The back button stays hidden while both FirstTimeFlow and FirstTimeFlow1 are set.
        if (m_Record.FirstTimeFlow && m_Record.FirstTimeFlow1
            && m_BackBtnObj != null)
        {
            m_BackBtnObj.SetActive(false);
        }
        // Every child button with the Scene_Previous ID starts hidden.
        CCButton[] mBtns = GetComponentsInChildren<CCButton>();

        foreach(CCButton btn in mBtns)
        {
            if(btn.ButtonID ==GameButtonID.Scene_Previous)
            {
                btn.gameObject.SetActive(false);
            }
        }

        // Analytics for first-time-flow stages that enter the Birthday Cake scene. Stage 3 also
        // sets mFirstTimeFlow3 for later completion events.
        if (m_GameData.CurSceneID == GameSceneID.BirthdayCake && m_Record.FirstTimeFlow)
        {
            if (m_Record.FirstTimeFlow1)
            {
                CCFlurry.setFlurry("First_Time_Flow_2_Enter_BirthdayCake");
            }

            if (m_Record.FirstTimeFlow3)
            {
                mFirstTimeFlow3 = true;
                CCFlurry.setFlurry("First_Time_Flow_8_Enter_BirthdayCake");
            }

        }

        // SelectPecipePopShow makes the recipe popup appear at most once per scene instance,
        // whether it opens from here or from OnPopupClosed after the store closes.
        if (!StoreData.Instance.IsCurSceneLock && !SelectPecipePopShow)
        {
            SelectPecipePopShow = true;
            GameMainController.Instance.ShowPopup("ui/Panel - SelectPecipe", IModalMaskType.NonMasked);
        }
	}

    /// <summary>
    /// Closes any analytics timer still open, then either saves the finished food or discards the
    /// cake, and always tears down the shared cake UI.
    /// </summary>
    protected override void PlayEnd()
    {
        base.PlayEnd();

        // The flags mean a phase timer was started and not yet ended, so each timer is ended
        // exactly once even when the scene is left mid-phase.
        if (isDecoration)
        {
            endDecoration();
        }
        if (isPreparation)
        {
            endPreparation();
        }

        if (m_finished)
        {
            // Finishing a cake in first-time-flow stage 1 moves the record on to stage 2.
            if (m_Record.FirstTimeFlow && m_Record.FirstTimeFlow1)
            {
                m_Record.FirstTimeFlow1 = false;
                m_Record.FirstTimeFlow2 = true;
            }
            
            if (m_GameData.needCompleteCakeForVote)
            {
                m_GameData.voteSelectScene = m_GameData.CurSceneID;
                if (m_GameData.CurRecipeItemId == RecipeItemId.BirthdayCake_Princess)
                {
                    m_GameData.birthdayCakeIsPrincess = true;
                }
            }
            // mFood was built by setSaveFood inside StartShoot. m_finished is only set by
            // savePhotoFinish, which follows that shot, so mFood exists on this path.
            m_GameData.serMakerCake(mFood);

            if (m_CakeControl != null)
            {
                m_CakeControl.RemoveDragEvent();
            }

        }
        else
        {
            // Unfinished path: the cake's assets are released and the stored cake for this scene
            // is deleted.
            m_CakeControl.CleanAsset();
            m_GameData.deteleCake(m_GameData.CurSceneID);
        }

        // GameData.CakeUI is static, so it is destroyed and nulled here to keep the next scene
        // from seeing a stale reference.
        if (GameData.CakeUI != null)
        {
            Destroy(GameData.CakeUI.gameObject);
            GameData.CakeUI = null;
        }
        // Vote completion applies only to this one visit and is cleared for the next scene.
        m_GameData.needCompleteCakeForVote = false;
    }

    /// <summary>
    /// Process button click events here
    /// </summary>
    /// <param name="button">The CCButton object pressed</param>
    protected override void OnButtonClick(CCButton button)
    {
        base.OnButtonClick(button);
        switch (button.ButtonID)
        {
            // Takes an 800-pixel-wide RGB24 screenshot through the UI camera, puts it on the cake
            // as a photo topper, then closes the photo camera.
            case GameButtonID.Photo_Photoshot:
                CakePhotoControl mCakePhotoControl = GameObject.FindObjectOfType<CakePhotoControl>();
                Texture2D mPhotoTexture = CCLoad.GetScreenShotWithWidth(800, GameMainController.UICamera, TextureFormat.RGB24);
                m_CakeControl.setPhotoTopper(mPhotoTexture);
                mCameraControl.exit();
                mCameraControl.gameObject.SetActive(false);
                break;
            case GameButtonID.Photo_ChangeCamera:
                mCameraControl.SwitchCamera();
                break;
            // Next has three cases: after serving (mSceneEnd) it leaves the scene; at the last
            // decoration category it starts the final shot; otherwise it advances to the category
            // GetNext returns for the current recipe.
            case GameButtonID.Scene_Next:
                if (mSceneEnd)
                {
                    m_GameData.voteSelectScene = m_GameData.CurSceneID;
                    if (m_GameData.CurRecipeItemId == RecipeItemId.BirthdayCake_Princess)
                    {
                        m_GameData.birthdayCakeIsPrincess = true;
                    }
                    // Only when FirstTimeFlow and FirstTimeFlow1 are both set does Next go to the
                    // Map; in every other case it goes to Contest.
                    if (!m_Record.FirstTimeFlow || !m_Record.FirstTimeFlow1)
                    {
                        CCFlurry.setToContestButton(m_GameData.CurSceneID);
                        ChangeScene(GameSceneID.Contest);
                    }
                    else
                    {
                        ChangeScene(GameSceneID.Map);
                    }
                }
                else if(m_UIControl.CurCategory == CakeCategory.Decoration3d)
                {
                    // Leaving Decoration3d closes the category panel and clears CurCategory before
                    // the shot coroutine takes over, the same coroutine cakeDecorationSingal
                    // starts.
                    m_UIControl.showOrHideCakeDesignCategory(false);

                    m_UIControl.CurCategory = CakeCategory.Null;

                    m_UIControl.UpdatePreButton();

                    m_CakeControl.RemoveDragEvent();
                    
                    StartCoroutine(StartShoot());

                    // Reports the last decoration step as completed; SetStep only reports a step's
                    // completion when the next one starts.
                    if (m_Record.FirstTimeFlow && m_Record.FirstTimeFlow1 && m_GameData.CurSceneID == GameSceneID.BirthdayCake)
                    {
                        CCFlurry.setFlurry("First_Time_Flow_BirthdayCake_Decoration_Step_" +
                            m_GameData.getDecoratingIndex(CakeCategory.Decoration3d,m_GameData.CurRecipeItemId) + "_Completed");
                    }

                }
                else
                {
                    CakeCategory mCategory = m_GameData.GetNext(m_UIControl.CurCategory, m_GameData.CurRecipeItemId);
                    m_UIControl.ResetCategory(mCategory);
                    SetStep(mCategory);
                }
                break;
            // Previous asks GetPre for the category before the current one. When that is Frosting
            // the press does nothing, so the player can never step back to the first category.
            case GameButtonID.Scene_Previous:
                CakeCategory mPreCategory = m_GameData.GetPre(m_UIControl.CurCategory, m_GameData.CurRecipeItemId);

                if (mPreCategory == CakeCategory.Frosting)
                {
                    return;
                }
                else
                {
                    m_UIControl.ResetCategory(mPreCategory);
                    SetStep(mPreCategory);
                }
                break;
            case GameButtonID.Photo_Back:
                mCameraControl.exit();
                mCameraControl.gameObject.SetActive(false);
                break;
        }
    }

	/// <summary>
	/// Logs analytics, updates the step indicator and Next button, then lets CakeControl switch to
	/// the category. pShowGuide is true only for the first Frosting step opened by initCakeDesigin.
	/// </summary>
	void SetStep(CakeCategory category, bool pShowGuide = false){

        // During the Birthday Cake first-time flow, each new step also reports the previous one as
        // completed. Example: a category with index 3 logs Step_2_Completed, then Step_3_Start.
        // Frosting has no earlier step, so only its start is logged.
        if (m_Record.FirstTimeFlow && m_Record.FirstTimeFlow1 && m_GameData.CurSceneID == GameSceneID.BirthdayCake)
        {
            if (category != CakeCategory.Frosting)
            {
                CCFlurry.setFlurry("First_Time_Flow_BirthdayCake_Decoration_Step_" +
                (m_GameData.getDecoratingIndex(category, m_GameData.CurRecipeItemId) - 1) + "_Completed");
            }
            CCFlurry.setFlurry("First_Time_Flow_BirthdayCake_Decoration_Step_" +
                    m_GameData.getDecoratingIndex(category, m_GameData.CurRecipeItemId) + "_Start");
        }
        CCFlurry.setDecoratingStart(m_GameData.CurSceneID, m_GameData.getDecoratingIndex(category, m_GameData.CurRecipeItemId));

        InitStep(category);
        InitNextButton(category);

        // During decoration the Next button carries no scene target; scene changes are made in
        // OnButtonClick through ChangeScene.
        m_NextButton.SetNextSceneID(GameSceneID.None);
        StartCoroutine(m_CakeControl.SetCakeCategory(category, pShowGuide));
	}


    /// <summary>
    /// Decoration3d is the step that finishes decorating, so its Next button shows the complete
    /// state; any other category shows the plain Next state.
    /// </summary>
    void InitNextButton(CakeCategory category)
    {
        switch (category)
        {
            case CakeCategory.Decoration3d:
                m_NextButton.SetCompleteState();
                m_NextButton.StopPingpong();
                break;
            default:
                GameSignal.Instance.SetNextButtonState(NextButtonState.Next);
                m_NextButton.StopPingpong();
                break;

        }
    }

    /// <summary>
    /// Maps categories to indicator steps: Frosting 0, Patten 1, Cream and Ribbon both 2, Topper 3,
    /// Decoration3d 4. Any other category dispatches nothing and leaves the indicator unchanged.
    /// </summary>
    void InitStep(CakeCategory category)
    {
        switch (category)
        {
            case CakeCategory.Frosting:
                m_StepSingal.Dispatch(0);
                break;
            case CakeCategory.Patten:
                m_StepSingal.Dispatch(1);
                break;
            case CakeCategory.Cream:
            case CakeCategory.Ribbon:
                m_StepSingal.Dispatch(2);
                break;
            case CakeCategory.Topper:
                m_StepSingal.Dispatch(3);
                break;
            case CakeCategory.Decoration3d:
                m_StepSingal.Dispatch(4);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Handles the ingredients signal. A Princess birthday cake during FirstTimeFlow3 ends the
    /// whole first-time flow.
    /// </summary>
    void SceneTransition()
    {

        if (m_Record.FirstTimeFlow && m_Record.FirstTimeFlow3 && m_GameData.CurRecipeItemId == RecipeItemId.BirthdayCake_Princess)
        {
            m_Record.FirstTimeFlow3 = false;
            m_Record.FirstTimeFlow = false;
        }

		// When completing a cake for a vote, the customer walk-in is skipped, preparation starts
		// at once and the main character is hidden.
		if (m_GameData.needCompleteCakeForVote) {
			startIngredients ();
            m_CharacterManager.MainCharacter.SetActive(false);
		}else{
        	StartCoroutine(showSceneTransition());
		}
    }


	/// <summary>
	/// Starts the preparation timer, then initializes the step controller for the preparation
	/// steps.
	/// </summary>
	void startIngredients(){
		startPreparation();
		
		m_CakeStepControl.init();
	}
    /// <summary>
    /// Hidden copy of the decorated food built by setSaveFood and handed to serMakerCake in
    /// PlayEnd.
    /// </summary>
    GameObject mFood;
    
    /// <summary>
    /// Guards the recipe-selection popup so it appears at most once per scene instance.
    /// </summary>
    bool SelectPecipePopShow = false;

    /// <summary>
    /// Walk-in sequence: a customer is created, the character walks and the camera pans to the
    /// customer, the order bubble waits, then both return to the counter and preparation begins
    /// while the character is still walking.
    /// </summary>
    IEnumerator showSceneTransition()
    {
		createCustomer ();

        // The customer's sound is off during the walk, on while the bubble is shown and off again
        // afterwards.
        mCustomerControl.Animation.SetSoundEnable(false);

        ISceneAnimationData CustomerAnimData = null;
        // Animation data follows the customer's character ID.
        switch (mCustomerData.CharacterId)
        {
            case GameCharacterID.Baby:
                CustomerAnimData = new CharacterAnimationData();
                break;
            case GameCharacterID.Bunny:
                CustomerAnimData = new BunnyAnimationData();
                break;
            case GameCharacterID.Kitty:
                CustomerAnimData = new KittyAnimtionData();
                break;
            case GameCharacterID.Puppy:
                CustomerAnimData = new PuppyAnimtionData();
                break;
        }
        mCustomerControl.Animation.SetAnimationData(CustomerAnimData);
        mCustomerControl.Animation.SwitchAnimation();

        m_CharacterControl.Animation.PlayAnimation(m_GameData.CA_Dress_Walk);
        LeanTween.rotateY(m_CharacterControl.gameObject, -90, 0.3f);
        CCAction.MoveLocalX(m_CharacterControl.gameObject, -1.035f, 1.5f, LeanTweenType.linear);

        CCAction.MoveLocal(Camera.main.gameObject, new Vector3(-0.817f, 0.396f, -0.046f), 2.3f, LeanTweenType.linear);
        CCAction.RotateTo(Camera.main.gameObject, new Vector3(2.9f, -90, 0), 2.3f, LeanTweenType.linear);

        // 2.3 seconds equals the camera tween's duration, so the bubble appears once the camera
        // has arrived. The character's 1.5-second walk has already finished by then.
        yield return new WaitForSeconds(2.3f);
        m_CharacterControl.Animation.PlayAnimation(m_GameData.CA_Dress_Standby);
        mCustomerControl.Animation.SetSoundEnable(true);

        FindObjectOfType<CustomerBubbleView>().showBubble();
        float startTime = Time.time;
        // Waits frame by frame until the bubble is clicked or 5 seconds pass. Example: if
        // startTime is 10.0, the loop runs while Time.time is below 15.0.
        while(!isClickBubble && startTime + 5 > Time.time)
        {
            yield return new WaitForEndOfFrame();
        }
        FindObjectOfType<CustomerBubbleView>().hideBubble();
        mCustomerControl.Animation.SetSoundEnable(false);
        yield return new WaitForSeconds(0.5f);  
        // The turn back toward the counter depends on the recipe: 140 for chocolate birthday cake,
        // 180 for cheese wedding cake and apple-kiwi smoothie, 210 for the rest.
        switch (m_GameData.CurRecipeItemId)
        {
            case RecipeItemId.BirthdayCake_Chocolate:
                LeanTween.rotateY(m_CharacterControl.gameObject, 140, 0.3f);
                break;
            case RecipeItemId.WeddingCake_Cheese:
			case RecipeItemId.Smoothie_AppleKiwi:
                LeanTween.rotateY(m_CharacterControl.gameObject, 180, 0.3f);
                break;
            default:
                LeanTween.rotateY(m_CharacterControl.gameObject, 210, 0.3f);
                break;
        }
         
        CCAction.MoveLocal(Camera.main.gameObject, new Vector3(-0.616f, 1.407f, 2.239f), 1.0f, LeanTweenType.linear);
        CCAction.RotateTo(Camera.main.gameObject, new Vector3(26.7f, -180, 0), 1.0f, LeanTweenType.linear);

        // 1.3 seconds covers the 1.0-second camera tween and the 0.3-second turn before the walk
        // starts.
        yield return new WaitForSeconds(1.3f);
        m_CharacterControl.Animation.PlayAnimation(m_GameData.CA_Dress_Walk);
       
        // The walk target depends on the recipe in the same three groups as the turn above.
        switch (m_GameData.CurRecipeItemId)
        {
            case RecipeItemId.BirthdayCake_Chocolate:
                CCAction.MoveLocal(m_CharacterControl.gameObject, new Vector3(-0.06f, -0.36f, -0.03f), 1.4f, LeanTweenType.linear);
                break;
            case RecipeItemId.WeddingCake_Cheese:
			case RecipeItemId.Smoothie_AppleKiwi:
                CCAction.MoveLocal(m_CharacterControl.gameObject, new Vector3(-1.035f,-0.36f , -0.078f), 1.0f, LeanTweenType.linear);
                break;
            default:
                CCAction.MoveLocal(m_CharacterControl.gameObject, new Vector3(-1.235f, -0.36f, -0.031f), 1.0f, LeanTweenType.linear);
                break;
        }
        yield return new WaitForSeconds(0.2f);

		// Preparation starts 0.2 seconds into the walk. The character is hidden 1.2 seconds later,
		// 1.4 seconds after the walk began, which is the length of the longest walk tween.
		startIngredients ();

        yield return new WaitForSeconds(1.2f);
        m_CharacterManager.MainCharacter.SetActive(false);
    }
    [Inject]
    public ILocationManager locationManager { get; set; }

    [Inject]
    public LocationClosedSignal interstitialAdResultSignal { get; set; }

	/// <summary>
	/// An interstitial is allowed only if none of the three checks refuse it: the early
	/// first-time-flow stages before GameDuration reaches 3, a NoAds purchase, or a location that
	/// is not ready.
	/// </summary>
	bool GetInsterstitialEnable()
	{
        bool mFTF = m_Record.FirstTimeFlow1 || m_Record.FirstTimeFlow2;

        if (mFTF)
        {
            if (CCBehavior.GameDuration < 3)
            {
                return false;
            }
        }

        //Check Purchase
        bool mIsPurchased = StoreData.Instance.IsPurchased(GameProductID.NoAds);

		if(mIsPurchased)
		{
			return false;
		}

		//Check Ready 
		if(!locationManager.IsReady(ApplicationLocation.SceneTransitions))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Shows the scene-transition ad and returns only after OnInterstitialAdResutl sets
	/// mIsInterstitlaAdClosed.
	/// </summary>
	IEnumerator ShowInsterstitial()
	{
        mIsInterstitlaAdClosed = false;
		
		Debug.LogWarning("Test : Insterstitial Start !!!");
		locationManager.Show(ApplicationLocation.SceneTransitions);
		
		while (!mIsInterstitlaAdClosed) 
		{
			yield return new WaitForEndOfFrame ();
		}
	}

    /// <summary>
    /// Only results for the Interstitial or SceneTransitions locations release ShowInsterstitial's
    /// wait; results for other locations are logged and ignored.
    /// </summary>
    void OnInterstitialAdResutl(LocationResult pLocationResult)
    {
        Debug.LogWarning("Test : OnInterstitialAdResutl is : " + pLocationResult);
        if (pLocationResult.location == ApplicationLocation.Interstitial || pLocationResult.location == ApplicationLocation.SceneTransitions)
        {
            Debug.LogWarning("Test : Insterstitial End !!!");
            mIsInterstitlaAdClosed = true;
        }
    }

    CharacterData mCustomerData;
    /// <summary>
    /// Builds a random customer, positions and scales it, sets its animator controller and attaches
    /// its model.
    /// </summary>
    void createCustomer()
    {
        mCustomerData = m_GameData.getRandomCharacter();

        mCustomerControl = CCCharacterControl.CreateCharacter(mCustomerData.CharacterId);


        mCustomerControl.transform.localPosition = new Vector3(mCustomerData.PosX, mCustomerData.PosY, 0);
        mCustomerControl.transform.localEulerAngles = new Vector3(0, 90, 0);
        mCustomerControl.transform.localScale = Vector3.one * 1.7f;

        mCustomerControl.Animation.SetAnimatorController(mCustomerData.AnimatorControlStr);

        // Collected before the model is loaded under the customer, so the bone search in BindBone
        // sees only the customer's own transforms, not the new model's bones.
        Transform[] hips = mCustomerControl.GetComponentsInChildren<Transform>();

        // {1:D3} pads the number to three digits. Example: a CharacterName of Name gives
        // Character/Name_001.
        string modelPath = string.Format("Character/{0}_{1:D3}", mCustomerData.CharacterName, 1);
        GameObject c_tobj = CCLoad.LoadGameObject(modelPath, mCustomerControl.transform, true);

        // If the model fails to load, the customer object keeps no model, but mCustomerControl is
        // still set for the rest of the scene.
        if (c_tobj == null)
        {
            return;
        }

        // Each skinned mesh in the loaded model is re-pointed at the customer's matching
        // transforms, so the customer's animator moves it.
        SkinnedMeshRenderer[] smrs = c_tobj.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (var smr in smrs)
        {


            BindBone(hips, smr);
        }

        if (mCustomerData.CharacterId == GameCharacterID.Baby)
        {
            // For the Baby, the object tagged Head is moved under the customer. Reassigning the
            // same avatar then sets up the Animator again with the changed hierarchy.
            GameObject tHeadObj = GameObject.FindWithTag("Head");
            tHeadObj.transform.parent = mCustomerControl.transform;


            UnityEngine.Avatar tAvatar = mCustomerControl.GetComponent<Animator>().avatar;
            mCustomerControl.GetComponent<Animator>().avatar = null;
            mCustomerControl.GetComponent<Animator>().avatar = tAvatar;
        }

    }

    /// <summary>
    /// Ends the preparation timer before the design coroutine starts, so only one phase is timed at
    /// a time.
    /// </summary>
    void startCakeDesigin()
    {
        endPreparation();
        StartCoroutine(initCakeDesigin());
    }

    /// <summary>
    /// Plays a win moment (pose, fireworks, win animation), may show an interstitial, then moves
    /// the camera to the decoration view and opens decoration at Frosting with the guide shown.
    /// </summary>
    IEnumerator initCakeDesigin()
    {
        m_CharacterManager.MainCharacter.SetActive(true);
        m_CharacterControl.transform.localPosition = new Vector3(-0.051f, -0.36f, -0.346f);
        m_CharacterControl.transform.localEulerAngles = new Vector3(0, 18, 0);
        m_CharacterControl.transform.localScale = Vector3.one * 1.1f;

        m_CharacterControl.Animation.PlayAnimation(m_GameData.CA_Dress_Standby);

        CCAction.MoveLocal(Camera.main.gameObject, new Vector3(0.297f, 0.309f, 1.156f), 0.8f, LeanTweenType.linear);
        CCAction.RotateTo(Camera.main.gameObject, new Vector3(11.6f, -180, 0), 0.8f, LeanTweenType.linear);


        // Waits for the 0.8-second camera tween before the celebration starts.
        yield return new WaitForSeconds(0.8f);

		if(winParticle != null)
		{
			winParticle.SetActive(true);
		}
		CCSound.Play (GameAudioType.Gift_Fireworks);
		m_CharacterControl.Animation.PlayAnimation (m_GameData.CA_Dress_Win);
		yield return new WaitForSeconds (4.5f);
		Destroy (winParticle);

        Debug.LogError("ShowInsterstitial !!!!!");
        // With an ad, 0.5-second pauses surround the wait for it to close.
        if (GetInsterstitialEnable())
        {
            yield return new WaitForSeconds(0.5f);
            yield return ShowInsterstitial();
            yield return new WaitForSeconds(0.5f);
        }

        m_CharacterManager.MainCharacter.SetActive(false);

        // Decoration uses a world-space camera pose set at once, not tweened.
        Camera.main.gameObject.transform.position = new Vector3(-0.848f, 0.348f, 1.755f);
        Camera.main.gameObject.transform.eulerAngles = new Vector3(23.7f, -180.0f, 0f);

        yield return new WaitForEndOfFrame();

        // initShape runs one frame after the camera jump, and drag events are added 0.3 seconds
        // after that.
        m_CakeControl.initShape ();

        yield return new WaitForSeconds(0.3f);

        m_CakeControl.addEvent ();
        

        m_UIControl.showOrHideCakeDesignCategory (true);

        // The decoration timer starts before SetStep, so the first step's events fall inside it.
        startDecoration();

		CakeCategory mCategory = CakeCategory.Frosting;
		m_UIControl.ResetCategory (mCategory);
		SetStep (mCategory,true);
    }
    

    /// <summary>
    /// Handles the decoration-end signal with the same shot sequence the Next button starts from
    /// Decoration3d.
    /// </summary>
    void cakeDecorationEnd()
    {
        StartCoroutine(StartShoot());
    }

    /// <summary>
    /// The character moves for 2 seconds: 0.5 seconds of standby plus 1.5 seconds of walking fill
    /// the move, then it turns and plays the win animation.
    /// </summary>
    IEnumerator showPlayerAni()
    {
        LeanTween.move(m_CharacterControl.gameObject, new Vector3(-0.393f, -0.36f, 0.466f), 2);
        m_CharacterControl.Animation.PlayAnimation(m_GameData.CA_Dress_Standby);
        yield return new WaitForSeconds(0.5f);
        m_CharacterControl.Animation.PlayAnimation(m_GameData.CA_Dress_Walk);
        yield return new WaitForSeconds(1.5f);
        LeanTween.rotateY(m_CharacterControl.gameObject, -25,0.2f);
        yield return new WaitForSeconds(0.2f);
        m_CharacterControl.Animation.PlayAnimation(m_GameData.CA_Dress_Win);
    }
	[SerializeField]
	private Animation m_CameraAni;
	[SerializeField]
	private ParticleSystem mFireworks;
    /// <summary>
    /// Final shot: decoration ends, touch is blocked, a hidden copy of the food is saved, the
    /// camera follows the animated path, then settles on a recipe pose and opens the Cake_Shot
    /// popup.
    /// </summary>
    IEnumerator StartShoot()
    {
        endDecoration();

        m_CakeControl.hideGuide();
        GameMainController.Guide.HideFinger();
        // Touch stays off for the whole shot and is enabled again just before the popup opens.
        m_MainController.SetTouchEnable(false);
		// The copy is made before savePhotoFinish reparents and cuts m_CakeObject, so the saved
		// food is the whole decorated cake.
		setSaveFood ();
        m_CharacterControl.transform.localPosition = new Vector3(0.446f,-0.36f,0.417f);
        m_CharacterControl.transform.localEulerAngles = new Vector3(0, -90, 0);
        m_CharacterManager.MainCharacter.SetActive(true);
        StartCoroutine(showPlayerAni());
        Transform tPosObj = m_CameraAni.transform.Find("Camera001");
        Transform tTargetObj = m_CameraAni.transform.Find("Camera001.Target");
        
		LeanTween.move (Camera.main.gameObject, new Vector3(-0.804037f,0.55567f,1.640234f), 0.5f);
		LeanTween.rotate (Camera.main.gameObject, new Vector3(31.16302f,179.6336f,0),0.5f);
		// 0.49 seconds lets the 0.5-second tween almost finish before the camera animation takes
		// over.
		yield return new WaitForSeconds (0.49f);
		m_CameraAni.Play ();
		if (mFireworks != null) {
			mFireworks.Play(true);
			CCSound.Play (GameAudioType.Gift_Fireworks);
		}

		float tStartTime = Time.time;
		// For the clip's length, each frame copies Camera001's position to the main camera and
		// aims it at Camera001.Target. Example: a 3-second clip drives the camera for 3 seconds.
		while(tStartTime + m_CameraAni.clip.length > Time.time)
		{
			Camera.main.transform.position = tPosObj.position;
            Camera.main.transform.LookAt(tTargetObj.position);
			yield return new WaitForEndOfFrame();
		}

        // The settling pose is chosen by recipe first (normal or chocolate birthday, then
        // princess), then by the Wedding Cake scene, with a fallback for the rest.
        if (m_GameData.CurRecipeItemId == RecipeItemId.BirthdayCake_Normal || m_GameData.CurRecipeItemId == RecipeItemId.BirthdayCake_Chocolate)
        {
            CCAction.MoveLocal(Camera.main.gameObject, new Vector3(-0.8f, 0.44f, 1.493f), 1.0f, LeanTweenType.linear);
            CCAction.RotateTo(Camera.main.gameObject, new Vector3(30f, -180f, 0), 1.0f, LeanTweenType.linear);
        }
        else if (m_GameData.CurRecipeItemId == RecipeItemId.BirthdayCake_Princess)
        {
            CCAction.MoveLocal(Camera.main.gameObject, new Vector3(-0.8f, 0.538f, 1.524f), 1.0f, LeanTweenType.linear);
            CCAction.RotateTo(Camera.main.gameObject, new Vector3(33.1f, -180f, 0), 1.0f, LeanTweenType.linear);
        }
        else if (m_GameData.CurSceneID == GameSceneID.WeddingCake)
        {
            CCAction.MoveLocal(Camera.main.gameObject, new Vector3(-0.8f, 0.525f, 1.566f), 1.0f, LeanTweenType.linear);
            CCAction.RotateTo(Camera.main.gameObject, new Vector3(31.65f, -180f, 0), 1.0f, LeanTweenType.linear);
        }
        else
        {
            CCAction.MoveLocal(Camera.main.gameObject, new Vector3(-0.8f, 0.413f, 1.345f), 1.0f, LeanTweenType.linear);
            CCAction.RotateTo(Camera.main.gameObject, new Vector3(44.58f, -180f, 0), 1.0f, LeanTweenType.linear);
        }
        yield return new WaitForSeconds(1.0f);
        m_MainController.SetTouchEnable(true);
        CCSound.Play(GameAudioType.Button_Photo);
        GameMainController.Instance.ShowPopup("Cake_Shot");
    }
    GameObject mEatFood;
    /// <summary>
    /// Builds mFood, a hidden static copy of the finished food. Cupcakes and drinks clone the
    /// scene's GameFoodInformation object; cakes get a new plate holding a 0.375-scale clone of the
    /// cake.
    /// </summary>
    void setSaveFood()
    {
        if (m_GameData.CurSceneID == GameSceneID.CupCake || m_GameData.CurSceneID == GameSceneID.Drinks)
        {
            GameObject obj = FindObjectOfType<GameFoodInformation>().gameObject;

            mFood = Instantiate(obj);
        }
        else
        {
            mFood = CCLoad.LoadGameObject("plate_001", Vector3.zero);
            GameFoodInformation mInformation = mFood.AddComponent<GameFoodInformation>();
            mInformation.mSceneId = m_GameData.CurSceneID;
            GameObject mEatCake = Instantiate(m_CakeControl.m_CakeObject) as GameObject;
            mEatCake.transform.parent = mFood.transform;
            mEatCake.transform.localPosition = new Vector3(0f, 0f, 0.015f);
            mEatCake.transform.localScale = Vector3.one * 0.375f;
            mInformation.mFood = mEatCake;
        }
        Transform[] trans = mFood.GetComponentsInChildren<Transform>();
        // Scripts are removed from each object in the copy unless the object is named
        // plate_001(Clone); every collider is removed too, so the copy neither reacts nor gets hit
        // by raycasts.
        foreach (Transform tran in trans)
        {
            MonoBehaviour[] monos = tran.GetComponents<MonoBehaviour>();

            foreach (MonoBehaviour mono in monos)
            {
                if (mono.name != "plate_001(Clone)")
                {
                    Destroy(mono);
                }
            }
        }

        Collider[] mCols = mFood.GetComponentsInChildren<Collider>();

        foreach(Collider col in mCols)
        {
            Destroy(col);
        }

        // Zero scale keeps the copy invisible in this scene.
        mFood.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Closing Cake_Shot continues the flow. Closing the store reopens the recipe popup if the
    /// scene is now unlocked and the popup has not yet been shown.
    /// </summary>
    protected override void OnPopupClosed(string popupkey)
    {
        if (popupkey == "Cake_Shot")
        {
            savePhotoFinish();
        }

        if (popupkey == "store" && !StoreData.Instance.IsCurSceneLock && !SelectPecipePopShow)
        {
            SelectPecipePopShow = true;
            GameMainController.Instance.ShowPopup("ui/Panel - SelectPecipe", IModalMaskType.NonMasked);
        }
    }

    /// <summary>
    /// After the photo, the cake is saved as finished. A vote completion goes straight to Contest;
    /// otherwise the camera turns to the customer and the food is split into the portions held in
    /// cakeList for serving.
    /// </summary>
    void savePhotoFinish()
    {
        CCFlurry.setFlurry(CCFlurry.getFlurrySceneName(m_GameData.CurSceneID) + "_6_Photo");
        m_finished = true;
        if (m_GameData.needCompleteCakeForVote == false)
        {

            cakeList = new List<GameObject>();

            m_CharacterManager.MainCharacter.SetActive(false);

            mCustomerControl.Animation.SetSoundEnable(true);

            Camera.main.transform.localPosition = new Vector3(-0.45f, 0.46f, -0.046f);
            Camera.main.transform.localEulerAngles = new Vector3(8, -90, 0);

            // Cupcakes and drinks use the scene's CupCakeOverDecoration object, moved to the same
            // serving spot CutFinished uses for cakes.
            if (m_GameData.CurSceneID == GameSceneID.CupCake || m_GameData.CurSceneID == GameSceneID.Drinks)
            {
                mEatFood = FindObjectOfType<CupCakeOverDecoration>().gameObject;
                mEatFood.transform.position = new Vector3(-1.66f, 0f, -0.34f);
                mEatFood.transform.eulerAngles = new Vector3(0f, 90f, 0f);
                if (m_GameData.CurSceneID == GameSceneID.CupCake)
                {
                    // The tag set here tells OnSceneDrag which kind of portion a drag on this
                    // object picks up.
                    mEatFood.tag = "CupCake";
                    Transform[] allTransforms = mEatFood.GetComponentsInChildren<Transform>();
                    List<GameObject> tempArray = new List<GameObject>();
                    // Children whose names contain the piece name are gathered in hierarchy order.
                    // At least four are required, and they are served in the order 2, 3, 0, 1.
                    for (int i = 0; i < allTransforms.Length; i++)
                    {
                        if (allTransforms[i].name.Contains("cake@oven_cupcake_cake"))
                        {
                            tempArray.Add(allTransforms[i].gameObject);
                        }
                    }
                    cakeList.Add(tempArray[2]);
                    cakeList.Add(tempArray[3]);
                    cakeList.Add(tempArray[0]);
                    cakeList.Add(tempArray[1]);
                }
                else
                {
                    mEatFood.tag = "Drink";
                    Transform[] allTransforms = mEatFood.GetComponentsInChildren<Transform>();
                    List<GameObject> tempArray = new List<GameObject>();
                    for (int i = 0; i < allTransforms.Length; i++)
                    {
                        if (allTransforms[i].name.Contains("glass_001"))
                        {
                            tempArray.Add(allTransforms[i].gameObject);
                        }
                    }
                    cakeList.Add(tempArray[2]);
                    cakeList.Add(tempArray[3]);
                    cakeList.Add(tempArray[0]);
                    cakeList.Add(tempArray[1]);
                }
                // A box collider centered 0.1 up with 0.2 sides is what the raycast in OnSceneDrag
                // hits.
                BoxCollider mEatColliders = mEatFood.GetComponent<BoxCollider>();
                if(mEatColliders == null)
                {
                    mEatColliders = mEatFood.AddComponent<BoxCollider>();
                }
                mEatColliders.center = new Vector3(0, 0.1f, 0);
                mEatColliders.size = Vector3.one * 0.2f;
                StartCoroutine(showCustomerBuy());
            }
            else
            {
                mEatFood = CCLoad.LoadGameObject("plate_001", Vector3.zero);
                if (m_GameData.CurSceneID == GameSceneID.WeddingCake)
                {
                    mEatFood.tag = "WeddingCake";
                }
                else
                {
                    mEatFood.tag = "BirthdayCake";
                }
                // Cakes are moved onto a fresh plate. Scripts are removed from every object except
                // those named SceneControl, all colliders are replaced by one 0.2 by 0.2 by 0.25
                // box, and the cake is reset to the origin before cutting.
                m_CakeControl.m_CakeObject.transform.parent = mEatFood.transform;
                Transform[] mDestroyTrans = mEatFood.GetComponentsInChildren<Transform>();
                foreach (Transform mDestroyTran in mDestroyTrans)
                {
                    if (mDestroyTran.name != "SceneControl")
                    {
                        MonoBehaviour[] mDestroyMons = mDestroyTran.GetComponents<MonoBehaviour>();
                        foreach (MonoBehaviour mDestroyMon in mDestroyMons)
                        {
                            Destroy(mDestroyMon);
                        }
                    }
                }
                Collider[] mCols = mEatFood.GetComponentsInChildren<Collider>();

                foreach (Collider col in mCols)
                {
                    Destroy(col);
                }
                BoxCollider mEatColliders = mEatFood.AddComponent<BoxCollider>();
                mEatColliders.size = new Vector3(0.2f, 0.2f, 0.25f);

                m_CakeControl.m_CakeObject.transform.position = Vector3.zero;
                m_CakeControl.m_CakeObject.transform.rotation = Quaternion.identity;

                Transform[] caketrans = m_CakeControl.m_CakeObject.GetComponentsInChildren<Transform>();

                for (int i = 0; i < caketrans.Length; i++)
                {
                    // The first princess topper found is lifted onto the plate so it is not cut
                    // with the cake. CutFinished puts it back on a piece.
                    if (caketrans[i].name.Contains("princesscake_decoration_topper"))
                    {
                        curTop = caketrans[i].gameObject;
                        curTop.transform.SetParent(m_CakeControl.m_CakeObject.transform.parent);
                        break;
                    }
                }
                CutCake(m_CakeControl.m_CakeObject);
            }
        }
        else
        {
            ChangeScene(GameSceneID.Contest);
        }
    }
    /// <summary>
    /// Topper held aside during cutting and reattached by CutFinished.
    /// </summary>
    GameObject curTop;
    /// <summary>
    /// Portions in serving order. OnSceneDrag always picks cakeList[m_EatIndex], whichever part of
    /// the food the drag started on.
    /// </summary>
    List<GameObject> cakeList;
    /// <summary>
    /// Receives the cut pieces, puts the topper on piece 3, places the plate at the serving spot
    /// and queues the pieces so piece 3 is served first.
    /// </summary>
    protected override void CutFinished(GameObject[] pObjs)
    {
        if (curTop != null)
        {
            curTop.transform.SetParent(pObjs[3].transform);
            curTop.transform.localPosition = Vector3.zero;
            curTop.transform.localScale = Vector3.one;
            curTop = null;
        }

        mEatFood.transform.localPosition = new Vector3(-1.66f, 0f, -0.34f);
        if (pObjs != null && pObjs.Length == 4)
        {
            // Serving order is 3, 0, 1, 2. Because cakeList[0] is piece 3, the first portion
            // served carries the topper.
            cakeList.Add(pObjs[3]);
            cakeList.Add(pObjs[0]);
            cakeList.Add(pObjs[1]);
            cakeList.Add(pObjs[2]);
        }
        for (int i = 0; i < pObjs.Length; i++)
        {
            // Each piece returns to the 0.015 offset the whole cake had on the plate in
            // setSaveFood.
            pObjs[i].transform.localPosition = new Vector3(0, 0, 0.015f);
        }
        StartCoroutine(showCustomerBuy());
    }

    /// <summary>
    /// Rebuilds the renderer's bone list from same-named transforms in hips, keeping the renderer's
    /// bone order. With duplicate names the first match wins, and a bone with no match is left out
    /// of the new array.
    /// </summary>
    void BindBone(Transform[] hips, SkinnedMeshRenderer smr)
    {
        List<Transform> mHips = new List<Transform>();

        for (int i = 0; i < smr.bones.Length; i++)
        {
            for (int j = 0; j < hips.Length; j++)
            {
                if (hips[j].name == smr.bones[i].name)
                {

                    mHips.Add(hips[j]);
                    break;
                }
            }
        }
        smr.bones = mHips.ToArray();
    }

    /// <summary>
    /// Shows a guide finger from the food to the customer in UI space and allows dragging until
    /// every portion has been eaten.
    /// </summary>
    IEnumerator showCustomerBuy()
    {
        GameMainController.Guide.ShowFinger(CCTool.GetSceneToUIWorldPos(mEatFood.transform.position),
            CCTool.GetSceneToUIWorldPos(m_CustomerCollider.transform.position), true);
        canDrag = true;
        while (!canEatCake)
        {
            yield return new WaitForEndOfFrame();
        }
        canDrag = false;
    }
    
    /// <summary>
    /// Set when a drag starts on a food tag. It gates the Updated phase and the pickup sound.
    /// </summary>
    bool m_IsGetCake;

    /// <summary>
    /// Running open-then-hold mouth coroutine, kept so it can be stopped when the portion leaves
    /// the customer or is served.
    /// </summary>
    Coroutine MouthCor;

    /// <summary>
    /// True while the customer's mouth is open for a portion hovering over the customer collider.
    /// It makes the open animation start once per entry.
    /// </summary>
    bool m_IsCurWaitFood;

    /// <summary>
    /// Set once m_EatIndex reaches 4. It ends showCustomerBuy's wait.
    /// </summary>
    bool canEatCake;

    /// <summary>
    /// Set by giftFinish. The next Next press then leaves the scene instead of changing categories.
    /// </summary>
    bool mSceneEnd;

    bool isTouchCake;

    /// <summary>
    /// Kind of the portion being dragged. Both the birthday and the wedding tag map to Birthday.
    /// </summary>
    CurCakeType cakeType;

    /// <summary>
    /// Portion currently dragged or being eaten; cleared when the eat or drink finishes.
    /// </summary>
    GameObject obj;

    /// <summary>
    /// World position of the portion when the drag began, restored when it is dropped away from the
    /// customer or after drinking.
    /// </summary>
    Vector3 start;

    /// <summary>
    /// Scale before pickup, restored when a cake portion is dropped away from the customer.
    /// </summary>
    Vector3 oriScale;

    [Inject]
    public CakeGiftFinishSingal cakegiftFinishSignal{get;set;}
    /// <summary>
    /// Runs on the gift-finish signal and, through PlayCharacterAnim, as soon as the first portion
    /// is served. Vote completion goes to Contest; otherwise the end-scene UI appears while serving
    /// continues.
    /// </summary>
    void giftFinish()
    {
        if(m_GameData.needCompleteCakeForVote)
        {
            ChangeScene(GameSceneID.Contest);
        }else{
            // Outside first-time-flow stage 1, the Next button switches to its vote state and a
            // hand hint points at it.
            if (!m_Record.FirstTimeFlow || !m_Record.FirstTimeFlow1)
            {
                m_NextButton.setVoteState();
                StartCoroutine(showHand());
            }
            m_UIControl.showOrHideEndScene(true);
            
            m_UIControl.PlayNextButtonComplete();
            mSceneEnd = true;
        }
    }
    /// <summary>
    /// After 0.5 seconds, shrinks the shared guide to 0.6 and shows a tapping hand on the Next
    /// button.
    /// </summary>
    IEnumerator showHand()
    {
        yield return new WaitForSeconds(0.5f);
        GameMainController.Guide.transform.localScale = Vector3.one * 0.6f;
        GameMainController.Guide.ShowHandClick(m_NextButton.transform.position);
    }
    bool canDrag;


    [Inject]
    public CupCakeDecorationStartSingal cupCakeDecorationStart{get;set;}
    /// <summary>
    /// Cupcake path: decoration starts straight after preparation, without the design intro of
    /// initCakeDesigin.
    /// </summary>
    void cupCakeDecoration()
    {
        endPreparation();
        startDecoration();
	}

    bool isPreparation;
    /// <summary>
    /// Starts the scene's preparation duration timer and marks it open for PlayEnd.
    /// </summary>
    void startPreparation()
    {
        isPreparation = true;
        CCFlurry.startSceneDurationTime(CCFlurry.getFlurrySceneName(m_GameData.CurSceneID) + "_Preparation");
    }

    /// <summary>
    /// Closes the preparation timer and logs completion, plus a first-time-flow event when
    /// mFirstTimeFlow3 is set.
    /// </summary>
    void endPreparation()
    {
        isPreparation = false;
        CCFlurry.endSceneDurationTime(CCFlurry.getFlurrySceneName(m_GameData.CurSceneID) + "_Preparation");
        CCFlurry.setFlurry(CCFlurry.getFlurrySceneName(m_GameData.CurSceneID) + "_3_Preparation_Completed");
        if (mFirstTimeFlow3)
        {
            CCFlurry.setFlurry("First_Time_Flow_11_BirthdayCake_Preparation_Completed");
        }
    }

    bool isDecoration;
    /// <summary>
    /// Starts the decoration duration timer and marks it open for PlayEnd.
    /// </summary>
    void startDecoration()
    {
        isDecoration = true;
        CCFlurry.startSceneDurationTime(CCFlurry.getFlurrySceneName(m_GameData.CurSceneID) + "_Decoration");
    }

    /// <summary>
    /// Closes the decoration timer, with an extra first-time-flow event when mFirstTimeFlow3 is
    /// set.
    /// </summary>
    void endDecoration()
    {
        isDecoration = false;
        CCFlurry.endSceneDurationTime(CCFlurry.getFlurrySceneName(m_GameData.CurSceneID) + "_Decoration");
        if (mFirstTimeFlow3)
        {
            CCFlurry.setFlurry("First_Time_Flow_12_BirthdayCake_Decoration_Completed");
        }
    }

    #region Sound Manager
    #region SoundControl
    /// <summary>
    /// Is used to announce if sound effect is enable or not.
    /// </summary>
    bool m_SoundEnable;
    #endregion

    #endregion

    #endregion

    #region is it real?

    /// <summary>
    /// Serves the dropped portion: dragging stops, a running mouth coroutine is stopped, the first
    /// serving triggers giftFinish, analytics record the 1-based serving number, and the drink or
    /// eat animation plays.
    /// </summary>
    void PlayCharacterAnim(CurCakeType type)
    {
        canDrag = false;
        if(MouthCor != null)
        {
                StopCoroutine(MouthCor);
                MouthCor = null;
        }
        if (m_EatIndex == 0)
        {
                giftFinish();
        }

        if (m_Record.FirstTimeFlow && m_Record.FirstTimeFlow1)
        {
            // m_EatIndex is 0-based, so the first portion is reported as 1.
            CCFlurry.setGuestServed("First_Time_Flow_BirthdayCake_Guest_Served", m_EatIndex + 1);
        }

        CCFlurry.setGuestServed(CCFlurry.getFlurrySceneName(m_GameData.CurSceneID)+"_6_Guest_Served", m_EatIndex + 1);

        if (type == CurCakeType.Drink)
        {
            obj.transform.position = new Vector3(-2.1589f, -0.0109f, -0.0868f);
            mCustomerControl.Animation.PlayAnimation(mCustomerData.mDrinkAniData);

            StartCoroutine(Drink(mCustomerData.mDrinkAniData));
        }
        else
        {
            // The eat animation variant comes from tags inside the portion. The labels here must
            // match the strings returned by EatAnim, including BlackPapper.
            string tEatAniname = EatAnim();
            switch (tEatAniname)
            {
                case "Eat":
                    mCustomerControl.Animation.PlayAnimation(mCustomerData.mEatAniData);
                    StartCoroutine(WaitforEatFinish(mCustomerData.mEatAniData));
                    
                    break;
                case "BlackPapper":
                    mCustomerControl.Animation.PlayAnimation(mCustomerData.mEatBlackpepperAniData);
                    StartCoroutine(WaitforEatFinish(mCustomerData.mEatBlackpepperAniData));
                    break;
                case "Lemon":
                    mCustomerControl.Animation.PlayAnimation(mCustomerData.mEatLemonAniData);
                    StartCoroutine(WaitforEatFinish(mCustomerData.mEatLemonAniData));
                    break;
                case "Chili":
                    mCustomerControl.Animation.PlayAnimation(mCustomerData.mEatChiliAniData);
                    StartCoroutine(WaitforEatFinish(mCustomerData.mEatChiliAniData));
                    break;
            }
        }
    }
    /// <summary>
    /// Plays the glass's juice_drink clip if present, shrinks glassCollider to zero, waits for the
    /// customer's drink clip, returns the glass to its start position and counts the serving.
    /// </summary>
    IEnumerator Drink(CCAnimationData animData)
    {

        Animation cupAnim = obj.GetComponent<Animation>();

        if (cupAnim != null)
        {
            cupAnim.Play("juice_drink");
        }
        
        Transform glassCollider = obj.transform.Find("glassCollider");

        int strawIndex = 0;
        Transform[] ptrans = glassCollider.GetComponentsInChildren<Transform>();
        Transform tDrinkStraw = null;
        // Straws under glassCollider are moved up to the glass so they stay visible while
        // glassCollider shrinks. The last straw found is hidden after drinking.
        for(int i = 0; i < ptrans.Length; i++)
        {
            if(ptrans[i].name.Contains("cake_drinkstraw"))
            {
                ptrans[i].SetParent(glassCollider.parent);
                tDrinkStraw = ptrans[i];
            }
        }
        CCAction.ScaleTo(glassCollider.gameObject, Vector3.zero, 0.3f, LeanTweenType.linear);
        yield return new WaitForSeconds(mCustomerControl.Animation.GetAnimatinClipLength(animData));
        obj.transform.position = start;
        obj = null;
        if (tDrinkStraw != null)
        {
            tDrinkStraw.gameObject.SetActive(false);
        }
        // The fourth serving (index reaching 4) sets canEatCake, which ends showCustomerBuy.
        // Dragging is allowed again either way.
        m_EatIndex++;
        if (m_EatIndex >= 4)
        {
            CCFlurry.setFlurry(CCFlurry.getFlurrySceneName(m_GameData.CurSceneID) + "_7_Guest_Completed_Serving");
            canEatCake = true;
        }

        cakeType = CurCakeType.None;
        canDrag = true;
    }

    /// <summary>
    /// Waits for the eat clip, then clears obj and counts the serving. Example: after the fourth
    /// portion, m_EatIndex goes from 3 to 4, canEatCake is set and no more portions are picked.
    /// </summary>
    IEnumerator WaitforEatFinish(CCAnimationData animData)
    {
        yield return new WaitForSeconds(mCustomerControl.Animation.GetAnimatinClipLength(animData));
        
        if (cakeType == CurCakeType.Drink)
        {
            obj.transform.localScale = Vector3.zero;
        }
        obj = null;
        m_EatIndex++;
        if (m_EatIndex >= 4)
        {
            if (m_Record.FirstTimeFlow && m_Record.FirstTimeFlow1)
            {
                CCFlurry.setFlurry("First_Time_Flow_BirthdayCake_Guest_Completed_Serving");
            }

            CCFlurry.setFlurry(CCFlurry.getFlurrySceneName(m_GameData.CurSceneID) + "_7_Guest_Completed_Serving");
            canEatCake = true;

        }

        cakeType = CurCakeType.None;
        canDrag = true;
    }

    /// <summary>
    /// Collects each distinct topping tag among the portion's children in the order found, then
    /// picks one uniformly. Example: Chili and Lemon found gives Random.Range(0, 2), so index 0 or
    /// 1. No tags returns Eat.
    /// </summary>
    string EatAnim()
    {
        List<string> tChosenList = new List<string>();

        Transform[] tTrans = obj.GetComponentsInChildren<Transform>();

        int tRanStr = 0;

        for (int i = 0; i < tTrans.Length; i++)
        {
            if (tTrans[i].tag == "BlackPepper")
            {
                if (!tChosenList.Contains("BlackPapper"))
                {
                    tChosenList.Add("BlackPapper");
                }
            }

            if (tTrans[i].tag == "Chili")
            {
                if (!tChosenList.Contains("Chili"))
                {
                    tChosenList.Add("Chili");
                }
            }

            if (tTrans[i].tag == "Lemon")
            {
                if (!tChosenList.Contains("Lemon"))
                {
                    tChosenList.Add("Lemon");
                }
            }
        }
        if (tChosenList != null)
        {
            tRanStr = Random.Range(0, tChosenList.Count);
        }
        if(tChosenList.Count == 0)
        {
            return "Eat";
        }
        return tChosenList[tRanStr];
    }

    #endregion

    /// <summary>
    /// Serving drag handler, active only while canDrag is set. Started picks up the next portion,
    /// Updated moves it and works the customer's mouth, Ended serves it or puts it back.
    /// </summary>
    void OnSceneDrag(DragGesture pDragGesture)
    {
        if (!canDrag)
        {
            return;
        }
        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                Ray mRay2 = Camera.main.ScreenPointToRay(pDragGesture.Position);
                RaycastHit mHit2;
                // The tag of the hit collider sets the portion type. The portion itself is always
                // cakeList[m_EatIndex]; birthday and wedding portions shrink to 0.2 while carried.
                if(Physics.Raycast(mRay2,out mHit2))
                {
                    if(mHit2.collider.transform.tag == "BirthdayCake")
                    {
                        cakeType = CurCakeType.Birthday;
                        obj = cakeList[m_EatIndex];
                        start = obj.transform.position;
                        oriScale = obj.transform.localScale;
                        obj.transform.localScale = Vector3.one * 0.2f;
                        m_IsGetCake = true;
                    }
                    if(mHit2.collider.transform.tag == "Drink")
                    {
                        cakeType = CurCakeType.Drink;
                        obj = cakeList[m_EatIndex];
                        start = obj.transform.position;
                        oriScale = obj.transform.localScale;
                        m_IsGetCake = true;
                    }
                    if (mHit2.collider.transform.tag == "CupCake")
                    {
                        cakeType = CurCakeType.Cup;
                        obj = cakeList[m_EatIndex];
                        start = obj.transform.position;
                        oriScale = obj.transform.localScale;
                        m_IsGetCake = true;
                    }
                    if (mHit2.collider.transform.tag == "WeddingCake")
                    {
                        cakeType = CurCakeType.Birthday;
                        obj = cakeList[m_EatIndex];
                        start = obj.transform.position;
                        oriScale = obj.transform.localScale;
                        obj.transform.localScale = Vector3.one * 0.2f;
                        m_IsGetCake = true;
                    }
                
                }
                if(m_IsGetCake)
                {
                    CCSound.Play(GameAudioType.Button_Category);
                }
                break;
            case ContinuousGesturePhase.Updated:
                if(m_IsGetCake)
                {
                    GameMainController.Guide.HideFinger();
                    
                    // The depth passed to ScreenToWorldPoint is the x distance between the camera
                    // and m_CakeCollider, so the portion moves at that distance from the camera.
                    // Its y is kept at 0 or above.
                    cakePos = Camera.main.ScreenToWorldPoint (new Vector3(pDragGesture.Position.x,pDragGesture.Position.y,-(m_CakeCollider.transform.position.x-Camera.main.transform.position.x)));
                    Vector3 tNewpos = new Vector3(cakePos.x > -0.3f?0.3f:cakePos.x,
                        cakePos.y < 0.00f ? 0.00f : cakePos.y,cakePos.z);
                    
                    if(obj != null)
                    {
                        obj.transform.position = tNewpos;
                        // Entering the customer collider starts the open-then-hold mouth coroutine
                        // once. Leaving it stops that coroutine and closes the mouth.
                        if(CCCollider.IsTouchCollider(Camera.main,m_CustomerCollider))
                        {
                            if(!m_IsCurWaitFood)
                            {
                                m_IsCurWaitFood = true;
                                if(MouthCor != null)
                                {
                                    StopCoroutine(MouthCor);
                                    MouthCor = null;
                                }
                                MouthCor = StartCoroutine(PlayOpenandHoldMouth());
                            }
                        }else{
                            if(m_IsCurWaitFood)
                            {
                                if(MouthCor != null)
                                {
                                    StopCoroutine(MouthCor);
                                    MouthCor = null;
                                }
                                mCustomerControl.Animation.PlayAnimation(m_GameData.CA_Baby_EatCloseMouth);
                                m_IsCurWaitFood = false;
                            }
                        }
                    }
                }
                break;
            case ContinuousGesturePhase.Ended:
                    // A release with no portion picked up does nothing. Over the customer the
                    // portion is served; elsewhere it goes back to its start, and cake portions
                    // get their scale back.
                    if(obj != null)
                    {
                        if(CCCollider.IsTouchCollider(Camera.main,m_CustomerCollider))
                        {
                            PlayCharacterAnim(cakeType);
                            if (cakeType == CurCakeType.Birthday || cakeType == CurCakeType.Cup || cakeType == CurCakeType.Wedding)
                            {
                                StartCoroutine(EatCake(obj));
                            }
                            
                        }else{
                            obj.transform.position = start;
                            // The mouth is closed only if the customer is in the hold pose.
                            if(mCustomerControl.Animation.CurrAnimData == m_GameData.CA_Baby_EatHoldMouth)
                            {
                                if(MouthCor != null)
                                {
                                    StopCoroutine(MouthCor);
                                    MouthCor = null;
                                }
                                mCustomerControl.Animation.PlayAnimation(m_GameData.CA_Baby_EatCloseMouth);
                            }
							if(cakeType == CurCakeType.Birthday || cakeType == CurCakeType.Wedding)
							{
								obj.transform.localScale = oriScale;
							}
                            m_IsGetCake = false;
                        }
                    }
                break;
        }
    }

    /// <summary>
    /// Plays the open-mouth clip, then the hold pose once that clip's length has passed.
    /// OnSceneDrag keeps it in MouthCor so it can be stopped early.
    /// </summary>
    IEnumerator PlayOpenandHoldMouth()
    {
        mCustomerControl.Animation.PlayAnimation(m_GameData.CA_Baby_EatOpenMouth);
        yield return new WaitForSeconds(mCustomerControl.Animation.GetAnimatinClipLength(GameData.Instance.CA_Baby_EatOpenMouth));
        mCustomerControl.Animation.PlayAnimation(m_GameData.CA_Baby_EatHoldMouth);
    }
    
    /// <summary>
    /// Shrinks the portion to zero while moving it to the customer's mouth bone over 0.3 seconds.
    /// For Birthday portions it then zeroes cakeList[m_EatIndex] as it stands at that moment.
    /// </summary>
    IEnumerator EatCake(GameObject obj)
    {
        CCAction.ScaleTo(obj,Vector3.zero,0.3f,LeanTweenType.linear);
        Vector3 pos = mCustomerControl.GetComponentInChildren<CCCharacterBoneControl>().Mouth.transform.position;
        CCAction.Move(obj,pos,0.3f,LeanTweenType.linear);
        yield return new WaitForSeconds(0.3f);
        if (cakeType == CurCakeType.Birthday)
        {
            cakeList[m_EatIndex].transform.localScale = Vector3.zero;
        }
    }
    
    
    /// <summary>
    /// Index of the next portion in cakeList. It starts at 0, the eat and drink coroutines raise
    /// it, and 4 ends serving.
    /// </summary>
    int m_EatIndex;

    [SerializeField]
    private GameObject mGiftParent;

    /// <summary>
    /// While the photo camera is open, back closes it and reports the press as handled; otherwise
    /// the base handling decides.
    /// </summary>
    protected override bool OnBackButtonPress()
    {
        if (mCameraControl != null)
        {
            if(mCameraControl.gameObject.activeSelf)
            {
                mCameraControl.exit();
                mCameraControl.gameObject.SetActive(false);
                return true;
            }
        }

       return  base.OnBackButtonPress();
        
    }
}
