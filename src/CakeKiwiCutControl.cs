/*
 * Runs the kiwi slicing step. An intro rotates the fruit and moves the camera, then lowers the
 * knife, and after that drag gestures drive knife cuts that split ShatterTool meshes along
 * m_CutPlane. Each cut increments m_CutCount, and the split pieces come back through OnCutPost,
 * which picks a positioning coroutine by that count. Those coroutines set m_InRotate so drags are
 * ignored until the pieces settle and the plane is moved to the knife. After the sixth cut the
 * pieces get physics and drags go to the push control, whose finish dispatches the step-finished
 * signal and destroys this object.
 */
using UnityEngine;
using System.Collections;
using TabTale.Zenmenia;
using System;
using System.Collections.Generic;
using strange.extensions.context.impl;

public class CakeKiwiCutControl : CCDragGameView
{
    [Inject]
    public CakeStepFinishedSingal m_FinishedSingal { get; set; }

    [SerializeField]
    CakeKiwiPushControl m_Push;
    [SerializeField]
    Transform m_CutPlane;
    [SerializeField]
    GameObject m_RotateRoot;

    [SerializeField]
    CakeKnifeControl m_KnifeControl;

    /// <summary>
    /// Counts knife cuts; the values 1, 2, 3 or more, and exactly 6 each select different handling
    /// in OnCut and OnCutPost.
    /// </summary>
    int m_CutCount = 0;
    /// <summary>
    /// True while pieces animate; during the Cut step, drags are dropped so no new cut starts
    /// mid-move.
    /// </summary>
    bool m_InRotate = false;
    /// <summary>
    /// Slices already split off; Cut skips them so they are not divided again.
    /// </summary>
    List<GameObject> m_MoveList;
    /// <summary>
    /// Selects where OnDrag sends gestures; InitKnife sets Cut once the knife lands, and InitPush
    /// sets Push.
    /// </summary>
    FruitCutStep m_Step;

    public static CakeKiwiCutControl Create()
    {
        var item = CCLoad.Load<CakeKiwiCutControl>("cake_kiwi_cut");
        return item;
    }
    protected override void Start()
    {
        base.Start();
        m_MoveList = new List<GameObject>();
        // Hooking onPost here means the first cut's pieces are routed to OnCutPost.
        var shatter = GetComponentInChildren<ShatterTool>();
        shatter.onPost = this.OnCutPost;

        #region //move init
        LeanTween.rotateAround(shatter.gameObject, Vector3.left, 90, 0.5f);
        StartCoroutine(CCTool.MoveGameobject(shatter.gameObject, new Vector3(0, 0.034f, 0), 0.8f));
        // InitKnife runs from the camera move's completion callback, so the knife only appears
        // after the intro.
        StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject, new Vector3(-1.65f, 0.332f, -0.441f), new Vector3(49.05702f, 180, 0), 0.8f
            , () =>
            {
                this.InitKnife();
            }, LeanTweenType.linear));
        #endregion
    }
    void InitKnife()
    {
        m_KnifeControl.Init();
        m_KnifeControl.onCut = OnCut;
        //knife
        m_KnifeControl.transform.AddLocal_Y( 0.1f);
        m_KnifeControl.gameObject.SetActive(true);
        LeanTween.moveLocalY(m_KnifeControl.gameObject, 0, 0.33f).setOnComplete(() =>
        {
            m_Step = FruitCutStep.Cut;
        });
    }
    protected override void OnDrag(DragGesture pDragGesture)
    {
        if (m_Step == FruitCutStep.Cut)
        {
            if (m_InRotate)
                return;
            m_KnifeControl.OnDrag(pDragGesture);
        }
        else if (m_Step == FruitCutStep.Push)
        {
            m_Push.OnDrag(pDragGesture);
        }
    }
    void OnCut()
    {
        m_CutCount++;
        this.Cut();
        // From the third cut on, kept slices are nudged 0.002 along local z, and the two most
        // recently added slices get a random yaw between -5 and 5 degrees.
        if (m_CutCount >= 3)
        {
            foreach (var item in m_MoveList)
            {
                if (item != null)
                    item.transform.AddLocal_Z(-0.002f);
            }
            //这里翻两片
            int _count = m_MoveList.Count;
            LeanTween.rotateAround(m_MoveList[_count - 2], Vector3.up, UnityEngine.Random.Range(-5f, 5f), 0.2f);
            LeanTween.rotateAround(m_MoveList[_count - 1], Vector3.up, UnityEngine.Random.Range(-5f, 5f), 0.2f);
        }
        // Only the sixth cut switches to pushing.
        if (m_CutCount == 6)
        {
            InitPush();
        }
    }
    ShatterTool GetShatter(Vector3 pos)
    {
        var hit = new RaycastHit();
        // Casts 1 unit straight down from pos and returns the ShatterTool on the hit collider, or
        // null when nothing is hit.
        Physics.Raycast(pos, Vector3.down, out hit, 1);
        if (hit.collider == null) return null;
        return hit.collider.GetComponent<ShatterTool>();
    }
    void Cut()
    {
        var shatters = m_RotateRoot.GetComponentsInChildren<ShatterTool>();
        foreach (var item in shatters)
        {
            if (m_MoveList.Contains(item.gameObject))
                continue;
            // The plane's normal is the cut plane's right axis, through its position, so moving
            // m_CutPlane moves where the next split falls.
            item.TestSplit(new Plane(m_CutPlane.right, m_CutPlane.position));
        }
    }
    /// <summary>
    /// Removes listeners before announcing Kiwi_Peel and destroying this object, so no gesture
    /// reaches a destroyed view.
    /// </summary>
    void PlayEnd()
    {
        RemoveListeners();
        m_FinishedSingal.Dispatch(CakeStep.Kiwi_Peel);
        Destroy(gameObject);
    }
    //---------------------------------------------
    void InitPush()
    {
        m_Step = FruitCutStep.Push;
        var shatters = m_RotateRoot.GetComponentsInChildren<ShatterTool>();
        foreach (var item in shatters)
        {
            #region
            // Unity requires a convex MeshCollider on a non-kinematic Rigidbody, so convex is set
            // before physics is enabled.
            item.GetComponent<MeshCollider>().convex = true;
            var rigid = item.GetComponent<Rigidbody>();
            // Clearing every constraint and turning on gravity lets the pieces fall and be pushed.
            rigid.constraints = 0;
            rigid.useGravity = true;
            rigid.isKinematic = false;
            #endregion
        }
        m_KnifeControl.SetFinished();
        m_Push.Init();
        m_Push.onFinished = PlayEnd;
    }
    //切的  位置处理
    void OnCutPost(GameObject[] array)
    {
        // OnCut increments the count before splitting, so a value of 1 here means the first cut.
        if (m_CutCount == 1)
        {
            StartCoroutine(this.MoveCut_01(array));
        }
        else if (m_CutCount == 2)
        {
            StartCoroutine(this.MoveCut_02(array));
        }
        else if (m_CutCount >= 3)
        {
            StartCoroutine(this.MoveCut_03(array));
        }
    }
    IEnumerator MoveCut_01(GameObject[] array)
    {
        m_InRotate = true;
        // First cut: the right piece slides away and is destroyed, and the left piece is turned 90
        // degrees about z and lifted to 0.014; only the left piece listens for further cuts.
        var left = array[0];
        var right = array[1];
        left.name = "left";
        right.name = "right";
        left.GetComponent<ShatterTool>().onPost = this.OnCutPost;

        LeanTween.moveLocalX(right, -0.3f, 0.5f).setOnComplete(() =>
        {
            Destroy(right);
        });
        LeanTween.rotateAround(left, Vector3.forward, 90, 0.5f);
        LeanTween.moveLocalY(left, 0.014f, 0.5f);

        yield return new WaitForSeconds(0.5f);
        m_InRotate = false;
    }
    IEnumerator MoveCut_02(GameObject[] array)
    {
        var left = array[0];
        var right = array[1];
        left.name = "left";
        right.name = "right";
        // Second cut: both halves are pulled 0.002 apart and grouped under a new root that turns
        // 90 degrees, and the knife shifts to x -0.02 before the plane follows it.
        left.transform.AddLocal_X(0.002f);
        right.transform.AddLocal_X(-0.002f);
        left.GetComponent<ShatterTool>().onPost = this.OnCutPost;
        right.GetComponent<ShatterTool>().onPost = this.OnCutPost;

        var root = new GameObject("root_01");
        root.transform.parent = m_RotateRoot.transform;
        root.transform.localPosition = Vector3.zero;
        left.transform.parent = root.transform;
        right.transform.parent = root.transform;
        LeanTween.rotateAround(root, Vector3.up, 90, 0.5f);
        m_InRotate = true;
        LeanTween.moveLocal(m_KnifeControl.gameObject, new Vector3(-0.02f, 0, 0), 0.3f);
        yield return new WaitForSeconds(0.5f);
        LeanTween.moveLocal(m_KnifeControl.gameObject, new Vector3(-0.02f, 0, 0), 0.3f);
        yield return new WaitForSeconds(0.3f);
        this.m_CutPlane.transform.position = m_KnifeControl.transform.position;
        m_InRotate = false;
    }
    IEnumerator MoveCut_03(GameObject[] array)
    {
        m_InRotate = true;
        var left = array[0];
        left.GetComponent<ShatterTool>().onPost = this.OnCutPost;
        var right = array[1];
        // Each later cut parks its right slice in m_MoveList, so only the left remainder is cut
        // again.
        m_MoveList.Add(right);
        left.name = string.Format("left_{0:D2}", m_CutCount);
        right.name = string.Format("right_{0:D2}", m_CutCount);
        left.GetComponent<ShatterTool>().onPost = this.OnCutPost;
        // The knife's local x targets for cuts 3, 4 and 5 are about -0.0067, +0.0067 and 0.02;
        // moveLocal tweens to absolute positions, not offsets.
        if (m_CutCount == 3)
        {
            var _offset = 0.0066666678f; 
            LeanTween.moveLocal(m_KnifeControl.gameObject, new Vector3(-_offset, 0, 0), 0.3f);
        }
        else if (m_CutCount == 4)
        {
            var _offset = 0.006666666f; 
            LeanTween.moveLocal(m_KnifeControl.gameObject, new Vector3(_offset, 0, 0), 0.3f);
        }
        else if (m_CutCount == 5)
        {
            LeanTween.moveLocal(m_KnifeControl.gameObject, new Vector3(0.02f, 0, 0), 0.3f);
        }
        yield return new WaitForSeconds(0.3f);
        // Moving the plane to the knife after its tween makes the next split happen where the
        // knife now rests.
        this.m_CutPlane.transform.position = m_KnifeControl.transform.position;
        m_InRotate = false;
    }

}
