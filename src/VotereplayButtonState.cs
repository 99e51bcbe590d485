/*
 * The lock-state control for the contest replay button, registered with the NoAds product and the
 * "Contest_Replay" rewarded-video key. The locked state shows the disabled sprite, hides the free
 * marker and disables the CCButton. The free and released states show the enabled sprite and the
 * marker.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Events;
using UnityEngine.UI;
using strange.extensions.signal.api;
using strange.extensions.signal.impl;
using TabTale;
using TabTale.Zenmenia;

public class VotereplayButtonState : ButtonStateControl
{
    [SerializeField] private Image m_Icon;
    [SerializeField] private Sprite m_EnableSprite;
    [SerializeField] private Sprite m_DisableSprite;

    protected override void Start()
    {
        base.Start();
        InitRVInfo(GameProductID.NoAds, "Contest_Replay");
    }

    protected override void SetLockState()
    {
        m_Icon.sprite = m_DisableSprite;
        m_FreeObj.SetActive(false);
        this.GetComponent<CCButton>().enabled = false;
    }

    protected override void SetFreeState()
    {        
        m_Icon.sprite = m_EnableSprite;
        m_FreeObj.SetActive(true);
    }

    protected override void SetReleasedState()
    {
        m_Icon.sprite = m_EnableSprite;
        m_FreeObj.SetActive(true);
    }

    /// <summary>
    /// The listener is removed before any checks, so any result detaches it. Results for other keys
    /// and failed views are ignored. A successful view unlocks the button, calls action_OnReleased
    /// (VoteReplayControl uses it to enter the contest) and switches to the released visuals.
    /// </summary>
    protected override void RewardResultEvent(bool pResult, GameElementData pData)
    {
		string a = string.Format ("RewardResultEvent = {0}, pData = {1}", pResult, pData.ToString ());
		Debug.LogError(a);
        rewardAdResultSignal.RemoveListener(RewardResultEvent);
        if (pData.key != m_RVKey)
            return;
        if (!pResult)
            return;
        //只有看过RV才可以解锁
        IsLocked = false;
        action_OnReleased(this);
        SetReleasedState();
    }
}
