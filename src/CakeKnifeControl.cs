/*
 * Reusable swipe-to-cut knife. Init places the knife at pos_start and shows a downward hint. A
 * drag moves the knife along pos_start→pos_end in local space in proportion to drag length, and
 * 100 pixels counts as a cut that plays a sound and fires onCut. After a cut or a release,
 * MoveBack returns the knife and blocks drags for 0.2 s, then shows the hint again unless
 * SetFinished was called. Destroying the component also destroys the guide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TabTale;

/// <summary>
/// 刀具处理流程。
/// </summary>
public class CakeKnifeControl : MonoBehaviour{
    bool started = false;
    Vector3 start;
    Vector3 end;

    [SerializeField]
    private GameObject m_Knife;

    [SerializeField]
    private Transform m_GuideTrans;

    private CakeGuide m_Guide;

    //刀具路径参数
    public Vector3 pos_start = new Vector3(0, 0.04f, -0.012f);
    /// <summary>
    /// Public fields are serialized by Unity, so inspector values replace these defaults before
    /// Init computes m_offset.
    /// </summary>
    public Vector3 pos_end = new Vector3(0, 0.018f, 0.013f);
    private Vector3 m_offset;
    private Vector3 m_OriginPos;

    //刀具路径状态。
    private bool m_MoveEnable = true;
    private bool m_Finished;

    public System.Action onCut = () => { };

    private void OnDestroy() {
        Destroy();
    }

    private void Destroy() {
        if (m_Guide != null) {
            // Calls UnityEngine.Object.Destroy; the parameterless Destroy above is a separate
            // overload.
            Destroy(m_Guide.gameObject);
        }
    }

    /// <summary>
    /// 初始化刀具拖拽状态。
    /// </summary>
    public void Init() {
        m_offset = pos_end - pos_start;
        m_Knife.transform.localPosition = pos_start;

        m_Guide = CakeGuide.Create();
        m_Guide.ShowDragGuide(CCTool.GetSceneToUIWorldPos(m_GuideTrans.position), GuideArrowType.Down);
    }

    public void OnDrag(DragGesture pDragGesture) {
        if (!m_MoveEnable) {
            return;
        }
        switch (pDragGesture.Phase) {
            case ContinuousGesturePhase.Started:
                // Started is ignored; the origin is taken at the first Updated event, so earlier
                // movement is not counted.
                break;
            case ContinuousGesturePhase.Updated:
                if (!started) {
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
        float z = (end - start).magnitude;
        if (z > 100) {
            z = 100;
        }
        // With the defaults the offset is (0,-0.022,0.025); a 40-pixel drag gives factor 0.4 and
        // local position (0,0.0312,-0.002).
        m_Knife.transform.localPosition = pos_start + m_offset * (z / 100);
        if ((end - start).magnitude < 100) {
            return;
        }
        CCSound.Play(gameObject, GameAudioType.Cake_Fruit_Cut);
        onCut();
        started = false;
        // An onCut handler may deactivate this object, and a coroutine cannot start on an inactive
        // one, so MoveBack runs only while active.
        if (gameObject.activeSelf) {
            StartCoroutine(MoveBack());
        }
    }

    //初始化刀具状态。
    private IEnumerator MoveBack() {
        m_Guide.Stop();
        m_MoveEnable = false;
        LeanTween.moveLocal(m_Knife, pos_start, 0.2f);
        yield return new WaitForSeconds(0.2f);
        m_MoveEnable = true;
        // Once finished, the knife still returns but the hint stays hidden.
        if (!m_Finished) {
            m_Guide.ShowDragGuide(CCTool.GetSceneToUIWorldPos(m_GuideTrans.position), GuideArrowType.Down);
        } 
    }

    private void Update() {
        if (m_Guide != null) {
            //不断更新常亮UI动画位置。
            m_Guide.m_GuideImage.transform.position = CCTool.GetSceneToUIWorldPos(m_GuideTrans.position);
        }
    }

    /// <summary>
    /// Ends cutting: drags are disabled, the hint stops and the knife is hidden.
    /// </summary>
    public void SetFinished() {
        m_Finished = true;
        m_MoveEnable = false;
        m_Guide.Stop();
        m_Knife.gameObject.SetActive(false);
    }
}
