/*
 * Runs the cupcake frosting step: an extruder visits six cupcakes in turn, and dragging on it
 * scrubs the extrude animation and that cupcake's cream animation forward. Start hides the unused
 * frosting variants and moves the camera, then changeCake places the extruder and enables
 * dragging. OnDrag counts drag updates as frames, and Update turns that count into a clip time and
 * samples both animations. On the last frame endCake moves on to the next cupcake. After the sixth
 * it dispatches CakeStep.CupcakeFrosting. GameData's frosting index picks the animation in each
 * array and must be valid for all of them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia;

public class CakeCupcakeControl : GameView
{
    [Inject] public CakeStepFinishedSingal m_FinishedSingal { get; set; }
    [Inject] public DragGestureSignal m_dragGestureSignal { get; set; }
    [Inject] public GameData gameData { get; set; }

    /// <summary>
    /// The count is fixed at six, separate from m_CupCakes.Length, so m_CupCakes needs at least six
    /// entries.
    /// </summary>
    private const int CupCakeCount = 6;

    [SerializeField] private CakeCupOneControl[] m_CupCakes;
    [SerializeField] private Animation[] m_CreamExtrudedAni;
    [SerializeField] private GameObject m_CreamExtrudedParent;

    /// <summary>
    /// Gates OnDrag. It is false while the camera or the extruder is moving.
    /// </summary>
    bool m_CanDrag = false;
    private int m_Index = 0;
    private int m_MaxFrame;
    /// <summary>
    /// Counts drag update events for the current cupcake, not rendered frames.
    /// </summary>
    private int m_Frame = 0;
    private float m_Anilength;
    private Collider mCreamExtrudeCollider;
    private float mTime;
    private bool mTouchCreamExtrude;

    public static CakeCupcakeControl Create(CakeShapeType type)
    {
        CakeCupcakeControl res = CCLoad.Load<CakeCupcakeControl>(type.GetCupCakeName());
        return res;
    }

    protected override void Start()
    {
        base.Start();

        m_CanDrag = false;
        m_Index = 0;
        m_Frame = 0;

        for (int i = 0; i < m_CreamExtrudedAni.Length; i++)
        {
            if (i != gameData.getCurCupCakeFrosting())
                m_CreamExtrudedAni[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < m_CupCakes.Length; i++)
        {
            m_CupCakes[i].init();
        }

        m_Anilength = m_CreamExtrudedAni[gameData.getCurCupCakeFrosting()].clip.length;
        // Thirty drag updates per second of clip, truncated. For example, a 2.5 s clip needs 75
        // updates to finish one cupcake.
        m_MaxFrame = (int)(m_Anilength * 30);
        // The hit test at drag start uses the collider under the active extruder variant.
        mCreamExtrudeCollider = m_CreamExtrudedAni[gameData.getCurCupCakeFrosting()].GetComponentInChildren<Collider>();
        StartCoroutine(init());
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

    private IEnumerator init()
    {
        // The camera moves and rotates over 0.8 s, and the wait below matches it so placing the
        // extruder starts after the camera stops.
        CCAction.Move(Camera.main.gameObject, new Vector3(-1.02f, 0.34f, 1.1f), 0.8f,LeanTweenType.linear);
        CCAction.RotateTo(Camera.main.gameObject, new Vector3(22, 180, 0), 0.8f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.8f);
        StartCoroutine(changeCake());
    }

    private IEnumerator changeCake()
    {
        // Dragging is blocked at once, because the coroutine runs to its first yield when started.
        // It is re-enabled only after the 0.5 s pause and the 0.5 s move, which puts the extruder
        // 0.03 above the cupcake.
        m_CanDrag = false;
        yield return new WaitForSeconds(0.5f);
        LeanTween.move(m_CreamExtrudedParent.gameObject, m_CupCakes[m_Index].transform.position + new Vector3(0.0f, 0.03f, 0.0f), 0.5f);
        yield return new WaitForSeconds(0.5f);
        // Resets the extruder to the first pose of its clip for the new cupcake.
        playExtrudedAni(0f);
        m_CanDrag = true;
    }

    private void Update()
    {
        if (mTouchCreamExtrude)
        {
            // Frame count becomes clip time. For example, m_Frame 30 of 75 on a 2.5 s clip gives
            // 1.0 s. This runs every frame while touching, but the pose only changes when OnDrag
            // advances m_Frame.
            mTime = (float)m_Frame / m_MaxFrame * m_Anilength;
            playExtrudedAni(mTime);
            m_CupCakes[m_Index].playCreamAni(mTime);
        }
    }

    private void endCake()
    {
        m_Index++;
        if (m_Index >= CupCakeCount)
        {
            // After the sixth cupcake, the extruder is moved to the fixed point (1, 1, 1) before
            // the step is reported finished.
            LeanTween.move(m_CreamExtrudedParent.gameObject, new Vector3(1.0f, 1.0f, 1.0f), 0.5f);
            m_FinishedSingal.Dispatch(CakeStep.CupcakeFrosting);
        }
        else
        {
            StartCoroutine(changeCake());
        }

    }

    private void OnDrag(DragGesture pDragGesture)
    {
        if (!m_CanDrag)
        {
            return;
        }

        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                // The drag must start on the extruder's collider. Otherwise its later updates are
                // ignored.
                mTouchCreamExtrude = false;
                if (CCCollider.IsTouchCollider(Camera.main, mCreamExtrudeCollider))
                {
                    mTouchCreamExtrude = true;
                }
                break;

            case ContinuousGesturePhase.Updated:
                if (mTouchCreamExtrude)
                {
                    m_Frame++;
                    if (m_Frame >= m_MaxFrame)
                    {
                        // endCake runs first and turns dragging off through changeCake. m_Frame is
                        // then reset and the touch cleared, so the next cupcake needs a new drag.
                        endCake();
                        m_Frame = 0;
                        mTouchCreamExtrude = false;
                    }
                }
                break;

            case ContinuousGesturePhase.Ended:
                // Lifting keeps m_Frame, so the next drag on the same cupcake resumes where the
                // last one stopped.
                mTouchCreamExtrude = false;
                break;
        }
        
    }

    public void playExtrudedAni(float pTime)
    {
		m_CreamExtrudedAni[gameData.getCurCupCakeFrosting()].clip.SampleAnimation(m_CreamExtrudedAni[gameData.getCurCupCakeFrosting()].gameObject, pTime);
    }

}
