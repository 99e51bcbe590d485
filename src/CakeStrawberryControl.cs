/*
 * Runs the strawberry-slicing step for five strawberries in turn. After the camera moves to its
 * starting pose, each strawberry slides into the cutting spot and a drag guide appears. Dragging
 * the pointer pushes the knife forward in proportion to the distance, and a full 80-pixel drag
 * splits the strawberry with the plane at m_CutPos. The split callback lets the pieces fall, then
 * slides them aside and destroys them before the next strawberry is loaded. m_InLoad blocks drags
 * while a strawberry arrives or its pieces are cleared, and m_MoveEnable blocks them while the
 * knife returns.
 */
using System.Collections;
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;
using Gesture;

public class CakeStrawberryControl : CCDragGameView
{
    /// <summary>
    /// This is the pointer distance, in screen pixels from Input.mousePosition, that makes a full
    /// knife stroke and triggers the cut.
    /// </summary>
    private const float MaxOffset = 80f;

    [SerializeField]
    private GameObject m_Knife;

    [SerializeField]
    private Transform m_CutPos;

    [SerializeField]
    private Transform m_StrawberryParent;

    [SerializeField]
    private Transform m_CameraReady;

    [SerializeField]
    private Transform m_CameraInit;

    [SerializeField]
    private Transform m_TransformInit;

    [SerializeField]
    private Transform m_GuideTrans;

    [SerializeField]
    private List<ShatterTool> m_StrawBerryList;

    private bool m_MoveEnable;
    /// <summary>
    /// Knife local positions at rest and at full stroke; only z changes, from 0.07 to 0.025.
    /// </summary>
    private Vector3 pos_start = new Vector3(0f, 0f, 0.07f);
    private Vector3 pos_end = new Vector3(0f, 0f, 0.025f);
    private Vector3 start;
    private Vector3 end;
    private bool started;
    CakeGuide m_Guide;

    /// <summary>
    /// Counts the strawberries loaded so far and doubles as the index of the next one in
    /// m_StrawBerryList.
    /// </summary>
    int m_Count;

    bool m_InLoad;


    [Inject]
    public CakeStepFinishedSingal m_FinishedSingal { get; set; }

    public static CakeStrawberryControl Create()
    {
        CakeStrawberryControl instance = CCLoad.Load<CakeStrawberryControl>("cake_strawberry_cut");
        return instance;
    }

    protected override void Start()
    {
        base.Start();
        Init();
    }

    void Init()
    {
        // Drags stay blocked until the first strawberry has arrived.
        m_InLoad = true;
        // This equals (0, 0, -0.045), the full knife travel.
        m_offset = pos_end - pos_start;
        m_Knife.transform.localPosition = pos_start;
        m_MoveEnable = true;

        m_Guide = CakeGuide.Create();

        Camera.main.nearClipPlane = 0.1f;
        //调整相机位置
        StartCoroutine(MoveCamera());

    }

    IEnumerator MoveCamera()
    {
        yield return CCTool.MoveGameobject(Camera.main.gameObject, m_CameraInit, 2f, () =>
        {
            //播放下落动作
            StartCoroutine(LoadStrawberry());
        }, LeanTweenType.easeOutQuad);
    }

    protected override void OnDrag(DragGesture pDragGesture)
    {
        base.OnDrag(pDragGesture);
        if (!m_MoveEnable)
        {
            return;
        }

        if (m_InLoad)
        {
            return;
        }

        switch (((ContinuousGesture)pDragGesture).Phase)
        {
            case ContinuousGesturePhase.Started:
                // The start and end points come from Input.mousePosition rather than from the
                // gesture.
                start = Input.mousePosition;
                started = true;
                m_Guide.SetDragPress(true);
                break;

            case ContinuousGesturePhase.Updated:
                if (!started) break;
                end = Input.mousePosition;
                UpdateKnifePos(start, end);
                break;

            case ContinuousGesturePhase.Ended:
                // Releasing before a full stroke sends the knife back. After a cut, started is
                // already false, so no second MoveBack begins here.
                if (started)
                    StartCoroutine(MoveBack());
                started = false;

                if (m_Guide.InGuide)
                {
                    m_Guide.SetDragPress(false);
                }
                break;
        }
    }

    private void UpdateKnifePos(Vector3 start, Vector3 end)
    {

        // Only the straight-line distance counts, in any direction. For a 40-pixel drag the knife
        // moves halfway, to z 0.0475.
        var offset = (end - start).magnitude;
        if (offset > MaxOffset)
        {
            offset = MaxOffset;
        }

        m_Knife.transform.localPosition = pos_start + m_offset * (offset / MaxOffset);

        //判断切到最尽头，还有update会调用，这里直接略过
        if ((end - start).magnitude < MaxOffset)
        {
            return;
        }

        //播放声音
        CCSound.Play(GameAudioType.Cake_Fruit_Cut);

        var cutPlane = new Plane(m_CutPos.right, m_CutPos.position);
        m_ShatterTool.TestSplit(cutPlane);

        // Clearing started makes later updates of the same drag skip UpdateKnifePos, so one drag
        // cuts at most once.
        started = false;

        if (m_Guide.InGuide)
        {
            m_Guide.Stop();
        }

        StartCoroutine(MoveBack());
    }

    IEnumerator MoveBack()
    {
        // While this is false, OnDrag ignores every phase, including a new Started, for the 0.2 s
        // return.
        m_MoveEnable = false;
        LeanTween.moveLocal(m_Knife, pos_start, 0.2f);
        yield return new WaitForSeconds(0.2f);
        m_MoveEnable = true;
    }

    ShatterTool m_ShatterTool;
    Vector3 m_offset;

    IEnumerator LoadStrawberry()
    {
        m_InLoad = true;
        // m_Count indexes the list and then advances. The fifth load leaves it at 5, and MoveAway
        // uses that value to end the step.
        m_ShatterTool = m_StrawBerryList[m_Count];

        // PostSplit is reached through this callback once the strawberry has been split.
        m_ShatterTool.onPost = PostSplit;
        m_Count++;
        yield return CCTool.MoveGameobject(m_ShatterTool.gameObject, m_TransformInit, 0.5f, null, LeanTweenType.linear);
        m_Guide.ShowDragGuide(CCTool.GetSceneToUIWorldPos(m_GuideTrans.position), GuideArrowType.Down);
        m_InLoad = false;
    }

    public void PostSplit(GameObject[] newGameObjects)
    {
        // Blocks drags until the next strawberry has been loaded.
        m_InLoad = true;
        foreach (var item in newGameObjects)
        {
            var itemRigidbody = item.GetComponent<Rigidbody>();
            itemRigidbody.constraints = RigidbodyConstraints.None;
            itemRigidbody.useGravity = true;
            itemRigidbody.isKinematic = false;
        }

        StartCoroutine(MoveAway(newGameObjects));
    }

    IEnumerator MoveAway(GameObject[] newGameObjects)
    {
        // The pieces fall under gravity for half a second before they are frozen and slid away.
        yield return new WaitForSeconds(0.5f);

        foreach (var obj in newGameObjects)
        {
            var _Rigidbody = obj.GetComponent<Rigidbody>();
            _Rigidbody.constraints = RigidbodyConstraints.FreezeAll;
            _Rigidbody.velocity = Vector3.zero;
            _Rigidbody.useGravity = false;
            _Rigidbody.isKinematic = true;

            // Every piece moves by the same world offset, so all of them leave together toward +x.
            var end = _Rigidbody.transform.position + new Vector3(0.16f, 0.0363f, 0f);
            CCAction.Move(obj, end, 0.5f);
        }

        yield return new WaitForSeconds(0.5f);

        foreach (var obj in newGameObjects)
        {
            Destroy(obj);
        }

        if (m_Count == 5)
        {
            StartCoroutine(PlayEnd());
        }
        else
        {
            StartCoroutine(LoadStrawberry());
        }

    }

    IEnumerator PlayEnd()
    {
        Destroy(m_Guide.gameObject);
        RemoveListeners();
        // The step is reported only after the camera reaches m_CameraReady, and the view stays for
        // 0.8 s before it is destroyed.
        yield return CCTool.MoveGameobject(Camera.main.gameObject, m_CameraReady, 1, null);
        m_FinishedSingal.Dispatch(CakeStep.StrawBerry_Cut);
        yield return new WaitForSeconds(0.8f);
        Destroy(this.gameObject);
    }
}
