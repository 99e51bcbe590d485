/*
 * Runs a drag-to-pour step. The camera and a draggable cup move into place, the player drags the
 * cup past a target point, and the cup plays its pour animation. The step is then reported
 * finished and the object destroyed. Drag gestures arrive through an injected signal and are
 * routed by phase, while m_InInit, m_InDrag and m_InPlay decide which input is accepted at each
 * stage. Textures for the flour, liquid and cup come from a CakeColorTextureControl found in the
 * scene on Awake.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections;
using System;
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia;

public class CakeFlourcupPourControl : GameView
{
    [Inject]
    public DragGestureSignal m_dragGestureSignal { get; set; }
    [Inject]
    public CakeStepFinishedSingal m_FinishedSingal { get; set; }

    [SerializeField]
    Animation m_DragAnimation;
    [SerializeField]
    Animation m_PlayAnimation;
    [SerializeField]
    GameObject m_GuideObj;

    [SerializeField]
    Transform m_CameraInit;
    [SerializeField]
    Transform m_CameraPlay;

    [SerializeField]
    Transform m_DragInit;
    [SerializeField]
    Transform m_DragStart;
    [SerializeField]
    Transform m_DragTag;

    [SerializeField]
    MeshRenderer m_FlourRender;
    [SerializeField]
    SkinnedMeshRenderer m_LiquidRender;
    [SerializeField]
    MeshRenderer m_CupRender;

    Vector3 pos_start = new Vector3(0.19f, -0.089f, 0f);

    public static CakeFlourcupPourControl Create()
    {
        CakeFlourcupPourControl flourcup = CCLoad.Load<CakeFlourcupPourControl>("pour/cake_pour_flourcup");

        return flourcup;
    }

    Transform m_RotateRoot;
    Collider m_DragCollider;
    Vector3 offset;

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

    protected override void Awake()
    {
        base.Awake();

        // The drag object stays hidden until Init has placed it at its start point.
        m_DragAnimation.gameObject.SetActive(false);

        // Expects a CakeColorTextureControl in the scene; its textures tint the flour, liquid and
        // cup materials.
        CakeColorTextureControl stepControl = UnityEngine.Object.FindObjectOfType<CakeColorTextureControl>();
        m_FlourRender.material.SetTexture("_MainTex", stepControl.GetFlourTexture(5));
        m_LiquidRender.material.SetTexture("_MainTex", stepControl.GetLiquidTexture());
        m_CupRender.material.SetTexture("_MainTex", stepControl.GetFlourTexture(5));
    }

    protected override void Start()
    {
        base.Start();
        StartCoroutine(Init());
    }

    bool m_InInit;
    bool m_InDrag;
    bool m_InPlay;
    IEnumerator Init()
    {
        m_InInit = true;
        // Drags are ignored until the camera has finished moving and the cup has slid from
        // m_DragInit to m_DragStart.
        yield return CCTool.MoveGameobject(Camera.main.gameObject, m_CameraInit, 1f, null);
        //物件移到準備位置
        m_DragAnimation.transform.position = m_DragInit.position;
        m_DragAnimation.gameObject.SetActive(true);
        m_DragCollider = m_DragAnimation.GetComponentInChildren<Collider>();
        LeanTween.move(m_DragAnimation.gameObject, m_DragStart.position, 0.5f);
        yield return new WaitForSeconds(0.5f);

        m_InInit = false;

        Vector3 start = CCTool.GetSceneToUIWorldPos(m_DragCollider.transform.position);
        Vector3 end = CCTool.GetSceneToUIWorldPos(m_GuideObj.transform.position);
        // The guide finger runs from the cup's collider to m_GuideObj, with both points converted
        // to UI world positions.
        GameMainController.Guide.ShowFinger(start, end, false);
    }

    void OnDrag(DragGesture pDragGesture)
    {
        if (m_InInit)
        {
            return;
        }
        if (m_InPlay)
        {
            return;
        }
        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                OnDragStart();
                break;
            case ContinuousGesturePhase.Updated:
                // Updates with no movement are dropped, so MoveDragRoot runs only when the pointer
                // actually moved.
                if (pDragGesture.DeltaMove.sqrMagnitude == 0) return;
                OnDragMove();
                break;
            case ContinuousGesturePhase.Finished:
                OnDragEnd();
                break;
            default:
                break;
        }
    }

    IEnumerator Play()
    {
        m_InDrag = false;
        m_InPlay = true;
        GameMainController.Guide.Hide();
        // Listeners are removed so that no further drags reach this view while the pour plays.
        RemoveListeners();
        StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject, m_CameraPlay, 0.5f, null));
        //物件回歸初始位置
        CCAction.MoveLocal(m_DragAnimation.gameObject, Vector3.zero, 0.5f);
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(CCTool.WaitPlaySound(GameAudioType.Cake_Flour_Pour_PipingBag, 3f / 9f));
        m_DragAnimation.Play();
        yield return m_DragAnimation.WaitForPlay();

        m_DragCollider.gameObject.SetActive(false);

        if (m_RotateRoot != null)
        {
            this.transform.parent = m_RotateRoot;
        }
        yield return new WaitForSeconds(1f);
        // The finished signal goes out one second after the animation ends, and the object is
        // destroyed half a second after that.
        m_FinishedSingal.Dispatch(CakeStep.Flour_Pour_PipingBag);
        yield return new WaitForSeconds(0.5f);
        UnityEngine.Object.Destroy(this.gameObject);
    }

    void OnDragStart()
    {
        // Only a hit on the cup's own collider starts a drag. The hit point and its offset from
        // the cup are stored so that the grabbed point stays under the pointer.
        RaycastHit hit = CCCollider.GetColliderHit(Camera.main, this.m_DragCollider, Input.mousePosition);

        if (hit.collider != null)
        {
            m_HitPoint = hit.point;
            m_DragOffset = m_HitPoint - m_DragAnimation.transform.position;
            m_InDrag = true;
            // Cancels any return tween left from an earlier release so it does not fight the new
            // drag.
            LeanTween.cancel(m_DragAnimation.gameObject);
        }
    }

    void OnDragMove()
    {
        if (!m_InDrag)
        {
            return;
        }
        MoveDragRoot();
    }

    void OnDragEnd()
    {
        if (m_InDrag)
        {
            // Releasing without triggering the pour tweens the cup back to m_DragStart over 0.3
            // seconds.
            LeanTween.move(m_DragAnimation.gameObject, m_DragStart.position, 0.3f);
        }
        m_InDrag = false;

    }

    Vector3 m_HitPoint;
    Vector3 m_DragOffset;

    void MoveDragRoot()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Intersects the pointer ray with the plane z = m_HitPoint.z. For example, with ray origin
        // z -10, direction z 0.5 and hit z 0, the point lies 20 units along the ray.
        float dist = (m_HitPoint.z - ray.origin.z) / ray.direction.z;
        Vector3 pos_world = ray.GetPoint(dist);

        Vector3 cur_pos = pos_world - m_DragOffset;

        Vector3 roll_pos = m_DragTag.position;
        bool play = false;
        // The pour starts once the cup is right of and below m_DragTag. With the tag at (1, 2), a
        // position of (1.2, 1.5) triggers it.
        if (cur_pos.x > roll_pos.x && cur_pos.y < roll_pos.y)
        {
            play = true;
            StartCoroutine(Play());
            m_InDrag = false;
        }
        else
        {
            m_DragAnimation.transform.position = cur_pos;
            if (cur_pos.y < m_DragStart.position.y)
            {
                // Otherwise the cup follows the pointer but is never placed lower than
                // m_DragStart's height.
                m_DragAnimation.transform.Set_Y(m_DragStart.position.y);
            }
        }
    }
}
