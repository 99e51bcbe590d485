/*
 * Runs the banana peeling step in four strokes. Once the camera reaches m_CameraInit and the
 * banana animation slides down into place, each drag that starts on m_Collider and moves more than
 * 80 pixels plays the next step clip. m_InInit and m_InPlay block drags during setup and while a
 * clip plays. After the fourth clip, PlayEnd hands over to CakeBananaCutControl and destroys this
 * view.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia; 


public class CakeBananaPeel : GameView
{
    #region group
    [SerializeField]
    Transform m_GuidePos;
    [SerializeField]
    Collider m_Collider;         // 香蕉的碰撞区域
    [SerializeField]
    GameObject m_MainBanana;     // 完整的香蕉
    [SerializeField]
    Transform m_CameraInit;      // 相机的位置
    [SerializeField]
    List<GameObject> m_PeelList; // 每段香蕉皮
    #endregion

    Animation m_Animation;
    bool m_touch;
    CakeGuide m_Guide;
    Vector3 start;
    Vector3 end;
    bool m_InPlay;    // 正在播放香蕉皮动画
    /// <summary>
    /// Starts at 1 so the first clip is step_01; any value above 4 means every segment is done.
    /// </summary>
    int m_Index=1;     // 记录香蕉皮剥开到哪一段
    /// <summary>
    /// Starts true so drags are ignored before Play's last callback has created m_Guide.
    /// </summary>
    bool m_InInit = true;    // 香蕉皮动画正在初始化


    [Inject]
    public DragGestureSignal m_dragGestureSignal { get; set; }
    [Inject]
    public CakeStepFinishedSingal m_FinishedSingal { get; set; }

    public static CakeBananaPeel Create()
    {
        CakeBananaPeel ctrl = CCLoad.Load<CakeBananaPeel>("cake_banana_peel");
        return ctrl;
    }

    #region Override methods
    protected override void AddListeners()
    {
        base.AddListeners();
        m_dragGestureSignal.AddListener(OnDrag);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        m_dragGestureSignal.RemoveListener(OnDrag);
    }
    #endregion

    #region MonoBehaviour methods
    protected override void Awake()
    {
        base.Awake();

        m_Animation = GetComponentInChildren<Animation>();

        // Raised to local y 0.225 and hidden here so Play can reveal it and slide it down to y 0.
        m_Animation.transform.SetLocal_Y(0.225f);
        m_Animation.gameObject.SetActive(false);

    }

    protected override void Start()
    {
        base.Start();
        Play();
    }
    #endregion

    public void OnDrag(DragGesture pDragGesture)
    {
        // m_InPlay turns on as soon as PlayAnimation starts, so further updates of the same drag
        // cannot start a second clip.
        if (m_InInit || m_InPlay)
        {
            return;
        }
        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                // A drag counts only if it begins over the banana collider; m_touch remembers that
                // for the rest of the gesture.
                m_touch = CCCollider.GetHitEnable(m_Collider, Input.mousePosition);
                if (m_touch)
                {
                    start = Input.mousePosition;
                    m_Guide.SetDragPress(true);
                }
                break;
            case ContinuousGesturePhase.Updated:
                end = Input.mousePosition;
                if (m_touch)
                {
                    // Distance is in screen pixels from where the drag began: a move from
                    // (100,300) to (100,200) is 100, which plays the clip.
                    if ((end - start).magnitude > 80 && m_Index <= 4)
                    {
                        StartCoroutine(PlayAnimation());
                    }

                }
                break;

            case ContinuousGesturePhase.Finished:
                if (m_touch)
                {
                    m_Guide.SetDragPress(false);
                    m_touch = false;
                }
                break;
        }
    }

    public void Play()
    {
        m_InInit = true;
        StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject, m_CameraInit, 1.0f, () =>
         {
             m_Animation.gameObject.SetActive(true);
             LeanTween.moveLocalY(m_Animation.gameObject, 0.0f, 0.5f).setOnComplete(() =>
             {
                 m_Guide = CakeGuide.Create(null);

                 m_Guide.ShowDragGuide(CCTool.GetSceneToUIWorldPos(m_GuidePos.position), GuideArrowType.Down);

                 m_InInit = false;
             });

         }));
    }

    IEnumerator PlayAnimation()
    {
        m_InPlay = true;
        m_Guide.Stop();

        CCSound.Play(gameObject, GameAudioType.Cake_Fruit_Peel_Banana);

        // D2 pads the index, so m_Index 1 gives step_01 and 4 gives step_04.
        string ani = string.Format("step_{0:D2}", m_Index);
        yield return m_Animation.WaitForPlay(ani);

        m_Guide.SetDragPress(false);
        // Clearing m_touch means the player must lift and start a fresh drag on the banana for the
        // next segment.
        m_touch = false;

        m_Index++;
        if (m_Index > 4)
        {
            StartCoroutine(PlayEnd());
        }
        else
        {
            m_Guide.ShowDragGuide(CCTool.GetSceneToUIWorldPos(m_GuidePos.position), GuideArrowType.Down);
        }
        m_InPlay = false;
    }

    IEnumerator PlayEnd()
    {
        Destroy(m_Guide.gameObject);
        // The drag handler is removed before the cut step is created, so this view reacts to no
        // further drags.
        RemoveListeners();

        CakeBananaCutControl m_Cutcontrol = CakeBananaCutControl.Create();
        m_Cutcontrol.Play();

        Destroy(gameObject);
        yield break;
    }
}
