/*
 * Runs the oven stage. ShowInGuide or ShowOutGuide arms one drag direction and shows the swipe
 * hint. OnDrag waits for a vertical swipe of more than 40 units in that direction, then plays the
 * oven clip and fires the matching callback once the clip wait ends. m_Type is the shared state,
 * and clearing it on the first qualifying move makes each arming trigger only once. PlayBaking
 * starts every CakeBakingItem child, and MoveAway stops the particles and slides the oven aside.
 * Start must run before the guide methods, because it creates the guide and caches the Animation.
 */
using UnityEngine;
using System.Collections;
using TabTale;
using TabTale.Zenmenia;
using System.Collections.Generic;

/// <summary>
/// 蛋糕烘烤操作类。
/// </summary>
public class CakeBakingControl : CCDragGameView {

    [SerializeField]
    private Transform m_GuidePos_Out;  //手势动画节点。
    [SerializeField]
    private ParticleSystem m_Particle;  //出炉特效。

    /// <summary>
    /// Which drag direction is accepted right now; None, the default, makes OnDrag ignore every
    /// gesture.
    /// </summary>
    private DragType m_Type;

    private CakeGuide m_Guide;
    private Animation m_Animation;

    //动画完成回调。
    public System.Action onInFinished = () => { };
    /// <summary>
    /// Both callbacks default to empty lambdas, so they can be invoked without a null check.
    /// </summary>
    public System.Action onOutFinished = () => { };

    /// <summary>
    /// Returns the cached Animation, which stays null until Start runs.
    /// </summary>
    public Animation Move {
        get { return m_Animation; }
    }
    protected override void Start() {
        base.Start();
        m_Animation = GetComponent<Animation>();
        // One guide is created per control and reused for both directions.
        m_Guide = CakeGuide.Create();
    }

    /// <summary>
    /// 烤箱Play。
    /// </summary>
    public void PlayBaking() {
        CakeBakingItem[] items = GetComponentsInChildren<CakeBakingItem>();
        foreach (var item in items) {
            item.Play();
        }
    }


    /// <summary>
    /// 展示入炉手势动画。
    /// </summary>
    public void ShowInGuide() {
        // Arms the push-in direction before the hint appears, so the next upward swipe is read as
        // putting the tray in.
        m_Type = DragType.In;
        Vector3 uiPoint = CCTool.GetSceneToUIWorldPos(m_GuidePos_Out.position);
        m_Guide.ShowDragGuide(uiPoint, GuideArrowType.Up);
    }

    /// <summary>
    /// 展示出炉手势动画。
    /// </summary>
    public void ShowOutGuide() {
        m_Type = DragType.Out;
        Vector3 uiPoint = CCTool.GetSceneToUIWorldPos(m_GuidePos_Out.position);
        m_Guide.ShowDragGuide(uiPoint, GuideArrowType.Down);
    }

    protected override void OnDrag(DragGesture pDragGesture) {
        if (m_Type == DragType.None) {
            return;
        }
        switch (pDragGesture.Phase) {
            case ContinuousGesturePhase.Started:
                break;
            case ContinuousGesturePhase.Updated:
                if (m_Type == DragType.In) {
                    //检测拖动方向。
                    if (pDragGesture.TotalMove.y > 40) {
                        // Disarms at once, so later Updated events from the same drag return early
                        // until a guide method arms it again.
                        m_Type = DragType.None;
                        m_Guide.Stop();
                        CCSound.Play(GameAudioType.Cake_Oven_Plant_Push);
                        StartCoroutine(PlayAnimation("oven_in", DragType.In));
                    }
                }
                else if (m_Type == DragType.Out) {
                    //检测拖动方向。
                    if (pDragGesture.TotalMove.y < -40) {
                        m_Type = DragType.None;
                        m_Guide.Stop();
                        CCSound.Play(GameAudioType.Cake_Oven_Plant_Push);
                        StartCoroutine(PlayAnimation("out", DragType.Out));
                    }
                }
                break;
            case ContinuousGesturePhase.Ended:
                break;
        }
    }

    /// <summary>
    /// 播放动画。
    /// </summary>
    private IEnumerator PlayAnimation(string name, DragType type) {
        // The callback is invoked only after this wait resumes, so listeners run after the clip
        // wait completes.
        yield return m_Animation.WaitForPlay(name);
        if (type == DragType.In) {
            onInFinished();
        }
        else if (type == DragType.Out) {
            onOutFinished();
        }
    }


    /// <summary>
    /// 出炉后离开动画。
    /// </summary>
    public IEnumerator MoveAway() {
        if (m_Particle != null) {
            m_Particle.Stop();
        }
        // The offset is added to the current local position, so a second call moves the oven
        // again; from (0,0,0) the target is (-0.452,0.31,0).
        Vector3 end = transform.localPosition + new Vector3(-0.452f, 0.31f, 0);
        LeanTween.moveLocal(gameObject, end, 0.7f);
        // The one-second wait is longer than the 0.7 s tween, so a caller yielding on MoveAway
        // resumes after the slide has finished.
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// 播放烤箱特效。
    /// </summary>
    public void ShowParticle() {
        if (m_Particle != null) {
            m_Particle.Play();
        }
    }

    private enum DragType {
        None,
        In,
        Out
    }
}
