/*
 * Gift box that is spawned under a customer and shows a star being added to the star bar. Start
 * plays the intro clip, then enables tapping and shows the hand hint. A finger-down event on the
 * box collider turns tapping off so the box opens only once. It then plays the opening clips and
 * the star sequence: the star bar slides, the 3D star flies to the UI star, effects play, and the
 * fill bar rises by one star. At the end it dispatches cakegiftFinishSignal.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.context.api;
using TabTale;
using TabTale.Zenmenia;
public class CakeGiftControl : GameView
{
    [SerializeField] private Collider mGiftBoxCollider;

    [SerializeField] private Collider mStarCollider;

    [SerializeField]
    private GameObject mTipParent;

    Animation mGiftBox;


    bool mCanTapGift = false;
    bool mCanTapStar = false;

	[Inject]
	public DownEventSignal m_DownEventSignal {get;set;}

    [Inject]
    public CakeGiftFinishSingal cakegiftFinishSignal { get; set; }

    public static CakeGiftControl Create(Transform pParent)
    {
        return CCLoad.Load<CakeGiftControl>("gift/party@gift_box", pParent);
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        m_DownEventSignal.AddListener(OnDownEvent);
    }
    protected override void RemoveListeners()
    {
        m_DownEventSignal.RemoveListener(OnDownEvent);
        base.RemoveListeners();
    }

	[Inject]
    public GameData gameData { get; set; }
    [Inject]
    public GameRecordStateModel m_Record { get; set; }

    private void OnDownEvent(FingerDownEvent pDownEvent)
    {
        // Taps are ignored until startShowGift has enabled them after the intro clip.
        if (mCanTapGift)
        {
            if (CCCollider.IsTouchCollider(Camera.main, mGiftBoxCollider))
            {
                mCanTapGift = false;
                GameMainController.Guide.HideHandClick();
                StartCoroutine(playShowGiftBoxAni());
            }
        }
    }


    IEnumerator playStarAni()
    {
        GameObject mStarBar = GameObject.Find("StarsBarParent");
        CakeStarUI mCakeStarUI = mStarBar.GetComponent<CakeStarUI>();

        LeanTween.moveLocalX(mStarBar, 72, 0.3f);
        yield return new WaitForSeconds(0.3f);
        mGiftBox.Stop();

        Vector3 screen = GameMainController.UICamera.WorldToScreenPoint(mCakeStarUI.starUI.transform.position);
        // Converts the UI star's screen position into a world point for the main camera, so the 3D
        // star can fly to it.
        screen = new Vector3(screen.x, screen.y, 2 + Camera.main.transform.position.x);	
        Vector3 pos = Camera.main.ScreenToWorldPoint(screen);
			
        LeanTween.move(mStarCollider.gameObject, pos, 0.5f).setEase(LeanTweenType.easeInQuad);
        LeanTween.scale(mStarCollider.gameObject, Vector3.one * 0.5f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        // A zero scale hides the star once it reaches the bar, and the UI star's animation and
        // particles take over.
        mStarCollider.transform.localScale = Vector3.zero;
        mCakeStarUI.starUI.GetComponent<Animation>().Play();
        mCakeStarUI.starUI.GetComponentInChildren<ParticleSystem>().Play();
        CCSound.Play(GameAudioType.Gift_Fireworks);
        yield return new WaitForSeconds(0.4f);


        // Example: with CurStarNum 4 and two finished scenes, the earlier total is 2 and the new
        // total is 3. With MaxStarNum 5, the fill target is 0.6.
        int pOldStarNum = m_Record.CurStarNum - gameData.haveFinishedSceneList.Count;
        int pTempOldStarNum = pOldStarNum;
        pOldStarNum++;
        float pToValue = Mathf.Clamp((float)pOldStarNum / (float)m_Record.MaxStarNum, 0f, 1f);
        // The fill rises at 0.5 per second and is clamped at the target. If the bar is already at
        // or above the target, the loop is skipped.
        while (mCakeStarUI.starFillBar.fillAmount < pToValue)
        {
            yield return new WaitForEndOfFrame();
            mCakeStarUI.starFillBar.fillAmount = Mathf.Clamp((mCakeStarUI.starFillBar.fillAmount + Time.deltaTime * 0.5f), 0f, pToValue);
        }
        // The number shown is clamped to the maximum, for example "3/5".
        mCakeStarUI.starNumText.text = Mathf.Clamp(pOldStarNum,0,m_Record.MaxStarNum).ToString() + "/" + m_Record.MaxStarNum.ToString();
        yield return new WaitForSeconds(0.5f);

        cakegiftFinishSignal.Dispatch();
    }

    public IEnumerator startShowGift()
    {
        // Tapping is enabled only after this yield on the intro clip returns.
        yield return mGiftBox.WaitForPlay("gift_box");

        mGiftBox.Play("gift_box0");

        mCanTapGift = true;
        GameMainController.Guide.ShowHandClick(CCTool.GetSceneToUIWorldPos(mTipParent.transform.position));
    }

    IEnumerator playShowGiftBoxAni()
    {
        yield return mGiftBox.WaitForPlay("gift_box1");
        
        mGiftBox.Play("gift_box2");  
        StartCoroutine(playStarAni());
    }


	protected override void Awake ()
	{
		base.Awake ();
	}
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}
	
	protected override void Start ()
	{
		base.Start ();
		mGiftBox = gameObject.GetComponent<Animation>();
        StartCoroutine(startShowGift());
	}
}
