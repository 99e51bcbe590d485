/*
 * Runs the apple-cutting step. Once the main camera has glided into place, knife drags go to the
 * knife control, and its onCut callback splits the apple meshes found under two probe points with
 * a plane. Each cut turns the apple root to a new angle, and drags are blocked while it turns.
 * After the fourth cut the pieces become free physics bodies, the knife lifts away, and drags go
 * to the push control instead. The push control's finish callback signals the Apple_Cut step and
 * destroys this view.
 */
using Gesture;
using System.Collections;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;

public class CakeAppleCutControl : CCDragGameView
{
    [SerializeField]
    private CakeKiwiPushControl m_Push;

    [SerializeField]
    private Transform m_CutPlane;

    [SerializeField]
    private Transform m_CutPos_01;

    [SerializeField]
    private Transform m_CutPos_02;

    [SerializeField]
    private GameObject m_RotateRoot;

    CakeKnifeControl m_KnifeControl;
    int m_CutCount;
    bool m_InRotate;

    [Inject]
    public CakeStepFinishedSingal m_FinishedSingal { get; set; }

    FruitCutStep m_Step;

    public static CakeAppleCutControl Create()
    {
        CakeAppleCutControl instance = CCLoad.Load<CakeAppleCutControl>("cake_apple_cut");
        return instance;
    }

    protected override void Awake()
    {
        base.Awake();

    }

    protected override void Start()
    {
        base.Start();

        // m_Step is set to Cut only when this one-second camera move completes, which enables
        // knife drags.
        StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject, new Vector3(-1.65f, 0.332f, -0.441f), new Vector3(49.05702f, 180, 0), 1, () =>
        {
            m_Step = FruitCutStep.Cut;
        }));

        m_KnifeControl = GetComponentInChildren<CakeKnifeControl>();
        m_KnifeControl.Init();
        // The knife reports each finished cut through onCut, which is the only path into Cut and
        // the cut counter.
        m_KnifeControl.onCut = OnCut;


    }

    protected override void OnDrag(Gesture.DragGesture pDragGesture)
    {
        if (m_Step == FruitCutStep.Cut)
        {
            // Drags are dropped during the 0.7 s rotation coroutine, so no cut can land while the
            // apple is turning.
            if (m_InRotate)
            {
                return;
            }
            m_KnifeControl.OnDrag(pDragGesture);
        }
        else if(m_Step == FruitCutStep.Push)
        {
            m_Push.OnDrag(pDragGesture);
        }
    }


    void OnCut()
    {
        // Cuts after the fourth are ignored, so the counter stays at 4.
        if (m_CutCount >= 4)
        {
            return;
        }

        Cut();

        m_CutCount++;
        // Rotate reads m_CutCount after the increment, so the first cut turns the root to 90
        // degrees. On the fourth cut no case matches and the root keeps its angle, but drags are
        // still blocked for 0.7 s.
        StartCoroutine(Rotate());

        if (m_CutCount == 4)
        {
            InitPush();
        }
    }

    ShatterTool GetShatter(Vector3 pos)
    {
        RaycastHit hit;
        // The ray is cast one unit downward. On a miss, hit keeps its default value with a null
        // collider, so null is returned.
        Physics.Raycast(pos, Vector3.down, out hit, 1f);

        if (hit.collider == null)
        {
            return null;
        }

        return hit.collider.GetComponent<ShatterTool>();
    }


    void Cut()
    {
        //测试是否能够Hit
        var shotter01 = GetShatter(m_CutPos_01.position);
        var shotter02 = GetShatter(m_CutPos_02.position);

        // If both probes hit the same mesh, or both miss, it is split at most once. Otherwise each
        // mesh that was hit is split by the same plane, which passes through the cut plane's
        // position and faces its right axis.
        if (shotter01 == shotter02)
        {
            if (shotter01 != null)
                shotter01.TestSplit(new Plane(m_CutPlane.right, m_CutPlane.position));
        }
        else
        {
            if (shotter01 != null)
                shotter01.TestSplit(new Plane(m_CutPlane.right, m_CutPlane.position));
            if (shotter02 != null)
                shotter02.TestSplit(new Plane(m_CutPlane.right, m_CutPlane.position));
        }

        return;
    }

    IEnumerator Rotate()
    {
        m_InRotate = true;
        yield return new WaitForSeconds(0.2f);
        switch (m_CutCount)
        {
            case 1:
                CCAction.RotateToY(m_RotateRoot, 90, 0.5f);
                break;
            case 2:
                CCAction.RotateToY(m_RotateRoot, 135, 0.5f);
                break;
            case 3:
                CCAction.RotateToY(m_RotateRoot, 225, 0.5f);
                break;
        }
        yield return new WaitForSeconds(0.5f);
        m_InRotate = false;
    }

    void InitPush()
    {
        // The pieces are collected from the rotate root after all four cuts. Each one gets a
        // convex collider and a Rigidbody that is free, uses gravity and is not kinematic.
        var shatters = m_RotateRoot.GetComponentsInChildren<ShatterTool>();
        foreach (var itemShatter in shatters)
        {
            itemShatter.GetComponent<MeshCollider>().convex = true;
            var rigibody = itemShatter.GetComponent<Rigidbody>();
            rigibody.constraints = RigidbodyConstraints.None;
            rigibody.useGravity = true;
            rigibody.isKinematic = false;
        }

        // m_Step switches to Push only after the knife has risen to local y 0.2 over 0.5 s, so
        // drags during that half second still go to the knife.
        LeanTween.moveLocalY(m_KnifeControl.gameObject, 0.2f, 0.5f).setOnComplete(() =>
        {
            m_Step = FruitCutStep.Push;
            m_KnifeControl.SetFinished();

            m_Push.Init();
            m_Push.onFinished = PlayEnd;
        });
    }

    void PlayEnd()
    {
        // Drag listeners are removed before the step is reported and the view is destroyed.
        RemoveListeners();
        m_FinishedSingal.Dispatch(CakeStep.Apple_Cut);
        Destroy(this.gameObject);
    }
}
