/*
 * Runs the cherry-stem step for ten cherries, one at a time. Each cherry prefab is loaded under
 * m_CherryParentTrans and plays its entry animation, and drags are ignored during it. A drag that
 * begins on the current cherry's stem collider and then moves pulls the stem. The step bar
 * advances, the stem animation plays, and the cherry drops before the next one is loaded. After
 * the tenth cherry the bar hides, the PullOffCherryStems step is signalled and the view is
 * destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.UI;
using Gesture;

public class PullOffCherryStemsControl : GameView
{
    [SerializeField]
    private Transform m_CherryParentTrans;

    [Inject]
    public DragGestureSignal m_dragGestureSignal { get; set; }
    [Inject]
    public CakeStepFinishedSingal m_FinishedSingal { get; set; }

    const int CherrysCount = 10;

    public static PullOffCherryStemsControl Create(Transform parent)
    {
        PullOffCherryStemsControl instance = CCLoad.Load<PullOffCherryStemsControl>("Cherry/PullOffCherryStemsControl", parent);

        return instance;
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

    protected override void Start()
    {
        base.Start();
        // One bar item per cherry; showCherryStack adds one as each stem is pulled.
        m_StepBar = CakeProcessStepBar.Create(CherrysCount);
        m_StepBar.SetSize(750, 680);

        Camera.main.transform.position = new Vector3(-1.61f, 0.330f, -0.35f);
        Camera.main.transform.localEulerAngles = new Vector3(40, 180f, 0);
        // The coroutine is started by name, so renaming createCherry or showCherryStack breaks
        // these calls only at run time.
        StartCoroutine("createCherry");
    }

    private void init()
    {

    }

    private IEnumerator createCherry()
    {
        m_InitCherry = true;
        m_CurCherryItem = CCLoad.Load<CherryItem>("Cherry/peel_cherrys", m_CherryParentTrans);
        m_CurCherryItem.init();
        m_CurCherryItem.playCherryMove();
        // Cherries are counted at load time, so after the tenth load m_CherrysCount equals
        // CherrysCount and no further cherry is created.
        m_CherrysCount++;
        yield return new WaitForSeconds(m_CurCherryItem.getCherryMoveAniLength());
        m_InitCherry = false;
    }

    bool m_InitCherry = false;
    bool m_PlayCherryStack = false;
    private CherryItem m_CurCherryItem;
    bool m_ColliderCherryStack = false;
    int m_CherrysCount = 0;
    CakeProcessStepBar m_StepBar;

    private void OnDrag(DragGesture pDragGesture)
    {
        if (m_InitCherry) { return; }
        if (m_PlayCherryStack) { return; }
        if (m_CurCherryItem == null) { return; }

        switch (((ContinuousGesture)pDragGesture).Phase)
        {
            case ContinuousGesturePhase.Started:

                m_ColliderCherryStack = false;
                // Only a press on the stem collider arms the pull; a press elsewhere leaves it
                // unarmed for the whole drag.
                if (CCCollider.IsTouchCollider(Camera.main, m_CurCherryItem.CherryStackCollider))
                {
                    m_ColliderCherryStack = true;
                }

                break;

            case ContinuousGesturePhase.Updated:
                if (m_ColliderCherryStack)
                {
                    // The first movement after an armed press pulls the stem at once. The collider
                    // is disabled and the flag cleared so the pull fires only once.
                    m_ColliderCherryStack = false;
                    m_CurCherryItem.CherryStackCollider.gameObject.SetActive(false);
                    StartCoroutine("showCherryStack");
                }
                break;

            case ContinuousGesturePhase.Ended:
                m_ColliderCherryStack = false;
                break;
        }
    }

    private IEnumerator showCherryStack()
    {
        m_PlayCherryStack = true;
        m_CurCherryItem.playCherryStickMove();
        m_StepBar.AddItem();
        yield return new WaitForSeconds(m_CurCherryItem.getCherryStickAniLength());
        m_CurCherryItem.cherryDrop();
        m_PlayCherryStack = false;
        // The item is cleared before the next load, so OnDrag returns early until createCherry
        // assigns a new one.
        m_CurCherryItem = null;
        //播放完结动作
        if (m_CherrysCount < CherrysCount)
        {
            StartCoroutine("createCherry");
        }
        else
        {
            // A short pause after the last drop before the step ends.
            yield return new WaitForSeconds(0.4f);
            m_StepBar.Hide();
            m_FinishedSingal.Dispatch(CakeStep.PullOffCherryStems);
            Destroy(this.gameObject);
        }
    }
}
