/*
 * Makes the last-awakened instance reachable through the static Instance, so plain classes such as
 * CakeFrostingRecord can dispatch next-button enable and state signals without injection. While
 * its listeners are registered, every rewarded-ad-ready event, whatever its value, dispatches the
 * refresh signal.
 */
using UnityEngine;
using TabTale;

public class GameSignal : GameView
{
    static GameSignal _this;
    /// <summary>
    /// Null until a GameSignal's Awake runs; each later instance replaces the previous one.
    /// </summary>
    public static GameSignal Instance
    {
        get
        {
            return _this;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        _this = this;
    }

    [Inject]
    public RewardedAdReadySignal rewardedAdReadySignal { get; set; }
    [Inject]
    public UpdateRvButtonSignal refreshRvSignal { get; set; }
    protected override void AddListeners()
    {
        base.AddListeners();
        rewardedAdReadySignal.AddListener(RvReadyEvent);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        rewardedAdReadySignal.RemoveListener(RvReadyEvent);
    }

    private void RvReadyEvent(bool isReady)
    {
        refreshRvSignal.Dispatch();
    }

    [Inject]
    public NextButtonEnableSingal m_NextEnableSingal { get; set; }

    public void SetNextButtonEnable(bool enable)
    {
        m_NextEnableSingal.Dispatch(enable);
    }

    [Inject]
    public NextButtonStateSingal m_NextStateSingal { get; set; }
    public void SetNextButtonState(NextButtonState state)
    {
        m_NextStateSingal.Dispatch(state);
    }
}
