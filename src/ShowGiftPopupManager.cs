/*
 * Shows a contest result popup with the main character playing a win or lose animation. For index
 * 0 or 1 it then offers a gift box to tap. Create loads the prefab and calls Init, which runs
 * StartShowEffect. Taps arrive through the injected down-event signal and only count when
 * mCanTapGift is set and the box collider is hit. Opening the box flies stars into the star
 * counter, with three for index 0 and one otherwise, and adds each to the record. Every path ends
 * in ClosePopup, which dispatches the close signal and destroys the popup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TabTale;
using TabTale.Zenmenia;

public class ShowGiftPopupManager : GameView {
    [Inject]
    public CCCharacterManager characterManager { get; set; }

    [Inject]
    public DownEventSignal m_DownEventSignal { get; set; }

    [Inject]
    public GameRecordStateModel m_Record { get; set; }

    [Inject]
    public OnPopupClosedSingnal m_CloseSingal { get; set; }

	private CCCharacterControl characterControl;
	public RuntimeAnimatorController animatorController = null;
	private Animator characterAnimator;

	public GameObject winUiParent;
	public GameObject grayBg;
	public GameObject giftParent;
	public Animation giftBoxAni;
	public Animation giftStar1;
	public Animation giftStar2;
	public GameObject mTipParent;
	public Collider mGiftBoxCollider;
	public GameObject mStar;
	public GameObject mStar1;
	public GameObject mStar2;
	public GameObject mStarCountObj;
	public Camera mGiftCamera;
	public Camera mStarCountCamera;
	public GameObject mCountObj;
	[SerializeField]
	private ParticleSystem m_Particle_Fireworks;
	[SerializeField]
	private ParticleSystem m_Particle_OpenBox;
	[SerializeField]
	private ParticleSystem m_Particle_Star;

	/// <summary>
	/// True only from the end of the box intro until the first accepted tap.
	/// </summary>
	private bool mCanTapGift;
	/// <summary>
	/// 0 selects the win sprite, fireworks and three stars, and any other value selects the lose
	/// branch.
	/// </summary>
	private int mIndex;

	[SerializeField]
	private Sprite mLoseSpr;
	[SerializeField]
	private Sprite mWinSpr;

	[SerializeField]
	private Image mResultImg;

	private string mCharacterAniName = "Win";
	private CCAnimationData anidata;
	[SerializeField]
	private CCGuideManager m_Guide;

	public static ShowGiftPopupManager Create(int pIndex){
		ShowGiftPopupManager go = CCLoad.Load<ShowGiftPopupManager> ("VoteGetGiftPopup");
		go.Init (pIndex);
		return go;
	}

    protected override void OnRegister() {
        base.OnRegister();
        // Removed again in OnUnRegister, so the popup stops reacting to taps once unregistered.
        m_DownEventSignal.AddListener(OnDownEvent);
    }

    protected override void OnUnRegister() {
        animatorController = null;
        m_DownEventSignal.RemoveListener(OnDownEvent);
        base.OnUnRegister();
    }

	private void OnDownEvent(FingerDownEvent pDownEvent){
		if (mCanTapGift) {
			if (mGiftCamera.IsTouchCollider (mGiftBoxCollider)) {
				// Clearing the flag first makes further taps do nothing. StopAllCoroutines also
				// cancels a pending ShowGuide, so the hand hint cannot appear after the tap.
				mCanTapGift = false;
				m_Guide.HideHandClick ();
				StopAllCoroutines ();
                StartCoroutine(playShowGiftBoxAni());
            }
		}
	}

	IEnumerator playShowGiftBoxAni(){
		CCSound.Play (GameAudioType.Contest_Play_ProcessStar_End);
		m_Particle_OpenBox.Play ();
		if (mIndex == 0) {
			giftStar1.gameObject.SetActive (true);
			giftStar2.gameObject.SetActive (true);
			giftStar1.Play ("gift_box1");
			giftStar2.Play ("gift_box1");
		}
		yield return giftBoxAni.WaitForPlay ("gift_box1");
		giftBoxAni.Play ("gift_box2");
		if (mIndex == 0) {
			giftStar1.Play ("gift_box2");
			giftStar2.Play ("gift_box2");
		}
		// The star counter slides in here and back out to 93 before closing.
		LeanTween.moveLocalX (mCountObj, -93f, 0.5f).setEase (LeanTweenType.easeOutBack);
		yield return new WaitForSeconds (0.5f);
		giftBoxAni.Stop ();
		if (mIndex == 0) {
			giftStar1.Stop ();
			giftStar2.Stop ();
		}

		// Converts the counter's on-screen position from the counter camera into a world point for
		// the gift camera, so the stars fly to where the counter appears. The z is 2.83 plus the
		// gift camera's z.
		Vector3 screen = mStarCountCamera.WorldToScreenPoint (mStarCountObj.transform.position);
		screen = new Vector3(screen.x, screen.y, 2.83f + mGiftCamera.transform.position.z);
		Vector3 pos = mGiftCamera.ScreenToWorldPoint (screen);
		StartCoroutine (showStarFly (mStar, pos));
		if (mIndex == 0) {
			yield return new WaitForSeconds (0.2f);
			StartCoroutine (showStarFly (mStar1, pos));
			yield return new WaitForSeconds (0.2f);
			StartCoroutine (showStarFly (mStar2, pos));
		}

		yield return new WaitForSeconds (1f);
		if (mIndex == 0) {
			// Reports the same number of stars that were flown.
			CCFlurry.setStarsProgression (3);
		} else {
			CCFlurry.setStarsProgression (1);
		}
		// Moves the first-time flow forward from step 2 to step 3 only while both flags are set.
		if (m_Record.FirstTimeFlow && m_Record.FirstTimeFlow2) {
			m_Record.FirstTimeFlow2 = false;
			m_Record.FirstTimeFlow3 = true;
		}
		LeanTween.moveLocalX (mCountObj, 93f, 0.5f).setEase (LeanTweenType.easeInBack);
		yield return new WaitForSeconds (0.5f);
		ClosePopup ();
	}

	/// <summary>
	/// Each star shrinks and moves for 0.5 seconds, then hides at zero scale and adds one to
	/// StarCount with a counter animation and particles.
	/// </summary>
	IEnumerator showStarFly(GameObject pStar, Vector3 pPos){
		var tParticleSystem = pStar.GetComponentInChildren<ParticleSystem>();
		LeanTween.scale (pStar, Vector3.one * 0.5f, 0.5f);
		LeanTween.move (pStar, pPos, 0.5f);
		yield return new WaitForSeconds (0.5f);
		CCSound.Play (GameAudioType.Cake_Star_Fly);
		pStar.transform.localScale = Vector3.zero;
		m_Record.StarCount++;
		mStarCountObj.transform.parent.GetComponent<Animation> ().Play ();
		mStarCountObj.transform.parent.GetComponentInChildren<ParticleSystem> ().Play();
	}

	public void Init(int pIndex){
		mIndex = pIndex;
		StartCoroutine(StartShowEffect(pIndex));
	}

	IEnumerator StartShowEffect(int pIndex){
		giftParent.SetActive (false);
		grayBg.transform.localScale = Vector3.one;
		winUiParent.transform.localScale = Vector3.zero;
		if(pIndex == 0){
			mResultImg.sprite = mWinSpr;
			mCharacterAniName = "Win";
		}else{
			mResultImg.sprite = mLoseSpr;
			mCharacterAniName = "Lose";
		}
		characterManager.MainCharacter.SetActive (true);
		characterControl = characterManager.MainCharacter;
        characterControl.m_Shadow.gameObject.SetActive(false);
        // The character starts at x 72, slides in to 70.021, and later slides back to 72.
        characterControl.transform.localPosition = new Vector3 (72f, -0.601f, 0.089f);
		characterControl.transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
		characterAnimator = characterControl.GetComponent<Animator> ();
		characterAnimator.runtimeAnimatorController = animatorController;
		LeanTween.moveLocalX (characterControl.gameObject, 70.021f, 0.5f).setEase (LeanTweenType.easeOutQuad);
        LeanTween.rotateLocal(characterControl.gameObject, new Vector3(-1.975311f, 0f, 0f), 0.5f).setEase(LeanTweenType.easeOutQuad);
        yield return new WaitForSeconds (0.5f);
        LeanTween.scale (winUiParent, Vector3.one, 0.5f).setEase (LeanTweenType.easeOutElastic);
		if (pIndex == 0) {
			CCSound.Play (GameAudioType.Gift_Fireworks);
			m_Particle_Fireworks.Play ();
		}
		if (pIndex == 0) {
			CCSound.Play ("2.50f");
			characterAnimator.Play (mCharacterAniName);
		} else {
			CCSound.Play ("2.45f");
			characterAnimator.Play(mCharacterAniName);
		}
		// A win holds the result for 4.47 seconds and a loss for 2 seconds.
		if (pIndex != 0) {
			yield return new WaitForSeconds (2f);
		} else {
			yield return new WaitForSeconds (4.47f);
		}
		LeanTween.scale (winUiParent, Vector3.zero, 0.5f).setEase (LeanTweenType.easeInBack);
		yield return new WaitForSeconds (0.5f);
		LeanTween.moveLocalX (characterControl.gameObject, 72f, 0.5f).setEase (LeanTweenType.easeInQuad);
		yield return new WaitForSeconds (0.5f);
		// Indexes other than 0 and 1 close at once without a gift.
		if (pIndex == 0 || pIndex == 1) {
			giftParent.SetActive (true);

			yield return giftBoxAni.WaitForPlay("gift_box");
			giftBoxAni.Play ("gift_box0");
			// Tapping is enabled only after the box intro clip, and the hand hint appears one
			// second later.
			mCanTapGift = true;
			StartCoroutine (ShowGuide ());
		} else {
			ClosePopup ();
		}
	}
	IEnumerator ShowGuide() {
		yield return new WaitForSeconds (1);
		m_Guide.ShowHandClick ();
	}
	private void ClosePopup() {
        m_CloseSingal.Dispatch("contest_result_popup");
		Destroy (gameObject);
	}
}
