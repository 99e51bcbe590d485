/*
 * Shows the time left until DailySceneLockData's unlock time, once per second, while
 * m_LockedSceneID is locked in StoreData, and destroys itself when it is not. When the countdown
 * reaches zero, it runs OnFinishTimeCountDown and dispatches StoreUpdatePriceSignal. That same
 * signal, from any sender, makes OnPriceUpdate recheck the lock and remove the view once the scene
 * is unlocked.
 */
using strange.extensions.mediation.impl;
using TabTale;
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using strange.extensions.signal.impl;

public class MapGiftCountTimeView : GameView
{
    [Inject]
    public StoreUpdatePriceSignal priceUpdate { get; set; }

    [Inject]
    public GameMainController m_MainCtrl { get; set; }

    [SerializeField]
    private Text m_CountTimeText;

    /// <summary>
    /// Starts as an empty delegate so it can be invoked without a null check.
    /// </summary>
    public Action OnFinishTimeCountDown = delegate() { };

    [SerializeField]
    private GameSceneID m_LockedSceneID = GameSceneID.Party;

    [Inject]
    public StoreData m_StoreData { get; set; }
    protected override void AddListeners ()
    {
        priceUpdate.AddListener (OnPriceUpdate);
        base.AddListeners ();
        Init ();
    }
    protected override void RemoveListeners ()
    {
        priceUpdate.RemoveListener (OnPriceUpdate);
        base.RemoveListeners ();
    }

    public void Init()
    {
        //判断当前活动场景是否已经解锁
        bool locked = m_StoreData.IsSceneLocked(m_LockedSceneID);
       
        if (locked)
        {
            StartCoroutine(TimeCount());
        }
        else
        {
            Destroy(gameObject);
        }
    }
    IEnumerator TimeCount()
    {
        if (m_CountTimeText == null)
        {
            yield break;
        }

        // The unlock time is read once, so a SaveTime during the loop does not move this
        // countdown.
        DateTime tUnlockTime = DailySceneLockData.Instance.GetTime();

        while (true)
        {
            TimeSpan remainingTime = tUnlockTime - DateTime.Now;
            
            if (remainingTime.TotalSeconds <= 0)
            {
                //是否需要重新下载产品.
                OnFinishTimeCountDown();
                // This also reaches this view's own OnPriceUpdate, which destroys the view if the
                // scene is now unlocked.
                priceUpdate.Dispatch();
                yield break;
            }

            // Only hours, minutes and seconds are printed: 1 h 2 min 3 s gives "01:02:03".
            string timeText = string.Format("{0:D2}:{1:D2}:{2:D2}",remainingTime.Hours,remainingTime.Minutes,remainingTime.Seconds);
            m_CountTimeText.text = timeText;
            //等待1秒 
            yield return new WaitForSeconds(1);
        }
    }

    void OnPriceUpdate()
    {
        if (m_StoreData.IsSceneLocked(m_LockedSceneID) == false)
        {
            priceUpdate.RemoveListener(OnPriceUpdate);
            base.StopCoroutine("TimeCount");
            Debug.LogError("isbuy");
            if (gameObject != null)
            {
                Destroy(gameObject);
            }
        }
    }
}
