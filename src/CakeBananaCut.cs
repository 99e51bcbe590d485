/*
 * Cuts a banana into slices by swiping. The knife rests above the current point in m_PointList and
 * moves along a short path in proportion to drag length. A 100-pixel drag splits the ShatterTool
 * with a plane through that point and advances index. PostSplit keeps the last piece as the next
 * target and nudges the earlier slices apart. Once the target is set while index is on the last
 * point, OnEnd hides the knife, frees the pieces after a second and calls onFinished. Init must
 * run before any drag, because it creates the guide and the slice list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TabTale;

public class CakeBananaCut : MonoBehaviour {
    bool started = false;
    Vector3 start;
    Vector3 end;

    [SerializeField]
    private ShatterTool m_ShatterTool;

    [SerializeField]
    private GameObject m_Knife;

    [SerializeField]
    private Transform m_GuideTrans;

    [SerializeField]
    private List<Transform> m_PointList;

    /// <summary>
    /// Current cut point in m_PointList, advanced after each split.
    /// </summary>
    private int index = 0;

    private CakeGuide m_Guide;

    /// <summary>
    /// Pieces already cut off; every piece in this list is nudged again each time one is added.
    /// </summary>
    private List<Rigidbody> m_CutedList;

    //刀具路径参数
    private Vector3 pos_start = new Vector3(0, 0.034f, 0.009f);
    private Vector3 pos_end = new Vector3(0, 0.018f, 0.013f);
    /// <summary>
    /// Vector from pos_start to pos_end, here (0,-0.016,0.004); the knife moves along it.
    /// </summary>
    private Vector3 m_offset;

    //刀具路径状态。
    private bool m_MoveEnable;

    public System.Action onFinished = () => { };

    public void InitBanana() {
        StartCoroutine(CCTool.MoveGameobject(m_ShatterTool.gameObject, new Vector3(0.34f, 0.024f, -0.1095f), new Vector3(2.8594f, -78.72623f, 65.43277f), 0.8f));
    }

    public void Init() {
        m_MoveEnable = false;
        // Init passes index 0 here, so a list with a single point starts the end sequence at once.
        SetShatterTool(m_ShatterTool);
        m_CutedList = new List<Rigidbody>();
        m_offset = pos_end - pos_start;

        m_Knife.gameObject.SetActive(true);

        InitKnifePos();

        m_MoveEnable = true;

        // Non-kinematic, so physics acts on the banana and its split pieces.
        m_ShatterTool.GetComponent<Rigidbody>().isKinematic = false;
    }

    private void InitKnifePos() {
        Transform point = m_PointList[index];
        m_Knife.transform.position = point.position + pos_start;
        m_Guide = CakeGuide.Create();
        m_Guide.ShowDragGuide(CCTool.GetSceneToUIWorldPos(m_GuideTrans.position), GuideArrowType.Down);
    }

    private IEnumerator OnEnd() {
        m_MoveEnable = false;
        m_Knife.gameObject.SetActive(false);

        yield return new WaitForSeconds(1);
        ShatterTool[] tools = GetComponentsInChildren<ShatterTool>();
        foreach (var tool in tools) {
            tool.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        }
        onFinished();
    }

    //设置新的模型。
    private void SetShatterTool(ShatterTool tool) {
        this.m_ShatterTool = tool;
        m_ShatterTool.onPost = PostSplit;
        // Reaching the last point ends the cutting: the remaining piece is shifted slightly and
        // OnEnd starts.
        if (index == m_PointList.Count - 1) {
            m_ShatterTool.transform.AddLocal_X(0.002f);
            StartCoroutine(OnEnd());
        }
    }

    public void PostSplit(GameObject[] newGameObjects) {
        int cnt = newGameObjects.Length;
        for (int i = 0; i < cnt; ++i) {
            GameObject go = newGameObjects[i];
            Rigidbody rigid = go.GetComponent<Rigidbody>();
            // The last piece of each split is treated as the uncut remainder; it is frozen in
            // place and becomes the next split target.
            if (i == cnt - 1) {
                rigid.constraints = RigidbodyConstraints.FreezeAll;
                m_ShatterTool = newGameObjects[newGameObjects.Length - 1].GetComponent<ShatterTool>();
                SetShatterTool(m_ShatterTool);
            }
            else {
                m_CutedList.Add(rigid);
                // Each earlier slice moves another -0.002 on local x, so after three cuts the
                // first slice has moved -0.006 and the third -0.002.
                foreach (Rigidbody tran in m_CutedList) {
                    tran.transform.AddLocal_X(-0.002f);
                }
                // Cut slices may move under physics but cannot rotate or leave their Z position.
                rigid.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
            }
        }
    }

    public void OnDrag(DragGesture pDragGesture) {
        if (!m_MoveEnable) {
            return;
        }
        switch (pDragGesture.Phase) {
            case ContinuousGesturePhase.Started:
                start = Input.mousePosition;
                started = true;
                m_Guide.SetDragPress(true);
                break;
            case ContinuousGesturePhase.Updated:
                if (!started) {
                    // The origin is also taken here when Started was missed or a cut has reset
                    // started.
                    start = Input.mousePosition;
                    started = true;
                    m_Guide.SetDragPress(true);
                }
                else {
                    end = Input.mousePosition;
                    UpdateKnifePos(start, end);
                }
                break;
            case ContinuousGesturePhase.Ended:
                StartCoroutine(MoveBack());
                started = false;
                m_Guide.SetDragPress(false);
                break;
        }
    }

    private void UpdateKnifePos(Vector3 start, Vector3 end) {

        // Screen-pixel distance clamped to 100; a 50-pixel drag puts the knife halfway, at
        // pos_start plus (0,-0.008,0.002).
        float z = (end - start).magnitude;
        if (z > 100) {
            z = 100;
        }
        m_Knife.transform.position = m_PointList[index].position + (pos_start + m_offset * (z / 100));
        if ((end - start).magnitude < 100) {
            return;
        }

        if (index != m_PointList.Count) {
            CCSound.Play(GameAudioType.Cake_Fruit_Cut);
            Transform tran = m_PointList[index];
            // The plane normal is the point's right axis, so each cut's angle comes from that
            // point's rotation.
            Plane cutMeshPlane = new Plane(tran.right, m_PointList[index].position);
            m_ShatterTool.TestSplit(cutMeshPlane);
            index++;
            // Resetting started makes the next Updated event measure from a fresh origin.
            started = false;
            StartCoroutine(MoveBack());
        }
    }

    //初始化刀具状态。
    private IEnumerator MoveBack() {
        m_Guide.Stop();
        // Drags are blocked while the knife returns.
        m_MoveEnable = false;
        // After the last cut the knife stays where it is and drags stay disabled.
        if (index == m_PointList.Count) {
            yield break;
        }
        LeanTween.move(m_Knife, m_PointList[index].position + pos_start, 0.2f);
        yield return new WaitForSeconds(0.2f);
        m_MoveEnable = true;
        m_Guide.ShowDragGuide(CCTool.GetSceneToUIWorldPos(m_GuideTrans.position), GuideArrowType.Down);
    }

    private void Update() {
        // Repositioned every frame, so the hint follows its 3D anchor as the camera or banana
        // moves.
        if (m_Guide != null) {
            //不断更新常亮UI动画位置。
            m_Guide.m_GuideImage.transform.position = CCTool.GetSceneToUIWorldPos(m_GuideTrans.position);
        }
    }
}
