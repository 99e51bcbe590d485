/*
 * Runs the fill-the-cups step: a batter extruder visits six cups in turn, and holding a finger on
 * it pours batter into the current cup. A finger down on the extruder's collider sets m_CanPour,
 * and a finger up clears it. While it is set, Update advances a frame counter once per rendered
 * frame and samples the extruder animation and the cup's batter animation at the matching time. At
 * the last frame the index moves to the next cup. After the sixth cup, CakeStep.FillTheCups is
 * dispatched.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia;

public class CakeCupcakePourControl : GameView
{
    [Inject] public CakeStepFinishedSingal m_FinishedSingal { get; set; }
    [Inject] public TapGestureSignal m_tapGestureSignal { get; set; }
    [Inject] public DownEventSignal m_DownEventSignal { get; set; }
    [Inject] public UpEventSignal m_UpEventSignal { get; set; }
    [Inject] public PinchGestureSignal m_PinchGestureSignal { get; set; }

    [SerializeField] private GameObject m_AniBatterExtrudeObj;
    private const int mCupCakeCount = 6;

    [SerializeField] private List<CakeCupcakePourItem> m_CupList;

	private int m_Index;
	private bool m_CanPour;
    bool m_CanTap;
    private Animation m_BatterExtrudeAni;
    private int m_MaxFrame;
    private int m_Frame = 0;
    private float m_Anilength;
    Collider mBatterExtrudeCollider;
    float mTime;

    /// <summary>
    /// The prefab path appends the index after a literal "0". For example, pIndex 2 loads
    /// "pour/cake_pour_cupcake02".
    /// </summary>
    public static CakeCupcakePourControl Create(int pIndex)
    {
        CakeCupcakePourControl res = CCLoad.Load<CakeCupcakePourControl>("pour/cake_pour_cupcake0" + pIndex);
        return res;
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        m_DownEventSignal.AddListener(OnDownEvent);
        m_UpEventSignal.AddListener(OnUpEvent);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        m_DownEventSignal.RemoveListener(OnDownEvent);
        m_UpEventSignal.RemoveListener(OnUpEvent);
    }

    private void OnDownEvent(FingerDownEvent pDownEvent)
    {
        // A press counts only once the extruder has settled over a cup and the touch hits its
        // collider.
        if (m_CanTap && CCCollider.IsTouchCollider(Camera.main, mBatterExtrudeCollider))
        {
            m_CanPour = true;
        }
    }

    private void OnUpEvent(FingerUpEvent pUpEvent)
    {
        // Lifting the finger stops pouring but keeps m_Frame, so pressing again resumes the same
        // cup.
        if (m_CanTap)
        {
            m_CanPour = false;
        }
    }


	protected override void Start ()
	{
		base.Start ();

        m_CanTap = false;
        m_BatterExtrudeAni = m_AniBatterExtrudeObj.GetComponent<Animation>();
		m_Index = 0;
        m_Frame = 0;

        m_Anilength = m_BatterExtrudeAni.clip.length;
        // Thirty frames per second of clip. Because Update counts rendered frames, a 2 s clip (60
        // frames) fills a cup in 1 s at 60 fps.
        m_MaxFrame = (int)(m_Anilength * 30);
        mBatterExtrudeCollider = m_AniBatterExtrudeObj.GetComponent<Collider>();
		StartCoroutine (init ());
	}

	private IEnumerator init()
	{
		// The camera moves and rotates over 0.8 s. The wait below lets it finish before the first
		// cup is targeted.
		CCAction.Move(Camera.main.gameObject, new Vector3(0.796f, 0.486f, 0.699f), 0.8f, LeanTweenType.linear);
		CCAction.RotateTo(Camera.main.gameObject, new Vector3(20, 180, 0), 0.8f, LeanTweenType.linear);
		
		yield return new WaitForSeconds(0.8f);
		StartCoroutine (changeCake ());
	}

	private void Update()
	{
        if (m_CanPour)
        {
            // The counter advances before sampling, so the first pose drawn is already past time
            // 0.
            m_Frame++;
            mTime = (float)m_Frame / m_MaxFrame * m_Anilength;
            m_BatterExtrudeAni.clip.SampleAnimation(m_AniBatterExtrudeObj, mTime);
            m_CupList[m_Index].playBatterAni(mTime);

            // Finishing a cup clears m_CanPour. The player must press again once changeCake has
            // moved the extruder.
            if (m_Frame >= m_MaxFrame)
            {
                m_CanPour = false;
                m_Index++;
                m_Frame = 0;
                if (m_Index >= mCupCakeCount)
                {
                    m_FinishedSingal.Dispatch(CakeStep.FillTheCups);
                }
                else
                {
                    StartCoroutine(changeCake());
                }
            }
        }
	}

	private IEnumerator changeCake()
	{
        // Presses are ignored during the 0.5 s pause and the 0.5 s move, which takes the
        // extruder's parent to the cup's position.
        m_CanTap = false;
        yield return new WaitForSeconds(0.5f);
        LeanTween.move(m_AniBatterExtrudeObj.transform.parent.gameObject, m_CupList[m_Index].transform.position, 0.5f);
        yield return new WaitForSeconds(0.5f);
        m_CanTap = true;
	}

}
