/*
 * Runs the step where the player drags an object into a bowl. Start records the offset between
 * m_ButterObj and the drag collider, then runs an intro that moves the camera, slides the object
 * in and shows a guide finger. Drags are ignored while m_InInit or m_InPlay is set. A drag that
 * begins on m_DragCollider moves the object with the pointer. Reaching the bowl collider starts
 * Play, which animates the pour, disables both colliders, unsubscribes and dispatches Lemon_Put;
 * releasing elsewhere slides the object back to pos_start.
 */
using UnityEngine;
using System.Collections;
using TabTale;
using TabTale.Zenmenia;
using strange.extensions.mediation.impl;

using strange.extensions.context.impl;





public class CakeLemonIntoControl : GameView
{
    [Inject]
    public DragGestureSignal m_dragGestureSignal { get; set; }


    [Inject]
    public CakeStepFinishedSingal m_FinishedSingal { get; set; }

    [SerializeField]
    Collider m_BowlCollider;
    [SerializeField]
    Collider m_DragCollider;
    [SerializeField]
    GameObject m_ButterObj;

    [SerializeField]
    GameObject m_GuideObj;
    //当拿起的那个位置

    Vector3 offset; // this variable will carry the distance from teh target we touch to the pivot of the target, so we can keep the same distance during the drag


    #region

    public static CakeLemonIntoControl Create(Transform parent)
    {
        var control = CCLoad.Load<CakeLemonIntoControl>("lemon/lemon_pour",parent);
        return control;
    }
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

    #region Lifecycle events

    protected override void Start()
    {
        base.Start();
        // Kept so the object stays the same distance from the drag collider while Move makes it
        // follow the pointer.
        offset = m_ButterObj.transform.position - m_DragCollider.transform.position;
        StartCoroutine(InitButter());
    }
    #endregion



    bool m_InInit = false;

    /// <summary>
    /// Local rest position that both the intro and MoveBack return the object to.
    /// </summary>
    Vector3 pos_start = new Vector3(0.28f, -0.25f, 0);
    IEnumerator InitButter()
    {
        m_InInit = true;

        // Yielding the move coroutine waits out the 0.5 s camera move before the object slides in.
        yield return CCTool.MoveGameobject(Camera.main.gameObject
            , new Vector3(-1.02f, 0.475f, -0.264f), new Vector3(40, 180, 0), 0.5f
            , null, LeanTweenType.linear);

        CCAction.MoveLocal(m_ButterObj, pos_start, 0.5f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.5f);

        m_InInit = false;
        // The guide's endpoints are converted from scene positions to UI world positions for the
        // finger overlay.
        Vector3 start= CCTool.GetSceneToUIWorldPos(m_DragCollider.transform.position);
        Vector3 end = CCTool.GetSceneToUIWorldPos(m_GuideObj.transform.position);
        GameMainController.Guide.ShowFinger(start, end);
    }


    void OnDrag(DragGesture pDragGesture)
    {
        if (m_InInit)
            return;
        if (m_InPlay)
            return;
        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                {
                    // Only a drag that starts on the drag collider is tracked; otherwise later
                    // updates are skipped.
                    m_InDrag = this.GetTouchEnable();
                    break;
                }
            case ContinuousGesturePhase.Updated:
                {
                    if (pDragGesture.DeltaMove.sqrMagnitude == 0)
                        return;
                    if (!this.m_InDrag)
                        return;
                    this.Move();
                    bool enable = CCCollider.IsTouchCollider(Camera.main, m_BowlCollider);
                    // Play clears m_InDrag and sets m_InPlay before its first yield, so later
                    // updates stop and Ended does not start MoveBack.
                    if (enable)
                    {
                        StartCoroutine(this.Play());
                    }                            
                    break;
                }
            case ContinuousGesturePhase.Ended:
                {
                    if (m_InDrag)
                    {                   
                        m_InDrag = false;
                        StartCoroutine(this.MoveBack());
                    }
                    break;
                }
            default:
                break;
        }
    }

    bool m_InPlay = false;
    IEnumerator Play()
    {
        m_InDrag = false;
        m_InPlay = true;
        GameMainController.Guide.Hide();
        CCAction.MoveLocal(m_ButterObj, new Vector3(0, 0, 0), 0.3f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject
            , new Vector3(-0.945f, 0.46f, -0.264f), new Vector3(40, 180, 0), 0.5f
            , null, LeanTweenType.linear));

        var animation = m_ButterObj.GetComponent<Animation>();
        // Yields WaitForPlay on the object's Animation before the collider is moved away.
        yield return animation.WaitForPlay();
        CCAction.MoveLocal(m_DragCollider.gameObject, new Vector3(-0.5f, 0.39f, 0.01359008f), 0.3f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.3f);
        m_DragCollider.gameObject.SetActive(false);
        m_BowlCollider.gameObject.SetActive(false);
        m_InPlay = false;
        // Unsubscribing here stops any further drags before the step is announced.
        m_dragGestureSignal.RemoveListener(this.OnDrag);
        m_FinishedSingal.Dispatch(CakeStep.Lemon_Put);
    }
    IEnumerator MoveBack()
    {
        // Setting m_InPlay blocks drags during the 0.3 s return.
        m_InPlay = true;
        CCAction.MoveLocal(m_ButterObj, pos_start, 0.3f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.3f);
        m_InPlay = false;
    }
    bool m_InDrag = false;
    bool GetTouchEnable()
    {
        return CCCollider.GetHitEnable(m_DragCollider, Input.mousePosition);
    }

    public void Move()
    {
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Intersects the pointer ray with the plane whose z equals the drag collider's z.
        float distance = (m_DragCollider.transform.position.z - ray.origin.z) / ray.direction.z;
        m_ButterObj.transform.position = ray.GetPoint(distance) + offset;
    }
}
