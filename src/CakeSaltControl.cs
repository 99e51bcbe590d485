/*
 * Drives a salt-shaking step: after a camera move and an intro animation, each drag update that
 * moves scrubs the play clip one frame forward until it has run through, then the out animation
 * plays, CakeStep.Salt is dispatched and the object destroys itself. A CakeGuide shows a rotate
 * hint, hidden after 20 moving drag updates and shown again by GuideLoop after 3 s with neither a
 * guide nor a drag.
 */
using TabTale.Zenmenia;
using UnityEngine;
using System.Collections;

public class CakeSaltControl : CCDragGameView
{
    private Animation m_Animation;
    private AnimationClip m_ShakeClip;
    private bool m_InInit = false;
    [Inject]
    public CakeStepFinishedSingal m_FinishedSingal { get; set; }
    private CakeGuide m_Guide;
    private int m_Frame = 0;
    private int m_MaxFrame = 0;
    private float m_Anilength = 0;
    private bool onDrag = false;
    public static CakeSaltControl Create(Transform parent)
    {
        CakeSaltControl control = CCLoad.Load<CakeSaltControl>("cake_salt", parent);
        return control;
    }

    protected override void Start()
    {
        base.Start();
        m_Animation = GetComponentInChildren<Animation>();
        m_ShakeClip = m_Animation.GetClip("play");
        m_Anilength = m_ShakeClip.length;
        // Frames to scrub at 30 per second; e.g. a 2 s clip gives 60.
        m_MaxFrame = (int)(m_Anilength * 30);
        StartCoroutine(InitSiece());
    }

    private IEnumerator InitSiece()
    {
        // m_InInit makes OnDrag ignore gestures until the camera move and intro animation finish.
        m_InInit = true;
        yield return CCTool.MoveGameobject(Camera.main.gameObject,new Vector3(-0.96f,0.475f,-0.264f),new Vector3(40,180,0),0.5f,null,LeanTweenType.linear);
        yield return m_Animation.WaitForPlay("in");
        m_InInit = false;
        AddRotateGuide();
    }

    private void AddRotateGuide()
    {
        m_Guide = CakeGuide.Create();
        m_Guide.ShowRotateGuide();
        m_InGuide = true;
        m_GuideFrame = 0;
        m_GuideCoroutine = StartCoroutine(GuideLoop());
    }

    private void PlayShake()
    {
        // Maps the frame counter to clip time: with 60 max frames on a 2 s clip, frame 30 samples
        // 1 s. Sampling sets the pose directly, so the shake only advances with drags.
        float time = (m_Frame * 1.0f / m_MaxFrame) * m_Anilength;
        m_ShakeClip.SampleAnimation(m_Animation.gameObject, time);
        m_Frame++;
    }

    protected override void OnDrag(DragGesture pDragGesture)
    {
        if (m_InInit)
        {
            return;
        }

        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                onDrag = true;

                if (m_InGuide)
                {
                    m_Guide.SetDragPress(true);
                }
                break;
            case ContinuousGesturePhase.Updated:
                // Updates with no movement advance neither the shake nor the guide count.
                if (pDragGesture.DeltaMove.sqrMagnitude == 0)
                {
                    return;
                }

                PlayShake();
                if (m_InGuide)
                {
                    m_GuideFrame++;
                    if (m_GuideFrame == 20)
                    {
                        m_Guide.Stop();
                        m_InGuide = false;
                    }
                }

                // m_Frame passes m_MaxFrame only after the last sample at the clip's end, e.g.
                // after 61 moving updates for 60 max frames.
                if (m_Frame > m_MaxFrame)
                {
                    StartCoroutine(DragEnd());
                }
                break;
            case ContinuousGesturePhase.Finished:
                onDrag = false;
                if (m_InGuide)
                {
                    m_Guide.SetDragPress(false);
                }
                break;
        }
    }

    private IEnumerator DragEnd()
    {
        onDrag = false;
        m_InGuide = false;
        Destroy(m_Guide.gameObject);
        // Unsubscribing stops later drag updates from starting DragEnd again.
        m_dragGestureSignal.RemoveListener(OnDrag);
        StopGuide();
        yield return m_Animation.WaitForPlay("out");
        m_FinishedSingal.Dispatch(CakeStep.Salt);
        
        Destroy(gameObject);
    }

    private bool m_InWait = false;
    private float m_StartTime = 0;
    private bool m_InGuide = false;
    private int m_GuideFrame = 0;
    private Coroutine m_GuideCoroutine;

    IEnumerator GuideLoop()
    {
        while (true)
        {
            // onDrag also holds the timer, so the hint doesn't return while a drag is in progress.
            if (m_InGuide||onDrag)
            {
                m_InWait = false;
            }
            else
            {
                if (!m_InWait)
                {
                    m_StartTime = Time.time;
                    m_InWait = true;
                }

                if (Time.time - m_StartTime > 3)
                {
                    m_Guide.ShowRotateGuide();
                    m_GuideFrame = 0;
                    m_InGuide = true;
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }

    public void StopGuide()
    {
        StopCoroutine(m_GuideCoroutine);
        m_Guide.Stop();
    }
}
