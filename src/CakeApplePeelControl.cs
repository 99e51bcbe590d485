/*
 * Runs the apple peeling step. The camera first glides to m_CameraInit. The player then circles
 * the pointer around m_RotateTrans, and each update that turns one way steps the knife and apple
 * frame animations forward. When the knife animation reports it has finished, PlayEnd plays both
 * end clips, stops listening for drags, dispatches CakeStep.Apple_Peel and destroys the view.
 * m_InInte blocks input until the camera arrives, m_Finished blocks it once the end starts, and
 * m_InPlaySound keeps the looping peel sound from being restarted on every update.
 */
using UnityEngine;
using System.Collections;

using TabTale;
using TabTale.Zenmenia;
using System.Collections.Generic;

public class CakeApplePeelControl : CCDragGameView
{
    [SerializeField]
    CCFrameAniamtion m_Animation_Tool;          // 刀子的动画
    [SerializeField]
    CCFrameAniamtion m_Animation_Apple;           //消失的苹果
    [SerializeField]
    Transform        m_DragCollider;      // 拖拽的碰撞体
    [SerializeField]
    Transform        m_CameraInit;        // 相机的初始位置
    [SerializeField]
    Transform        m_RotateTrans;       // 触屏旋转的物体
    [SerializeField]
    Transform        m_GuideTrans;        // 引导动画的位置
    bool             m_Finished;          // 苹果皮是否已经全部去掉
    bool             m_InInte;            // 是否正在动画初始化
    bool             m_InDrag;            // 是否正在拖拽
    CakeGuide        m_Guide;
    Vector3          m_TowardPos;
    /// <summary>
    /// Holds the previous aim point so GetRotateType can compare it with the one Rotate has just
    /// computed.
    /// </summary>
    Vector3          m_LastPos;
    /// <summary>
    /// True while the looping peel sound is on, so CCSound.Play is not called again on each
    /// clockwise update.
    /// </summary>
    bool             m_InPlaySound;

    [Inject]
    public CakeStepFinishedSingal m_FinishedSingal { get; set; }

    public static CakeApplePeelControl Create()
    {
        CakeApplePeelControl ctrl = CCLoad.Load<CakeApplePeelControl>("cake_apple_peel");
        return ctrl;
    }

    protected override void Start()
    {
        base.Start();
        Init();
        // m_Guide is assigned only after Init returns, yet the camera-move callback in Init uses
        // it, so that callback relies on firing after the move rather than within this frame.
        m_Guide = CakeGuide.Create(null);
    }

    void Init()
    {
        m_Animation_Tool.Init("play", 1.5f);
        m_Animation_Apple.Init("play", 1.5f);
        // The step ends only through this callback; OnDrag keeps no count of turns.
        m_Animation_Tool.onFinished = () =>
        {
            StartCoroutine(PlayEnd());
        };

        m_InInte = true;
        StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject, m_CameraInit, 1.0f,
                                      () =>
                                      {
                                          m_InInte = false;
                                          m_Guide.ShowRotateGuide(CCTool.GetSceneToUIWorldPos(m_GuideTrans.position));
                                          m_Guide.SetLoopEnable(true);
                                      }, LeanTweenType.linear));
    }

    void PlayAnimation()
    {
        m_Animation_Tool.PlayByFrame();
        m_Animation_Apple.PlayByFrame();
    }

    IEnumerator PlayEnd()
    {
        m_InPlaySound = false;
        CCSound.Stop(gameObject);
        Destroy(m_Guide.gameObject);

        m_Finished = true;

        m_Animation_Apple.Animation.Play("end");
        // Only the knife end clip is awaited; the apple end clip plays alongside it.
        yield return m_Animation_Tool.Animation.WaitForPlay("end");

        // Drags are already ignored through m_Finished; the listener is dropped here before the
        // step is reported finished.
        m_dragGestureSignal.RemoveListener(OnDrag);
        yield return new WaitForSeconds(0.5f);
        m_FinishedSingal.Dispatch(CakeStep.Apple_Peel);
        yield return new WaitForSeconds(0.5f);

        Destroy(gameObject);
    }



    protected override void OnDrag(DragGesture pDragGesture)
    {
        if (m_InInte)
            return;

        if (m_Finished)
            return;

        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                Rotate();
                m_Guide.SetDragPress(true);
                m_Guide.SetLoopEnable(false);
                break;
            case ContinuousGesturePhase.Updated:
                {
                    // A tap produces an update with zero movement, which only halts the looping
                    // sound and neither rotates nor advances the animations.
                    if (pDragGesture.DeltaMove.sqrMagnitude == 0) // 点击也会触发拖拽
                    {
                        if (m_InPlaySound)
                        {
                            CCSound.Stop(gameObject);
                            m_InPlaySound = false;
                        }
                    }
                    else
                    {
                        // Saves the old aim point before Rotate overwrites m_TowardPos, so the
                        // turn direction is measured between consecutive updates.
                        m_LastPos = m_TowardPos;
                        Rotate();
                        // Only turns reported as Clockwise advance the peel; turning the other way
                        // still rotates the object but leaves the animations where they are.
                        if (GetRotateType(m_LastPos, m_TowardPos) == RotateType.Clockwise)
                        {
                            m_Guide.AddGuideFrame();
                            PlayAnimation();
                            if (!m_Finished && !m_InPlaySound) //完成后注销
                            {
                                CCSound.Play(gameObject, GameAudioType.Cake_Fruit_Peel_Apple, true);
                                m_InPlaySound = true;
                            }
                        }
                    }                  
                }
                break;

            case ContinuousGesturePhase.Finished:
                m_Guide.SetDragPress(false);
                m_Guide.SetLoopEnable(true);
                CCSound.Stop(gameObject);
                m_InPlaySound = false;
                break;
            default:
                break;
        }
    }

    void Rotate()
    {
        Ray tempray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Intersects the pointer ray with the plane z = m_RotateTrans.position.z: for a ray origin
        // at z -10, the object at z 0 and direction z 0.5, len is 20 and GetPoint lands on that
        // plane.
        float len = (m_RotateTrans.position.z - tempray.origin.z) / tempray.direction.z;
        m_TowardPos = tempray.GetPoint(len);
        // Points the object's forward axis at that point, keeping its current up vector as the up
        // hint.
        m_RotateTrans.rotation = Quaternion.LookRotation(m_TowardPos - m_RotateTrans.position, m_RotateTrans.up);
    }

    enum RotateType
    {
        Null,
        Clockwise,
        Anticlockwise
    }
    RotateType GetRotateType(Vector3 last, Vector3 cur)
    {
        Vector3 last_to_center = last - m_RotateTrans.position;
        Vector3 cur_to_center = cur - m_RotateTrans.position;

        // The z of the cross product is the signed turn from last to cur about the z axis: last
        // (1,0,0) and cur (0,1,0) give z 1, which is returned as Clockwise.
        Vector3 mul = Vector3.Cross(last_to_center, cur_to_center);
        if (mul.z > 0.0f)
        {
            return RotateType.Clockwise;
        }
        else
        {
            return RotateType.Anticlockwise;
        }
    }
}
