/*
 * Pushes cut kiwi pieces off a board into a bowl. Init plays the bowl and moves the camera, then
 * tilts and slides the board in chained tweens and brings the pusher and knife in; drags are
 * ignored until the last tween completes. During a drag that began on the touch board, the pusher
 * and knife follow the pointer's projection onto the board plane, limited to the m_Left–m_Right
 * segment. Only leftward screen movement moves them. A coroutine checks each frame until every
 * piece's renderer centre is at or below m_FinishTrans, then hides the knife, destroys the guide
 * and calls onFinished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TabTale;

public class CakeKiwiPushControl : GameView {

    [SerializeField]
    private GameObject m_PushObj;
    [SerializeField]
    private GameObject m_Board;
    [SerializeField]
    private GameObject m_TouchBoard;

    [SerializeField]
    private Transform m_Left;

    [SerializeField]
    private Transform m_Right;

    [SerializeField]
    private GameObject m_Knife;

    [SerializeField]
    private Transform m_FinishTrans;

    [SerializeField]
    private Transform m_PushInit;

    [SerializeField]
    private Transform m_PushReady;

    [SerializeField]
    private Transform m_PushGuideTrans;

    [SerializeField]
    private CakeCutBowlControl m_Bowl;

    private Collider m_BoardCollider;

    private CakeGuide m_Guide;
    private List<ShatterTool> m_ShtterList;

    /// <summary>
    /// True while the intro tweens run; OnDrag returns early until the knife tween completes.
    /// </summary>
    private bool m_InInited;

    public System.Action onFinished = () => { };

    public CakeKiwiPushControl() {
    }

    public void Init() {
        m_InInited = true;

        m_BoardCollider = m_TouchBoard.GetComponent<Collider>();

        Camera cam = Camera.main;
        m_ShtterList = new List<ShatterTool>(GetComponentsInChildren<ShatterTool>());

        foreach (ShatterTool tool in m_ShtterList){
            // Pieces are frozen so they stay put while the board moves; the constraints are
            // released once the board is in place.
            tool.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        }

        m_Bowl.Play();
        CCAction.Move(cam.gameObject, new Vector3(-1.577f, 0.535f, -0.261f), 0.5f, LeanTweenType.linear);
        CCAction.RotateTo(cam.gameObject, new Vector3(43.56f, 180, 0), 0.5f, LeanTweenType.linear);

        CCAction.RotateTo(m_Board, new Vector3(0, 0, -23.479f), 0.5f, LeanTweenType.linear);
        // Each tween's completion starts the next: board move and tilt (0.5 s), then the x slide
        // (0.3 s), then the knife entry (0.5 s).
        LeanTween.moveLocal(m_Board, new Vector3(0, 0.185f, 0.016f), 0.5f).setOnComplete(() => {
            LeanTween.moveLocalX(cam.gameObject, -1.509f, 0.3f);
            LeanTween.moveLocalX(m_Board, 0.073f, 0.3f).setOnComplete(() => {
                m_PushObj.SetActive(true);
                m_Knife.transform.position = m_PushReady.position;
                m_Knife.gameObject.SetActive(true);
                LeanTween.move(m_Knife.gameObject, m_PushInit.position, 0.5f).setOnComplete(() => {
                    // Drags are enabled only once the knife reaches m_PushInit.
                    m_InInited = false;

                    StartCoroutine(UpdateChecke());
                    InitGuide();
                });

                m_ShtterList = new List<ShatterTool>(GetComponentsInChildren<ShatterTool>());
                foreach (ShatterTool tool in m_ShtterList) {
                    tool.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                }
            });
        });
    }

    private void InitGuide() {
        m_Guide = CakeGuide.Create();

        Vector3 centerPoint = CCTool.GetSceneToUIWorldPos(m_PushGuideTrans.position);
        Vector3 leftPoint = CCTool.GetSceneToUIWorldPos(m_Right.position);
        Vector3 rightPoint = CCTool.GetSceneToUIWorldPos(m_Left.position);
        m_Guide.ShowDragGuide(centerPoint, leftPoint, rightPoint);
        // The hint loops while idle; a drag turns the loop off and release turns it back on.
        m_Guide.SetLoopEnable(true);
    }

    private IEnumerator UpdateChecke() {
        // Rebuilt from the current children, so every piece present when the check starts is
        // tested.
        m_ShtterList = new List<ShatterTool>(GetComponentsInChildren<ShatterTool>());
        while (true) {
            bool allFinished = true;
            foreach (ShatterTool item in m_ShtterList) {
                // One piece above the finish height is enough to keep waiting, so the scan stops
                // there.
                if (item.GetComponent<MeshRenderer>().bounds.center.y > m_FinishTrans.position.y) {
                    allFinished = false;
                    break;
                }
            }

            if (allFinished) {
                m_Knife.gameObject.SetActive(false);
                Destroy(m_Guide.gameObject);
                onFinished();
                yield break;
            }
            else {
                // Checks once per frame until all pieces are low enough.
                yield return new WaitForEndOfFrame();
            }
        }
    }

    private bool m_InDrag;

    public void OnDrag(DragGesture pDragGesture) {
        if (m_InInited) {
            return;
        }
        switch (pDragGesture.Phase) {
            case ContinuousGesturePhase.Started:
                // A gesture counts only if it begins on the touch board collider; otherwise its
                // Updated events are ignored too.
                m_InDrag = CCCollider.GetHitEnable(m_BoardCollider, Input.mousePosition);
                if (!m_InDrag) {
                    return;
                }
                Move();
                move_x = pDragGesture.Position.x;
                m_Guide.SetDragPress(true);
                m_Guide.SetLoopEnable(false);
                PlaySound();
                break;
            case ContinuousGesturePhase.Updated:
                if (!m_InDrag) {
                    return;
                }
                m_Guide.AddGuideFrame();
                // The looped sound stops whenever the pointer is still, so it plays only during
                // movement.
                if (pDragGesture.DeltaMove.sqrMagnitude == 0) {
                    StopSound();
                    return;
                }
                // A ratchet: move_x changes only on accepted moves, so after 300 is accepted, 350
                // and 320 are ignored and 290 is accepted.
                if (pDragGesture.Position.x > move_x) {
                    StopSound();
                    return;
                }
                PlaySound();
                Move();
                move_x = pDragGesture.Position.x;
                break;
            case ContinuousGesturePhase.Ended:
                StopSound();
                m_Guide.SetDragPress(false);
                m_Guide.SetLoopEnable(true);
                // On release the knife snaps back to m_PushInit, while the pusher stays where it
                // was left.
                m_Knife.transform.position = m_PushInit.position;
                if (!m_InDrag) {
                    return;
                }
                break;
        }
    }

    //播放声音。
    private bool inPlaySound;
    /// <summary>
    /// The flag stops the looped sound from restarting on every accepted move.
    /// </summary>
    private void PlaySound() {
        if (inPlaySound) {
            return;
        }
        CCSound.Play(gameObject, GameAudioType.Cake_Fruit_Push, true);
        inPlaySound = true;
    }
    //停止声音。
    private void StopSound() {
        CCSound.Stop(gameObject);
        inPlaySound = false;
    }


    private float move_length;
    private float move_x;

    private void Move() {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Projects the pointer onto the plane through the touch board, using the board's forward
        // axis as the normal.
        Plane p = new Plane(m_TouchBoard.transform.forward, m_TouchBoard.transform.position);
        float enter;
        if (p.Raycast(ray, out enter)) {
            Vector3 point = ray.GetPoint(enter);
            // Mathf.Clamp needs m_Right.x to be no greater than m_Left.x for this range to hold.
            float clampX = Mathf.Clamp(point.x, m_Right.position.x, m_Left.position.x);
            Vector3 mul = m_Right.position - m_Left.position;
            // Interpolates along the Left→Right segment by x: with Left x 0.1, Right x -0.1 and
            // clampX 0, the factor is 0.5, the midpoint. Left and Right must differ in x.
            Vector3 result = m_Left.position + (clampX - m_Left.position.x) / mul.x * mul;
            // Lifts the result slightly above the board surface.
            result.y += 0.013f;
            m_PushObj.transform.position = result;
            m_Knife.transform.position = result;
        }
    }
}
