/*
 * Runs the banana step as a small state machine. Play moves the banana and camera into place, then
 * drags go to CakeBananaCut until it reports completion, then to CakeBananaPush until it does.
 * Drags come from the injected signal and are routed by m_Step. Finishing dispatches Banana_Peel
 * on the step-finished signal and destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 蛋糕流程香蕉切割。
/// </summary>
public class CakeBananaCutControl : TabTale.GameView {

    [SerializeField]
    private CakeBananaCut m_Cut;

    [SerializeField]
    private CakeBananaPush m_Push;

    private CakeGuide m_Guide;

    /// <summary>
    /// 状态机。
    /// </summary>
    private CutStep m_Step;

    [Inject]
    public TabTale.Zenmenia.DragGestureSignal m_dragGestureSignal { get; set; }

    [Inject]
    public CakeStepFinishedSingal m_FinishedSingal { get; set; }

    public static CakeBananaCutControl Create() {
        var go = CCLoad.Load<CakeBananaCutControl>("cake_banana_cut");
        return go;
    }

    protected override void AddListeners() {
        base.AddListeners();
        m_dragGestureSignal.AddListener(OnDrag);
    }

    protected override void RemoveListeners() {
        base.RemoveListeners();
        m_dragGestureSignal.RemoveListener(OnDrag);
    }

    public void Play() {
        StartCoroutine(InitCamera());
    }

    private IEnumerator InitCamera() {
        m_Cut.InitBanana();
        // Yields on the camera move, so cutting is set up only once the camera is in place.
        yield return StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject, new Vector3(-1.662f, 0.293f, -0.512f), new Vector3(59.7875f, 180, 0), 0.8f));
        InitCut();
    }

    /// <summary>
    /// 拖拽时通知不同组件事件。
    /// </summary>
    /// <param name="pDragGesture">拖拽信息。</param>
    private void OnDrag(DragGesture pDragGesture) {
        // In the Finished state drags fall through both branches and are dropped.
        if (m_Step == CutStep.Cut) {
            m_Cut.OnDrag(pDragGesture);
        }
        else if (m_Step == CutStep.Push) {
            m_Push.OnDrag(pDragGesture);
        }
    }

    private void InitCut() {
        m_Step = CutStep.Cut;
        // Assigned before Init, because Init can already start the cut's end sequence.
        m_Cut.onFinished = InitPush;
        m_Cut.Init();
    }

    /// <summary>
    /// Drag routing switches here, before the push is initialised.
    /// </summary>
    private void InitPush () {
        m_Step = CutStep.Push;
        m_Push.onFinished = OnFinished;
        m_Push.Init();
    }

    private void OnFinished() {
        m_Step = CutStep.Finished;
        m_FinishedSingal.Dispatch(CakeStep.Banana_Peel);
        GameObject.Destroy(gameObject);
    }

    private enum CutStep {
        Cut,
        Push,
        Finished
    }
}
