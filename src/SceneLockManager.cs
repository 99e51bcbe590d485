/*
 * Runs a locked-scene popup that, once shown, reveals a pulsing back button and, the first time
 * only, swaps itself for the mini-store after one second. In the Party scene it also shows a
 * countdown read each second from DailySceneLockData. When the countdown reaches zero it
 * dispatches the injected price-update signal and closes. The back button and the device back
 * action both send the player to the Map scene. The static ShowTime counter, shared by every
 * instance, decides whether the mini-store opens on its own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TabTale;

public class SceneLockManager : CCPopupView
{
    /// <summary>
    /// Zero until the mini-store has opened on its own once; ClearShowTime resets it so the next
    /// popup opens it again.
    /// </summary>
    private static int ShowTime = 0;

    [Inject]
    public StoreUpdatePriceSignal m_RequestUpdatePriceSignal
    {
        get;set;
    }

    [SerializeField] private CCButton          m_BackButton;                   //返回
    [SerializeField] private GameObject        m_TimeCountDown;                //时间
    [SerializeField] private GameObject        m_ScaleRoot;
    [SerializeField] private Image             m_Mask;
    protected override void Awake()
    {
        base.Awake();
        // Routes button clicks to OnButtonClick; the back button stays hidden until OnShow.
        m_BackButton.onClick = OnButtonClick;
        m_BackButton.gameObject.SetActive(false);
    }

    protected override void Start()
    {
        base.Start();
        StartCoroutine(InitCountDown());
    }
    
    protected override void OnButtonClick(CCButton button)
    {
        base.OnButtonClick(button);
        switch (button.ButtonID)
        {
            case GameButtonID.Store_Ministore:
                _view.Close();
                m_MainCtrl.ShowPopup("Panel_MiniStore", IModalMaskType.NonMasked);
                MiniStoreManager.MiniStoreType = CCStoreType.ActivityMini;
                break;
            case GameButtonID.Scene_Back:
                _view.Close();
                CCBehavior.SetSceneState(SceneEnterEventType.From_Other, GameSceneID.Map);
                GameMainController.EnterScene(GameSceneID.Map);
                break;
            default:
                break;
        }
    }

    public override bool OnBackButtonPress()
    {
        CCBehavior.SetSceneState(SceneEnterEventType.From_Other, GameSceneID.Map);
        GameMainController.EnterScene(GameSceneID.Map);
        return true;
    }

    protected override void OnShow()
    {
        base.OnShow();
        m_BackButton.gameObject.SetActive(true);
        StartCoroutine(ShowMiniStore());
        StartCoroutine(ShowBackGuide());
    }

    private IEnumerator InitCountDown()
    {
        if (m_TimeCountDown == null)
        {
            yield break;
        }
        // Only the Party scene shows a countdown; in any other scene the timer object is hidden
        // and the coroutine ends.
        if (m_MainCtrl.gameData.CurSceneID != GameSceneID.Party)
        {
            m_TimeCountDown.SetActive(false);
            yield break;
        }
        Text mCountDownText = m_TimeCountDown.GetComponentInChildren<Text>();
        if (mCountDownText == null)
        {
            m_TimeCountDown.SetActive(false);
            yield break;
        }
        while (true)
        {
            var remainingTime = DailySceneLockData.Instance.GetTimeSpan();
            // Once the lock time has run out, prices are refreshed and the popup closes itself,
            // which ends the loop.
            if (remainingTime.TotalSeconds <= 0)
            {
                m_RequestUpdatePriceSignal.Dispatch();
                ClosePopup();
                yield break;
            }
            // For 1 hour 5 minutes 9 seconds this gives 01:05:09; Hours is the 0-23 component, so
            // whole days do not appear.
            string timeText = string.Format("{0:D2}:{1:D2}:{2:D2}", remainingTime.Hours, remainingTime.Minutes, remainingTime.Seconds);
            mCountDownText.text = timeText;
            yield return new WaitForSeconds(1.0f);
        }
    }

    private IEnumerator ShowMiniStore()
    {
        // This guard limits the automatic mini-store to once per ClearShowTime; the popup closing
        // during the one-second wait also cancels it.
        if (ShowTime != 0)
        {
            yield break;
        }
        ShowTime ++;
        if (ShowTime > 100)
        {
            ShowTime = 100;
        }
        yield return new WaitForSeconds(1.0f);
        if (m_status == PopupStatus.Close)
        {
            yield break;
        }
        _view.Close();
        m_MainCtrl.ShowPopup("Panel_MiniStore", IModalMaskType.NonMasked);
        MiniStoreManager.MiniStoreType = CCStoreType.ActivityMini;
    }

    public static void ClearShowTime()
    {
        ShowTime = 0;
    }

    protected override float Hide()
    {
        return 0.0f;
    }

    private IEnumerator ShowBackGuide()
    {
        yield return new WaitForSeconds(1.0f);
        // Scales the back button back and forth between its current size and 1.1 over one second
        // each way, with no set end.
        LeanTween.scale(m_BackButton.gameObject, Vector3.one * 1.1f, 1.0f).setLoopPingPong();
    }

    protected override float Show()
    {
        transform.localScale = Vector3.one;
        m_ScaleRoot.transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        LeanTween.scale(m_ScaleRoot, Vector3.one, 0.5f).setEase(LeanTweenType.easeInOutSine);
        // Returns 0.5, the same length as the scale-in tween above.
        return 0.5f;
    }
}
