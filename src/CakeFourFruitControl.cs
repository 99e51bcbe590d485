/*
 * Runs a fruit-drop step. Create loads a prefab chosen by the juice type and records the step, and
 * Init moves the camera, slides the m_MoveObj container into place and shows a finger guide. Drags
 * then move the container until it passes the m_DragTag corner. Play stops gesture handling and
 * tilts the container over the bowl. It hands m_PourRoot to the plane root and lets its
 * rigidbodies fall for one second before freezing them, then lowers the bowl and destroys this
 * object before dispatching the step. m_InInit keeps gestures out during the intro, and m_InDrag,
 * m_HitPoint and m_DragOffset carry one drag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TabTale.Zenmenia;

public class CakeFourFruitControl : CCDragGameView
{
    [SerializeField]
    private GameObject m_MoveObj;
    [SerializeField]
    private GameObject m_Bowl;
    [SerializeField]
    private GameObject m_PourRoot;
    [SerializeField]
    private Collider m_DragCollider;

    [SerializeField]
    private GameObject m_GuideObj;
    [SerializeField]
    private Transform m_DragPlayTrans;
    [SerializeField]
    private Transform m_CameraInit;
    [SerializeField]
    private Transform m_CameraPlay;
    [SerializeField]
    private Transform m_DragInit;
    [SerializeField]
    private Transform m_DragStart;
    [SerializeField]
    private Transform m_DragTag;

    /// <summary>
    /// Takes over m_PourRoot in Play, so the dropped fruit outlives this object; set through
    /// SetPlaneRoot.
    /// </summary>
    private Transform m_PlaneRoot;

    private CakeStep m_Step;

    private bool m_InInit = false;
    private bool m_InPlay = false;
    
    private bool m_InDrag = false;
    private Vector3 m_HitPoint;
    private Vector3 m_DragOffset;

    [Inject]public CakeStepFinishedSingal m_FinishedSingal { get; set; }

    public static CakeFourFruitControl Create(CakeStep step, CakeJuiceType juicetype, Transform parent)
    {
        // The prefab path comes from the juice type rather than the step, and the step is stored
        // separately for the finished signal.
        string path = juicetype.GetFlourPrefabsName();

        var obj = CCLoad.Load<CakeFourFruitControl>(path, parent);
        obj.SetStepID(step);
        return obj;
    }

   public void SetStepID(CakeStep step)
    {
        m_Step = step;
    }

    public void SetPlaneRoot(Transform root)
    {
        m_PlaneRoot = root;
    }

    protected override void Awake()
    {
        base.Awake();

        // Hidden until Init has moved the camera to m_CameraInit.
        this.m_MoveObj.SetActive(false);
    }

    protected override void Start()
    {
        base.Start();

        StartCoroutine(Init());
    }
    
    private IEnumerator Init()
    {
        m_InInit = true;
        
        yield return CCTool.MoveGameobject(Camera.main.gameObject, m_CameraInit, 1f, null, LeanTweenType.linear);

        m_MoveObj.transform.position = m_DragInit.position;
        m_MoveObj.SetActive(true);

        
        // The 0.5 s slide is covered by the matching wait, and m_InInit is cleared only after it.
        LeanTween.move(m_MoveObj, m_DragStart.position, 0.5f);
        yield return new WaitForSeconds(0.5f);
        m_InInit = false;

        var start = m_DragCollider.transform.position.GetSceneToUIWorldPos();
        var end = m_GuideObj.transform.position.GetSceneToUIWorldPos();
        // Finger guide runs from the serialized grab collider to m_GuideObj; Play hides it.
        GameMainController.Guide.ShowFinger(start, end, false);
    }

    protected override void OnDrag(DragGesture pDragGesture)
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
            if(pDragGesture.DeltaMove.sqrMagnitude == 0.0f)
                return;
            OnDragMove();
            break;

            case ContinuousGesturePhase.Finished:
                OnDragEnd();
            break;
        }
    }

    /// <summary>
    /// OnDrag
    /// </summary>
    private void OnDragStart()
    {
        // A drag begins only when the pointer hits m_DragCollider; cancelling tweens lets a new
        // grab interrupt the 0.3 s return from OnDragEnd.
        var hit = CCCollider.GetColliderHit(Camera.main, m_DragCollider, Input.mousePosition);
        if (hit.collider != null)
        {
            this.m_HitPoint = hit.point;
            this.m_DragOffset = this.m_HitPoint - m_MoveObj.transform.position;
            m_InDrag = true;
            LeanTween.cancel(m_MoveObj.gameObject);
        }
    }

    private void OnDragMove()
    {
        if (m_InDrag == false)
            return;
        
        MoveDragRoot();
    }

    private void OnDragEnd()
    {
        if (m_InDrag)
        {
            LeanTween.move(m_MoveObj.gameObject, m_DragStart.position, 0.3f);
        }
        m_InDrag = false;
    }

    private void MoveDragRoot()
    {
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // The pointer ray is cut at the grab point's depth, and the stored offset keeps the
        // grabbed spot under the finger.
        var rayDistance = (this.m_HitPoint.z - ray.origin.z) / ray.direction.z;
        Vector3 pos = ray.GetPoint(rayDistance) - this.m_DragOffset;

        var limitPos = m_DragTag.position;
        var finish = false;
        // Needs pos right of and below m_DragTag at once. For example, with the tag at (0, 1), pos
        // (0.2, 0.8) finishes and (0.2, 1.2) does not.
        if (pos.x > limitPos.x && pos.y < limitPos.y)
        {
            finish = true;
        }

        if (finish)
        {
            StartCoroutine(Play());
            m_InDrag = false;

        }
        else
        {
            m_MoveObj.transform.position = pos;
            // Holds the container at or above m_DragStart's height while x and z follow the
            // pointer.
            if (pos.y < m_DragStart.position.y)
            {
                m_MoveObj.transform.Set_Y(m_DragStart.position.y);
            }
        }
    }

    public IEnumerator Play()
    {
        GameMainController.Guide.Hide();
        // Listeners are removed first, so no drag can move the container during the sequence.
        RemoveListeners();

        // camera
        StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject, m_CameraPlay, 0.5f, null, LeanTweenType.linear));

        // animation
        LeanTween.move(m_MoveObj, m_DragPlayTrans.position, 0.8f);
        yield return new WaitForSeconds(0.8f);
        // The tilt runs 0.8 s but only 0.5 s is awaited, so the fruit is released while the
        // container is still turning.
        LeanTween.rotateLocal(m_MoveObj, new Vector3(0f, 0f, -120f), 0.8f);
        yield return new WaitForSeconds(0.5f);

        // fruit put
        m_PourRoot.transform.parent = m_PlaneRoot;
        CCSound.Play(GameAudioType.Cake_FruitMix_PutFriuit);

        // m_PourRoot was moved under m_PlaneRoot just above, so its fruit survives the Destroy at
        // the end; gravity stays on for 1 s and then the bodies are frozen where they landed.
        SetGravityEnabel(true);

        yield return new WaitForSeconds(1f);
        SetGravityEnabel(false);
        
        // bowl go down
        LeanTween.moveY(m_Bowl, m_MoveObj.transform.position.y + 0.2f, 0.5f);
        // The 0.8 s wait outlasts the 0.5 s bowl move.
        yield return new WaitForSeconds(0.8f);

        // Unity defers Destroy to the end of the frame, so the dispatch below still runs.
        GameObject.Destroy(this.gameObject);
        m_FinishedSingal.Dispatch(m_Step);
    }

    private void SetGravityEnabel(bool enable)
    {
        // Looks up the rigidbodies on each call. Enabling makes them non-kinematic with gravity,
        // and disabling freezes them as kinematic.
        var rigidbodys = m_PourRoot.GetComponentsInChildren<Rigidbody>();
        foreach (var rb in rigidbodys)
        {
            if (enable)
            {
                rb.isKinematic = false;
                rb.useGravity = true;
            }
            else
            {
                rb.isKinematic = true;
                rb.useGravity = false;
            }
        }
    }

}
