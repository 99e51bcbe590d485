/*
 * Drives one drag-and-pour step of the cake game. Create loads the prefab for the given CakeStep,
 * and Start moves the camera, slides the draggable object into place and shows a finger guide.
 * Drag gestures then move the object until it passes the m_DragTag corner. Passing that corner
 * starts Play, which snaps the object to its local origin, runs its pour animation with optional
 * particles and a step-specific sound, stops listening for drags and dispatches m_FinishedSingal
 * with the step. m_InInit and m_InPlay make OnDrag drop gestures during the intro and the pour,
 * while m_InDrag, m_HitPoint and m_DragOffset carry one drag from start to end.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using TabTale;
using TabTale.Zenmenia;

public class CakeDragPourControl : GameView
{
    [SerializeField]private Animation m_DragAnimation;
    [SerializeField]private ParticleSystem m_Particle;

    [SerializeField]private GameObject m_GuideObj;    
    [SerializeField]private Transform m_CameraInit;
    [SerializeField]private Transform m_CameraPlay;
    [SerializeField]private Transform m_DragInit;
    [SerializeField]private Transform m_DragStart;
    [SerializeField]private Transform m_DragTag;

    /// <summary>
    /// Set by Create; PlaySound picks its sound from it and Play dispatches it as the finished
    /// step.
    /// </summary>
    [HideInInspector]public CakeStep m_CakeStep;

    [Inject]public DragGestureSignal m_dragGestureSignal { get; set; }

    private Transform m_RotateRoot;

    private Vector3 pos_start = new Vector3(0.19f, -0.089f, 0f);

    private Collider m_DragCollider;
    private Vector3 offset;

    /// <summary>
    /// True from the start of InitSugar until the object has slid to m_DragStart, so OnDrag drops
    /// every gesture meanwhile and never reaches m_DragCollider before it is looked up.
    /// </summary>
    private bool m_InInit = false;
    private bool m_InDrag = false;
    private bool m_InPlay = false;
    /// <summary>
    /// Grab point on the collider, recorded in OnDragStart; m_DragOffset is its distance from the
    /// object's origin, which MoveDragRoot subtracts so the grabbed spot stays under the pointer.
    /// </summary>
    private Vector3 m_HitPoint;
    private Vector3 m_DragOffset;

    [Inject]public CakeStepFinishedSingal m_FinishedSingal { get; set; }

    /// <summary>
    /// Returns null for any step not listed below, and the step is stored only when a prefab was
    /// loaded.
    /// </summary>
    public static CakeDragPourControl Create(CakeStep step, Transform parent)
    {
        CakeDragPourControl root = null;

        if (step == CakeStep.Sugar_Pour)
        {
            root = CCLoad.Load<CakeDragPourControl>("powder/sugar_pour", parent);
        }
        else if (step == CakeStep.Cocoa_Pour)
        {
            root = CCLoad.Load<CakeDragPourControl>("powder/cocoa_pour", parent);
        }
        else if (step == CakeStep.Butter_Pour)
        {
            root = CCLoad.Load<CakeDragPourControl>("melt/butter_pour", parent);
        }
        else if (step == CakeStep.Chocolate_Pour)
        {
            root = CCLoad.Load<CakeDragPourControl>("melt/chocolate_pour", parent);
        }
        else if (step == CakeStep.FragranceBottle)
        {
            root = CCLoad.Load<CakeDragPourControl>("fragrancebottle/cake_fragrance_bottle", parent);
        }
        else if (step == CakeStep.Lemon_Put)
        {
            root = CCLoad.Load<CakeDragPourControl>("lemon/lemon_pour", parent);
        }
        else if (step == CakeStep.Cheese_Pour)
        {
            root = CCLoad.Load<CakeDragPourControl>("Cheese/cheese_pour", parent);
        }

        if (root != null)
        {
            root.m_CakeStep = step;
        }

        return root;
    }

    public void SetRotateRoot(Transform root)
    {
        m_RotateRoot = root;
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

    protected override void Awake()
    {
        base.Awake();

        var obj = m_DragAnimation.gameObject;
        // Kept hidden until InitSugar has moved the camera, so it does not show at its prefab
        // position first.
        obj.SetActive(false);
    }

    protected override void Start()
    {
        base.Start();
        StartCoroutine(InitSugar());
    }
        
    private IEnumerator InitSugar()
    {
        m_InInit = true;

        // The 1 s camera move is awaited before the object appears.
        yield return CCTool.MoveGameobject(Camera.main.gameObject, m_CameraInit, 1f, null, LeanTweenType.linear);

        var ani = m_DragAnimation;
        ani.transform.position = m_DragInit.position;
        ani.gameObject.SetActive(true);

        m_DragCollider = ani.GetComponentInChildren<Collider>();

        // Slides into place over 0.5 s, and the matching wait keeps m_InInit set until the object
        // lands.
        LeanTween.move(ani.gameObject, m_DragStart.position, 0.5f);
        yield return new WaitForSeconds(0.5f);
        m_InInit = false;

        var start = m_DragCollider.transform.position.GetSceneToUIWorldPos();
        var end = m_GuideObj.transform.position.GetSceneToUIWorldPos();
        // Finger guide runs from the grab collider to m_GuideObj in UI space; Play hides it.
        GameMainController.Guide.ShowFinger(start, end, false);
    }

    private void OnDrag(DragGesture pDragGesture)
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
            // Updates with no movement return early, so MoveDragRoot only reprojects when the
            // pointer actually moved.
            if(pDragGesture.DeltaMove.sqrMagnitude == 0.0f)
                return;
            OnDragMove();
            break;

            case ContinuousGesturePhase.Finished:
                OnDragEnd();
            break;
        }
    }

    private IEnumerator Play()
    {
        m_InDrag = false;
        // Set before the first yield, and StartCoroutine runs the coroutine up to that yield at
        // once, so OnDrag blocks the very next gesture.
        m_InPlay = true;
        GameMainController.Guide.Hide();

        // Camera
        StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject, m_CameraPlay, 0.5f, null, LeanTweenType.linear));

        // The camera move and this snap both take 0.5 s and run together; only the wait below is
        // awaited.
        CCAction.MoveLocal(m_DragAnimation.gameObject, Vector3.zero, 0.5f);
        yield return new WaitForSeconds(0.5f);

        // Particle
        if (m_Particle != null)
        {
            // Not awaited: particles and sound run alongside the drag animation.
            StartCoroutine(PlayParticle());
        }

        // Sound
        StartCoroutine(PlaySound());
        
        yield return m_DragAnimation.WaitForPlay();
        // The collider is hidden and the listener removed after the animation, so the object can't
        // be grabbed again.
        m_DragCollider.gameObject.SetActive(false);

        m_InPlay = false;

        m_dragGestureSignal.RemoveListener(OnDrag);

        if (m_RotateRoot != null)
        {
            // Assigning parent this way keeps the world pose, so the poured object now moves with
            // m_RotateRoot.
            this.transform.parent = m_RotateRoot;
        }

        m_FinishedSingal.Dispatch(m_CakeStep);
    }

    private IEnumerator PlaySound()
    {
        // Any step with no branch here plays no sound.
        if (m_CakeStep == CakeStep.FragranceBottle)
        {
            yield return CCTool.WaitPlaySound(GameAudioType.Cake_Oil_Pour, 16f/60f);
        }
        else if (m_CakeStep == CakeStep.Lemon_Put
            || m_CakeStep == CakeStep.Cheese_Pour)
        {
            yield return CCTool.WaitPlaySound(GameAudioType.Cake_Lemon_Pour, 20f/60f);
        }
        else if (m_CakeStep == CakeStep.Butter_Pour
            || m_CakeStep == CakeStep.Chocolate_Pour)
        {
            yield return CCTool.WaitPlaySound(GameAudioType.Cake_Butter_Pour, 0.5f);
        }
        else if (m_CakeStep == CakeStep.Sugar_Pour
            || m_CakeStep == CakeStep.Cocoa_Pour)
        {
            yield return CCTool.WaitPlaySound(GameAudioType.Cake_Weight_Pour, 48f/60f);
        }
    }

    private IEnumerator PlayParticle()
    {
        // Particles start about 0.73 s (44/60) after this coroutine begins and stop about 1.53 s
        // (92/60) later, roughly 2.27 s in total.
        yield return new WaitForSeconds(44f/60f);
        m_Particle.Play();

        yield return new WaitForSeconds(92f/60f);
        m_Particle.Stop();
    }

    private void OnDragStart()
    {
       // Only a hit on m_DragCollider starts a drag; a touch elsewhere leaves m_InDrag false, so
       // the following updates and the end phase do nothing. Cancelling tweens lets a grab
       // interrupt the return tween from OnDragEnd.
       var hit = CCCollider.GetColliderHit(Camera.main, m_DragCollider, Input.mousePosition);
        if (hit.collider != null)
        {
            this.m_HitPoint = hit.point;
            this.m_DragOffset = this.m_HitPoint - m_DragAnimation.transform.position;
            m_InDrag = true;
            LeanTween.cancel(m_DragAnimation.gameObject);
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
            // Released before finishing, so the object glides back to m_DragStart over 0.3 s.
            LeanTween.move(m_DragAnimation.gameObject, m_DragStart.position, 0.3f);
        }
        m_InDrag = false;
    }

    private void MoveDragRoot()
    {
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Cuts the pointer ray at the grab point's depth so the drag stays on the plane z =
        // m_HitPoint.z. For example, a ray origin z of -10, direction z of 0.5 and hit z of 0 give
        // distance 20 and a point at z 0.
        var rayDistance = (this.m_HitPoint.z - ray.origin.z) / ray.direction.z;
        Vector3 pos = ray.GetPoint(rayDistance) - this.m_DragOffset;

        var limitPos = m_DragTag.position;
        var finish = false;
        // The finish zone lies right of and below m_DragTag. With the tag at (1, 2), pos (1.2,
        // 1.5) finishes, while (1.2, 2.5) and (0.8, 1.5) do not.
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
            m_DragAnimation.transform.position = pos;
            // The object can't be dragged below m_DragStart's height; only y is clamped, so x and
            // z still follow the pointer.
            if (pos.y < m_DragStart.position.y)
            {
                m_DragAnimation.transform.Set_Y(m_DragStart.position.y);
            }
        }
    }
}
