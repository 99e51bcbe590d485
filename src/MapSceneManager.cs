using UnityEngine;
using System.Collections;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine.UI;

public class MapSceneManager : CCSceneBase
{
    [SerializeField]
    private GameObject	mMapParent;
    [SerializeField]
    private GameObject  mCakeAlbum;
    [SerializeField]
    private Transform   mAlbumBtn;
    [SerializeField]
    private GameObject  mMask;
	[SerializeField]
	private Image		mUICakeAlbum;

    private AlbumControl mAlbumControl;
    private MapHouseButton[] mHouseButtons;
    private MapHouseButton mLastHouseButton;
    private float mAnimTime = 0.8f;
    private float mAnimScals = 1.8f;
	private bool mFirstSetp1Finish;
	private bool mFirstSetp2Finish;
	private bool mFirstSetp3Finish;

    public RawImage newPicRawImage;
    public GameObject picFlyTarget;
    public GameObject starsUIParent;
    public GameObject starUI;
    public Image starFillBar;
    public Text starNumText;
    public GameObject tempStarUI;

    [SerializeField]
    private Canvas mBirthdayCanvas;
    [SerializeField]
    private Canvas mContentCanvas;
    [SerializeField]
    private GameObject mFirstFlowMask;
    [SerializeField]
    private GameObject mFirstFlowAlbum;
    [SerializeField]
    private GameObject m_Girl;
    [SerializeField]
    private GameObject m_Talk;
    [SerializeField]
    private Text       m_TalkTxt;

    private bool m_InBookAction = false;


    protected override void AddListeners()
    {
        base.AddListeners();
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
    }

    [Inject]
    public IModalityManager modalityManager {
        get;
        set;
    }

    IEnumerator showTalk()
    {

        yield return new WaitForEndOfFrame();


        m_Girl.transform.transform.localPosition = new Vector3(-230,135,0);
        m_Talk.transform.localScale = Vector3.zero;
        LeanTween.moveLocalX(m_Girl, 230, 0.5f);

        yield return new WaitForSeconds(0.5f);
        LeanTween.scale(m_Talk,Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
        CCSound.Play (GameAudioType.Thinkpop);
        yield return new WaitForSeconds(0.5f);
        GameMainController.Instance.SetTouchEnable(true);

    }

    IEnumerator hideTalk(MapHouseButton pButton)
    {
        yield return new WaitForEndOfFrame();


        LeanTween.scale(m_Talk,Vector3.zero, 0.5f).setEase(LeanTweenType.easeInBack);
        CCSound.Play (GameAudioType.Thinkpop);
        yield return new WaitForSeconds(0.5f);
        LeanTween.moveLocalX(m_Girl, -230, 0.5f);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(EnterSceneAnim(pButton));
    }

    protected override void  Start ()
    {
        mBirthdayCanvas.sortingOrder = 1;
        mContentCanvas.sortingOrder = 1;
        if (m_Record.FirstTimeFlow)
        {
            mFirstFlowAlbum.SetActive(false);
            mFirstFlowMask.SetActive(true);
        }
        else
        {
            mFirstFlowMask.SetActive(false);
            mFirstFlowAlbum.SetActive(true);
            mUICakeAlbum.color = new Color(1, 1, 1, 0);
        }

        if (!m_GameData.mFirstTimeFlowFinished && m_Record.FirstTimeFlow)
        {
            m_GameData.mFirstTimeFlowFinished = true;
            m_Record.FirstTimeFlow1 = true;
            m_Record.FirstTimeFlow2 = false;
            m_Record.FirstTimeFlow3 = false;
        }

        newPicRawImage.transform.parent.parent.localScale = Vector3.zero;

        InitStarUIs();

        InitMapUiState();
        InitCakeAlbum();
        base.Start();
    }
    protected override void PlayStart()
    {
        base.PlayStart();
        mMask.SetActive(false);
        mMask.transform.GetChild(0).gameObject.SetActive(false);
    }
    protected override void PlayEnd()
    {
        mHouseButtons = null;
        mLastHouseButton = null;
        base.PlayEnd();
    }
    public override void OnLoadingFinished()
    {
        base.OnLoadingFinished();
        StartCoroutine(EnterMapAnim());
    }
    public override void InitButton(CCButton pBtn)
    {
        if (typeof(MapHouseButton).IsInstanceOfType(pBtn))
        {
            MapHouseButton pHouseBtn = (MapHouseButton)pBtn;
        }
        base.InitButton(pBtn);
    }
    protected override void OnButtonClick(CCButton button)
    {
        if (typeof(MapHouseButton).IsInstanceOfType(button))
        {
            OnHouseButtonClick((MapHouseButton)button);
            return;
        }
        switch (button.ButtonID)
        {
            case GameButtonID.Open_Album:
                ShowCookBook();
                break;
            case GameButtonID.Popup_Close:
				CloseCookBook();
                break;
            default:
                base.OnButtonClick(button);
                break;
        }
    }
    private void InitCakeAlbum()
    {
        CCButton[] pBtns = GetComponentsInChildren<CCButton>();
        foreach (CCButton pBtn in pBtns)
        {
            if (pBtn.ButtonID == GameButtonID.Open_Album)
            {
                mCakeAlbum.transform.position = new Vector3(pBtn.transform.position.x - 0.5f, pBtn.transform.position.y - 0.5f, -4.98f);
                break;
            }
        }
        mAlbumControl = mCakeAlbum.GetComponent<AlbumControl>();
    }

    private void OnHouseButtonClick(MapHouseButton pButton)
    {
        GameMainController.Guide.Hide();
        CCBehavior.SetSceneState(SceneEnterEventType.From_Map_Click, pButton.sceneId);
        if (m_Record.FirstTimeFlow)
        {
            GameMainController.Instance.SetTouchEnable(false);
            StartCoroutine(hideTalk(pButton));
        }
        else
        {
            StartCoroutine(EnterSceneAnim(pButton));
        }

    }

    private IEnumerator EnterSceneAnim(MapHouseButton pButton)
    {
        GameMainController.Instance.SetTouchEnable(false);
        LeanTween.moveLocal(mMapParent, GetTargetPosition(pButton), mAnimTime).setEase(LeanTweenType.easeOutQuad);
        LeanTween.scale(mMapParent, Vector3.one * mAnimScals, mAnimTime).setEase(LeanTweenType.easeOutQuad);
        yield return new WaitForSeconds(mAnimTime);
        ChangeScene(pButton.sceneId);
        GameMainController.Instance.SetTouchEnable(true);
    }

    private IEnumerator EnterMapAnim()
    {
        GameMainController.Instance.SetTouchEnable(false);
        if (mLastHouseButton != null)
        {
            LeanTween.moveLocal(mMapParent, Vector3.zero, mAnimTime).setEase(LeanTweenType.easeOutQuad);
            LeanTween.scale(mMapParent, Vector3.one, mAnimTime).setEase(LeanTweenType.easeOutQuad);
        }
        yield return new WaitForSeconds(mAnimTime);

        if (m_GameData.haveFinishedSceneList.Count > 0)
        {
            yield return StartCoroutine(ShowFlyStars());
        }

		if (m_Record.FirstTimeFlow)
		{
			if (m_Record.FirstTimeFlow1)
			{
                mBirthdayCanvas.sortingOrder = 3;
                GameMainController.Guide.ShowHandClick(mBirthdayCanvas.transform.position);
                m_TalkTxt.text = GameLocalization.Get("txt_firstflow_001");
                StartCoroutine(showTalk());
                CCFlurry.setFlurry("First_Time_Flow_1_BirthdayCake_Invite");
			}
			else if (m_Record.FirstTimeFlow2)
			{
                mContentCanvas.sortingOrder = 3;
                GameMainController.Guide.ShowHandClick(mContentCanvas.transform.position);
                m_TalkTxt.text = GameLocalization.Get("txt_firstflow_002");
                StartCoroutine(showTalk());
                CCFlurry.setFlurry("First_Time_Flow_3_Contest_Invite");
			}
			else if (m_Record.FirstTimeFlow3)
			{
                mBirthdayCanvas.sortingOrder = 3;
                GameMainController.Guide.ShowHandClick(mBirthdayCanvas.transform.position);
                m_TalkTxt.text = GameLocalization.Get("txt_firstflow_003");
                StartCoroutine(showTalk());
                CCFlurry.setFlurry("First_Time_Flow_7_BirthdayCake_Invite2");
			}
		}
		else
		{
			GameMainController.Instance.SetTouchEnable(true);
            StartCoroutine(ShowPopup());
		}

    }

    private void InitMapUiState()
    {
        MapHouseButton tDefaultHouseBtn = null;
        mHouseButtons = mMapParent.GetComponentsInChildren<MapHouseButton>();
        for (int i = 0; i < mHouseButtons.Length; i++)
        {
            if (mHouseButtons[i].sceneId == m_GameData.lastSceneId)
            {
                mLastHouseButton = mHouseButtons[i];
                break;

            }
            else if (mHouseButtons[i].sceneId == GameSceneID.Party)
            {
                tDefaultHouseBtn = mHouseButtons[i];
            }
        }
        if (mLastHouseButton == null)
        {
            mLastHouseButton = tDefaultHouseBtn;
        }
        if (mLastHouseButton != null)
        {
            mMapParent.transform.localScale = Vector3.one * mAnimScals;
            mMapParent.transform.localPosition = GetTargetPosition(mLastHouseButton);
        }
    }

    private Vector3 GetTargetPosition(MapHouseButton pButton)
    {
        float tPosition_x = Mathf.Clamp(pButton.transform.localPosition.x * -1f * mAnimScals, -550f, 550f);
        float tPosition_y = Mathf.Clamp(pButton.transform.localPosition.y * -1f * mAnimScals, -300f, 300f);
        return (Vector3)(new Vector2(tPosition_x, tPosition_y));
    }

    private void ShowCookBook()
    {
        if (m_InBookAction) { return; }
        CCFlurry.setFlurry("Cake_Album_Click");
        CCFlurry.startSceneDurationTime("Cake Album_duration_unlocked");
        StartCoroutine(ShowAlbum());
    }

    private void CloseCookBook()
    {
        if (m_InBookAction) { return; }
        CCFlurry.endSceneDurationTime("Cake Album_duration_unlocked");
        StartCoroutine(CloseAlbum());
    }

    private IEnumerator ShowAlbum()
    {
        if (m_InBookAction){yield break;}
        mMask.SetActive(true);
        m_InBookAction = true;
        mAlbumControl.InitPic();
        CCAction.Move(mCakeAlbum, new Vector3(-0.02f, -3.46f, -4.98f), 0.4f, LeanTweenType.linear);
        CCAction.RotateTo(mCakeAlbum, new Vector3(-22.7f, -177.5f, -1f), 0.4f, LeanTweenType.linear);
        LeanTween.scale(mCakeAlbum, Vector3.one * 40f, 0.4f);
        yield return new WaitForSeconds(0.4f);
        Animation albumAnim = mCakeAlbum.GetComponent<Animation>();
        albumAnim.Play("openbook");
        while (albumAnim.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        mMask.transform.GetChild(0).gameObject.SetActive(true);
        mAlbumControl.ShowBtn = true;
        mAlbumControl.AddTapGestureEvent();
        m_InBookAction = false;
    }

    private IEnumerator CloseAlbum()
    {
        if (m_InBookAction){yield break;}
        m_InBookAction = true;
        Animation albumAnim = mCakeAlbum.GetComponent<Animation>();
        albumAnim.Play("closebook");
        mMask.transform.GetChild(0).gameObject.SetActive(false);
        mAlbumControl.ShowBtn = false;
        while (albumAnim.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        CCAction.Move(mCakeAlbum, new Vector3(mAlbumBtn.position.x - 0.5f, mAlbumBtn.position.y - 0.5f, -4.98f), 0.4f, LeanTweenType.linear);
        CCAction.ScaleTo(mCakeAlbum, Vector3.one * 7.5f, 0.4f, LeanTweenType.linear);
        CCAction.RotateTo(mCakeAlbum, new Vector3(-22.7f, 180f, 0f), 0.4f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.4f);
        mMask.SetActive(false);
        mAlbumControl.CloseAlbumAndCleanPics();
        m_InBookAction = false;
    }

	private IEnumerator ShowSavedPicLastTime()
	{
		for (int i = 0; i < m_GameData.haveNewPicSceneList.Count; i++)
        {
			int pIndex = m_Record.getCakePhotoPaths().Count - m_GameData.haveNewPicSceneList.Count + i;
            string path = m_Record.getCakePhotoPaths()[pIndex] + ".png";
			if(System.IO.File.Exists(path))
			{
                Texture tex = CCTool.GetTexture(path);
                newPicRawImage.texture = tex;

                GameSceneID pSceneId = m_GameData.haveNewPicSceneList[i];
				newPicRawImage.transform.parent.parent.localScale = Vector3.one;
				newPicRawImage.transform.parent.localScale = Vector3.zero;
				newPicRawImage.transform.parent.position = GetTargetPosBySceneID(pSceneId);
				newPicRawImage.transform.parent.localEulerAngles = Vector3.zero;
				ParticleSystem pTailParticle = newPicRawImage.transform.parent.parent.GetComponentInChildren<ParticleSystem>();
				pTailParticle.Play();
				CCSound.Play("1.16");

				LeanTween.scale(newPicRawImage.transform.parent.gameObject, Vector3.one * 0.3f, 0.8f).setEase(LeanTweenType.easeOutElastic);
				yield return new WaitForSeconds(1.1f);

				CCSound.Play("gold_fly");
				LeanTween.scale(newPicRawImage.transform.parent.gameObject, Vector3.one, 0.8f).setEase(LeanTweenType.easeOutCubic);	
				LeanTween.moveLocal(newPicRawImage.transform.parent.gameObject, Vector3.zero, 0.5f).setEase(LeanTweenType.easeOutCubic);	
                
				yield return new WaitForSeconds(2);
				CCSound.Play("gold_fly");
				LeanTween.scale(newPicRawImage.transform.parent.gameObject, Vector3.zero, 0.5f);
				LeanTween.move(newPicRawImage.transform.parent.gameObject, picFlyTarget.transform.position, 0.5f);
				LeanTween.rotateZ(newPicRawImage.transform.parent.gameObject, 900, 0.5f);

				yield return new WaitForSeconds(0.6f);

				CCSound.Play("1.05");
				pTailParticle.Stop();
				mCakeAlbum.transform.parent.GetComponentInParent<Animation>().Play();
				picFlyTarget.GetComponentInChildren<ParticleSystem>().Play();
				newPicRawImage.texture = null;

                Resources.UnloadUnusedAssets(); System.GC.Collect();
			}        
        }

		newPicRawImage.transform.parent.parent.localScale = Vector3.zero;

		m_GameData.haveNewPicSceneList = new System.Collections.Generic.List<GameSceneID>();
    }

	private Vector3 GetTargetPosBySceneID(GameSceneID pSceneId)
	{
		Vector3 pPos = Vector3.zero;
        MapHouseButton[] tButtons = mMapParent.GetComponentsInChildren<MapHouseButton>();
        for (int i = 0; i < tButtons.Length; i++)
        {
            if (tButtons[i].sceneId == pSceneId)
            {
				pPos = tButtons[i].transform.position;
                break;
            }
        }
		return pPos;
	}

    private IEnumerator ShowPopup()
    {
        m_MainController.ShowRateUs();
        while (m_MainController.isPopupShowing)
        {
            yield return new WaitForEndOfFrame();
        }
    }

	private IEnumerator ShowDailyCard()
	{
        bool tCanPopup = DailySceneLockData.Instance.GetPopEnable();
        bool tWeddingLocked = StoreData.Instance.IsSceneLocked(GameSceneID.Party);
        if (tCanPopup && !tWeddingLocked)
        {
            if (!StoreData.Instance.IsPurchased(GameProductID.Party))
            {
                m_MainController.ShowPopup("DailyGiftCard");
            }
            else if (!CCBehavior.FirstFlowFinished)
            {
                m_MainController.ShowPopup("DailyGiftCard");
            }
        }
        while (m_MainController.isPopupShowing)
        {
            yield return new WaitForEndOfFrame();
        }
        if (DailyGiftPopupView.canGoMain)
        {
            DailyGiftPopupView.canGoMain = false;
            MapHouseButton[] array = mHouseButtons;
            foreach (MapHouseButton pHouseBtn in array)
            {
                if (pHouseBtn.sceneId == GameSceneID.Party)
                {
                    CCBehavior.SetSceneState(SceneEnterEventType.From_Other, GameSceneID.Party);
                    StartCoroutine(EnterSceneAnim(pHouseBtn));
                    break;
                }
            }
        }
	}

    private void InitStarUIs()
    {
        tempStarUI.SetActive(false);

        int pOldStarNum = m_Record.CurStarNum - m_GameData.haveFinishedSceneList.Count;
        starsUIParent.transform.localScale = Vector3.one;
        starFillBar.fillAmount = Mathf.Clamp((float)pOldStarNum / (float)m_Record.MaxStarNum, 0f, 1f);
        starNumText.text = Mathf.Clamp(pOldStarNum, 0, m_Record.MaxStarNum).ToString()
            + "/"
            + m_Record.MaxStarNum.ToString();
    }

    private IEnumerator ShowFlyStars()
    {
        int pOldStarNum = m_Record.CurStarNum - m_GameData.haveFinishedSceneList.Count;
        for (int i = 0; i < m_GameData.haveFinishedSceneList.Count; i++)
        {
            GameSceneID pSceneId = m_GameData.haveFinishedSceneList[i];
            tempStarUI.SetActive(true);
            string pSpriteName = GetStarSpriteNameBySceneId(pSceneId);
            if (!string.IsNullOrEmpty(pSpriteName))
            {
                tempStarUI.GetComponent<Image>().sprite = Resources.Load<Sprite>(pSpriteName);
                tempStarUI.GetComponent<Image>().SetNativeSize();
            }
            tempStarUI.transform.position = GetTargetPosBySceneID(pSceneId);
            tempStarUI.transform.localScale = Vector3.zero;
            tempStarUI.transform.localEulerAngles = Vector3.zero;
            CCSound.Play("1.16");
            LeanTween.scale(tempStarUI, Vector3.one * 2f, 0.6f).setEase(LeanTweenType.easeOutElastic);
            yield return new WaitForSeconds(0.7f);
            LeanTween.move(tempStarUI, starUI.transform.position, 0.5f).setEase(LeanTweenType.easeInOutCubic);
            LeanTween.scale(tempStarUI, Vector3.zero, 0.5f);
            yield return new WaitForSeconds(0.5f);
            tempStarUI.SetActive(false);
            starUI.GetComponent<Animation>().Play();
            starUI.GetComponentInChildren<ParticleSystem>().Play();
            CCSound.Play(GameAudioType.Gift_Fireworks);

            yield return new WaitForSeconds(0.4f);
            int pTempOldStarNum = pOldStarNum;
            pOldStarNum += 1;
            float pToValue = Mathf.Clamp((float)pOldStarNum / (float)m_Record.MaxStarNum, 0f, 1f);
            while (starFillBar.fillAmount < pToValue)
            {
                yield return new WaitForEndOfFrame();
                starFillBar.fillAmount = Mathf.Clamp(starFillBar.fillAmount + Time.deltaTime * 0.5f, 0f, pToValue);
            }
            starNumText.text = Mathf.Clamp(pOldStarNum, 0, m_Record.MaxStarNum).ToString()
                + "/"
                + m_Record.MaxStarNum.ToString();
            if (pTempOldStarNum < m_Record.MaxStarNum)
            {
                starNumText.transform.parent.GetComponent<Animation>().Play();
            }
		}

		newPicRawImage.transform.parent.parent.localScale = Vector3.zero;

        m_GameData.haveFinishedSceneList = new System.Collections.Generic.List<GameSceneID>();
    }

    private string GetStarSpriteNameBySceneId(GameSceneID pSceneId)
    {
        switch (pSceneId)
        {
            case GameSceneID.BirthdayCake:
                return "map_star_princess";
            case GameSceneID.WeddingCake:
                return "map_star_wedding";
            case GameSceneID.CupCake:
                return "map_star_papercup";
            case GameSceneID.Drinks:
                return "map_star_smoothie";
            default:
                return string.Empty;
        }
    }

    void Update()
    {
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.Q))
        {
            GameSceneID[] tSceneIdList = new GameSceneID[]
            {
                GameSceneID.Dress,
                GameSceneID.Photo,
                GameSceneID.Contest,
                GameSceneID.BirthdayCake,
                GameSceneID.CupCake,
                GameSceneID.WeddingCake,
                GameSceneID.Drinks,
                GameSceneID.PaintGame
            };
            int pCount = Random.Range(1, tSceneIdList.Length);
            for (int i = 0; i < pCount; i++)
            {
                m_GameData.haveFinishedSceneList.Add(tSceneIdList[Random.Range(0, tSceneIdList.Length)]);
                m_Record.CurStarNum += 1;
            }
            StartCoroutine(ShowFlyStars());
        }
#endif

        if (Input.GetKeyDown(KeyCode.W))
		{
			GameSceneID[] tSceneIdList = new GameSceneID[]
			{
				GameSceneID.Dress,
				GameSceneID.Photo,
				GameSceneID.Contest,
				GameSceneID.BirthdayCake,
				GameSceneID.CupCake,
				GameSceneID.WeddingCake,
				GameSceneID.Drinks,
				GameSceneID.PaintGame
			};
			m_GameData.haveNewPicSceneList.Add(tSceneIdList[Random.Range(0, tSceneIdList.Length)]);
			StartCoroutine(ShowSavedPicLastTime());
        }
    }

    protected override bool OnBackButtonPress()
    {
        if (mAlbumControl.Close())
        {
            return true;
        }
        else if (mMask.activeSelf)
        {
            CloseCookBook();
            return true;
        }
        else
        {
            return base.OnBackButtonPress();
        }
    }
}
