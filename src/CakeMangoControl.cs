/*
 * Runs the mango-peeling step, using one collider and five animation clips. After the camera moves
 * and the mango root drops in, a drag guide appears. The tool is shown while a finger is down, and
 * any drag update that puts the tool's cut point on the collider plays the clip for the current
 * facing. Each time a clip reports that it finished, the mango turns to the next facing, or, once
 * all five are finished, the view is destroyed and the mango cutting step is created.
 * m_RotateIndex links the touch lookup, the finish handling and the rotation angles.
 */
using System.Collections;
using System.Collections.Generic;
using Gesture;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;

public class CakeMangoControl : CCDragGameView
{
    [SerializeField]
    CakeKiwiTool m_Tool;

    CakeKiwiTool m_CutTool;

    [SerializeField]
    GameObject m_Rotate;

    [SerializeField]
    Collider m_Collider;

    Dictionary<int, CakeMangoAnimation> m_AniDict;

    int m_RotateIndex;
    bool m_InRotate;

    [SerializeField]
    Transform m_GuideTrans;
    CakeGuide m_Guide;

    CakeMangoAnimation m_LastAnimation;

    float m_lastPos;

    #region "Sound"

    bool m_InPlaySound;

    #endregion

    [Inject]
    public DownEventSignal m_DownSingal { get; set; }

    [Inject]
    public UpEventSignal m_UpSingal { get; set; }

    [Inject]
    public CakeStepFinishedSingal m_FinishedSingal { get; set; }

    public static CakeMangoControl Create()
    {
        CakeMangoControl instance = CCLoad.Load<CakeMangoControl>("cake_mango_peel");
        return instance;
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        m_DownSingal.AddListener(OnDownEvent);
        m_UpSingal.AddListener(OnUpEvent);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        m_DownSingal.RemoveListener(OnDownEvent);
        m_UpSingal.RemoveListener(OnUpEvent);
    }

    protected override void Start()
    {
        base.Start();

        StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject, new Vector3(-1.65f, 0.377f, -0.348f), new Vector3(11.48f, 180, 0), 1, () =>
        {
            // The root becomes active only here, after the one-second camera move.
            m_Rotate.gameObject.SetActive(true);
            InitAnimation();
            LeanTween.moveLocalY(m_Rotate, 0, 0.5f).setEase(LeanTweenType.easeInQuad).setOnComplete(InitGuide);
        }));
    }

    void InitGuide()
    {
        m_Guide = CakeGuide.Create();
        m_Guide.ShowDragGuide(CCTool.GetSceneToUIWorldPos(m_GuideTrans.position), GuideArrowType.Down);
    }

    void InitAnimation()
    {
        // All five clips are read from the first Animation found under the rotate root. Each is
        // wrapped in its own CakeMangoAnimation, and all of them share that Animation.
        var animation = m_Rotate.GetComponentInChildren<Animation>();

        m_AniDict = new Dictionary<int, CakeMangoAnimation>();
        for (int i = 1; i < 6; i++)
        {
            // For i = 3 this yields "cut_03". Keys 1 to 5 match the values m_RotateIndex takes.
            var aniStr = string.Format("cut_{0:D2}", i);
            var clip = animation.GetClip(aniStr);
            var mangoAni = new CakeMangoAnimation();
            mangoAni.Init(animation, clip);
            mangoAni.onFinished = OnAnimationFinisehd;

            m_AniDict.Add(i, mangoAni);
        }

        // Facing 1 selects clip cut_01 first.
        m_RotateIndex = 1;
        m_InRotate = false;
    }

    protected void OnDownEvent(FingerDownEvent down)
    {
        // A press that starts on UI keeps the tool hidden, which also makes OnDrag ignore that
        // drag.
        if (GameMainController.Instance.IsUITouched)
        {
            return;
        }

        m_Tool.UpdatePosition();
        m_Tool.gameObject.SetActive(true);
    }

    protected void OnUpEvent(FingerUpEvent up)
    {
        m_Tool.gameObject.SetActive(false);
    }

    protected override void OnDrag(DragGesture pDragGesture)
    {
        if (!m_Tool.gameObject.activeSelf)
        {
            return;
        }

        // The tool follows the finger even while the mango turns.
        m_Tool.UpdatePosition();

        if (m_InRotate)
        {
            return;
        }

        switch ((ContinuousGesture)pDragGesture)
        {
            // Nothing is set up on Started; the first Updated call with movement starts the clip's
            // drag timing.
            case { Phase: ContinuousGesturePhase.Started }:
                {
                    break;
                }
            case { Phase: ContinuousGesturePhase.Updated }:
                {
                    // A zero-movement update stops the sound and returns without touching
                    // m_LastAnimation.
                    if (pDragGesture.DeltaMove.sqrMagnitude == 0)
                    {
                        StopSound();
                        return;
                    }

                    //是否hit动画
                    var pos = CCTool.GetSceneToScreenPos(m_Tool.GetCutPos());

                    var animation = GetTouchAniamtion(pos);
                    if (animation != null)
                    {
                        //是否需要检测速度
                        PlaySound();

                        if (m_Guide != null)
                        {
                            m_Guide.AddGuideFrame();
                        }
                        animation.PlayAnimation();
                        //进入新的动画，重置速度判断
                        if (animation != m_LastAnimation)
                        {
                            animation.SetDragStartPostion(Time.time, pos.y);

                        }
                        else
                        {
                            animation.CheckSpeed(Time.time, pos.y);
                        }
                    }
                    else
                    {
                        StopSound();
                        //不在动画中的话
                        if (m_LastAnimation != null && !m_LastAnimation.IsFinished)
                        {
                            // A clip that was left before it finished keeps receiving speed checks
                            // with the current time and screen y.
                            m_LastAnimation.CheckSpeed(Time.time, pos.y);
                        }
                    }

                    // This is null when the collider was missed, so coming back onto it restarts
                    // the clip's timing through SetDragStartPostion.
                    m_LastAnimation = animation;
                }
                break;
            case { Phase: ContinuousGesturePhase.Ended }:
                {
                    StopSound();
                }
                break;
        }
    }

    /// <summary>
    /// The m_InPlaySound flag keeps the looping sound from being restarted on every update.
    /// </summary>
    void PlaySound()
    {
        if (!m_InPlaySound)
        {
            CCSound.Play(this.gameObject, GameAudioType.Cake_Fruit_Peel_Normal, true);
            m_InPlaySound = true;
        }
    }

    void StopSound()
    {
        if (m_InPlaySound)
        {
            m_InPlaySound = false;
            CCSound.Stop(this.gameObject);
        }
    }

    CakeMangoAnimation GetTouchAniamtion(Vector3 screenpos)
    {
        // Any touch on the single collider maps to the clip of the current facing. Unlike the kiwi
        // lookup, there is no finished check here.
        var result = CCCollider.IsTouchCollider(Camera.main, m_Collider, screenpos);
        if (result)
        {
            return m_AniDict[m_RotateIndex];
        }

        return null;
    }

    IEnumerator RotateWiki()
    {
        StopSound();
        m_InRotate = true;
        // The increment comes first, so after clip 1 finishes the mango turns to 60 degrees and
        // clip 2 becomes the active one. Each turn takes 0.3 s, which matches the wait.
        m_RotateIndex++;
        switch (m_RotateIndex)
        {
            case 2:
                CCAction.RotateToY(m_Rotate, 60, 0.3f);
                break;
            case 3:
                CCAction.RotateToY(m_Rotate, 110, 0.3f);
                break;
            case 4:
                CCAction.RotateToY(m_Rotate, 166, 0.3f);
                break;
            case 5:
                CCAction.RotateToY(m_Rotate, -130, 0.3f);
                break;
        }
        yield return new WaitForSeconds(0.3f);
        m_InRotate = false;
    }

    void OnAnimationFinisehd()
    {
        bool result = true;
        // All five clips are scanned; any unfinished clip means the mango keeps turning.
        foreach (var itemKv in m_AniDict)
        {
            if (!itemKv.Value.IsFinished)
            {
                result = false;
                break;
            }
        }

        if (result)
        {
            PlayEnd();
        }
        else
        {
            // When clips finish one per facing, four turns lead from facing 1 to facing 5, and the
            // fifth finish ends the step.
            StartCoroutine(RotateWiki());
        }
    }

    void PlayEnd()
    {
        // Destroy is deferred to the end of the frame, so the next step is still created by this
        // call.
        Destroy(m_Guide.gameObject);
        Destroy(this.gameObject);

        CakeMangoCutControl.Create();
    }

}
