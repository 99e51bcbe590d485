/*
 * Runs the step where batter is piped into four cupcake cups. Create loads a shared scene object
 * and then this UI. Start hides the piping item and starts init, which moves the camera, slides
 * the right panel in and shows a guide finger. When the cup touch signal fires, initButter
 * subscribes to finger down and up, and changeButter moves the camera and piping item to the
 * current cup. While the finger stays on the piping item, Update scrubs the pour animations one
 * frame at a time and advances through the cups. After the fourth cup it dispatches FillTheCups
 * and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.UI;


public class CakeCupControl : GameView
{
    [SerializeField]
    private GameObject m_RightUI;
    [SerializeField]
    private GameObject m_Mask;
    [SerializeField]
    private GameObject mFirstButton;
    /// <summary>
    /// Static so that Create, which runs before this instance exists, can pass the scene object on
    /// to Start; OnDestroy destroys it and clears the field.
    /// </summary>
    static private GameObject m_CupCakeOver;
	private CupCakeOver m_CupCakeOverControl;
    /// <summary>
    /// One camera position and one rotation per cup, indexed by m_CurButterIndex; both arrays are
    /// filled by init.
    /// </summary>
    private Vector3[] mCameraPos;
	private Vector3[] mCameraRotate;
	/// <summary>
	/// Index of the cup being filled, 0 to 3; Update ends the step when it reaches 4.
	/// </summary>
	private int m_CurButterIndex;
    private CakeCupcakeBatterExtrudeItem m_BatterExtrude;
    private Collider mBatterExtrudeCollider;
    [Inject]
    public CakeCupTouchSingal m_CupTouchSingal{ get; set;}
    [Inject]
    public DownEventSignal m_DownEventSignal{ get; set;}
    [Inject]
    public UpEventSignal m_UpEventSignal{ get; set;}
    [Inject]
    public CakeStepFinishedSingal m_FinishedSingal{ get; set;}
    
    public static CakeCupControl Create()
    {
        // Loaded before the UI so that Start can read its CupCakeOver component.
        m_CupCakeOver = CCLoad.LoadGameObject("cupcake/cupcake_over", new Vector3(-0.295f, 0f, -0.675f));
		return CCLoad.Load<CakeCupControl>("cupcake/cake_cupcake_ui", GameMainController.UICamera.transform);
    }
    
    protected override void AddListeners()
    {
        base.AddListeners();
        m_CupTouchSingal.AddListener(OnCupSelected);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        m_CupTouchSingal.RemoveListener (OnCupSelected);
    }

    protected override void Awake()
    {
        base.Awake();
        GetComponent<Canvas>().worldCamera = GameMainController.UICamera;
        // Parks the right panel off-screen at x = 200; init and Show slide it to 0, and Hide and
        // OnCupSelected slide it back to 200.
        m_RightUI.transform.SetLocal_X(200);
		var buttons = GetComponentsInChildren<CakeCupButton>();
		foreach(var button in buttons){
			button.SetControl(this);
		}
    }
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
        // Unsubscribes the finger handlers before the pours and the shared scene object are
        // removed.
        endButter();
        for(int i = 0; i < m_CupCakeOverControl.mCupCakePours.Length; i++)
        {
        	m_CupCakeOverControl.mCupCakePours[i].deleteCupCakePour();
        }
		Destroy(m_CupCakeOver);
        m_CupCakeOver = null;
    }
    
	IEnumerator init()
    {
		Camera.main.gameObject.Move(new Vector3(-0.333f, 0.41f, -0.3f), 0.8f, LeanTweenType.linear);
		Camera.main.gameObject.RotateTo(new Vector3(46f, -180f, 0), 0.8f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.8f);
		// Stops any Hide or Show tween still running on the panel so that it cannot fight this
		// slide.
		LeanTween.cancel(m_RightUI);
		LeanTween.moveLocalX(m_RightUI,0,0.3f).setOnComplete(()=>{
            m_Mask.SetActive(false);
			// The pour position is a scene position, so it is converted into UI space before the
			// finger is drawn.
			GameMainController.Guide.ShowFinger(mFirstButton.transform.position,CCTool.GetSceneToUIWorldPos(m_CupCakeOverControl.mCupCakePours[0].transform.position),true);
			});
    // These arrays are assigned only after the 0.8 s wait above, and changeButter reads them.
    mCameraPos = new Vector3[4] 
        {
            new Vector3(-0.298f , 0.284f , -0.457f ),
            new Vector3(-0.222f, 0.271f, -0.392f ),
            new Vector3(-0.298f , 0.275f , -0.316f ),
            new Vector3(-0.37f , 0.275f , -0.388f )
        };
        mCameraRotate = new Vector3[] { new Vector3(30f, -180f, 0), new Vector3(30f, -180f,0), new Vector3(30f, -180f,0), new Vector3(30f, -180f, 0.0f) };
    }
    
	protected override void Start()
	{
		base.Start();
        m_Mask.SetActive(true);
        m_CupCakeOverControl = m_CupCakeOver.GetComponent<CupCakeOver>();
        m_BatterExtrude = FindObjectOfType<CakeCupcakeBatterExtrudeItem>();
        mBatterExtrudeCollider = m_BatterExtrude.GetComponentInChildren<Collider>();
        // Kept hidden until a cup is selected; initButter shows it again.
        m_BatterExtrude.gameObject.SetActive(false);
		StartCoroutine(init());
	}
	
	/// <summary>
	/// Checks every pour without stopping early and returns true only if each has batter; an empty
	/// array gives true.
	/// </summary>
	public bool isCupCakePourFinished()
	{
        bool value = true;
        for (int i = 0; i < m_CupCakeOverControl.mCupCakePours.Length; i++)
        {
        	if(!m_CupCakeOverControl.mCupCakePours[i].isHaveCupCakePour())
        	{
        		value = false;	
        	}
        }
        return value;
	}
	
    private void OnCupSelected()
    {
        LeanTween.moveLocalX(m_RightUI, 200, 0.3f);
        m_Mask.SetActive(true);

        initButter();
    }
	
	public void Hide()
	{	
		m_Mask.SetActive(true);
		LeanTween.cancel(m_RightUI);
		LeanTween.moveLocalX(m_RightUI, 200, 0.3f);
	}
	
	public void Show()
	{
		LeanTween.cancel(m_RightUI);
		LeanTween.moveLocalX(m_RightUI, 0, 0.3f);
	}
	
	#region 挤奶油动作		

	int m_MaxFrame = 0;
	int m_Frame;
	float m_Anilength;
	bool m_CanTap;
	bool m_CanPour;
    float mTime;
	void initButter()
	{
		m_DownEventSignal.AddListener (DownEventHandler);
		m_UpEventSignal.AddListener(OnUpEvent);
        m_BatterExtrude.gameObject.SetActive(true);
		m_Frame = 0;
		m_CurButterIndex = 0;
		m_Anilength = m_BatterExtrude.getBatterAniLength();
		// Frames per cup at 30 per second of animation, so a 2 s clip gives 60 frames.
		m_MaxFrame = (int)(m_Anilength * 30f);
		m_CanTap = false;
		m_CanPour = false;
        mTime = 0f;
		StartCoroutine(changeButter());
	}
	
	void endButter()
	{
		m_DownEventSignal.RemoveListener (DownEventHandler);
		m_UpEventSignal.RemoveListener(OnUpEvent);
	}
	
	void DownEventHandler(FingerDownEvent evt)
	{
        // Ignored while changeButter is still moving the camera; only a touch on the piping item's
        // collider starts the pour and its looping sound.
        if(m_CanTap == false)
            return;
        if(CCCollider.IsTouchCollider(Camera.main,mBatterExtrudeCollider))
		{
			CCSound.Play(gameObject,GameAudioType.Cake_Flour_PipingBag,true);
			m_CanPour = true;
			GameMainController.Guide.Hide();
		}
	}
	
	void OnUpEvent(FingerUpEvent evt)
	{
		CCSound.Stop(gameObject);
		// The sound always stops, but the pour flag is cleared only while tapping is allowed.
		if(m_CanTap)
		{
			m_CanPour = false;
		}
	}
	
	/// <summary>
	/// Moves the camera and piping item to the current cup over 0.8 s, then enables tapping. Later
	/// cups first wait for the extrude clip, and the first cup shows a hand-click guide instead.
	/// </summary>
	IEnumerator changeButter()
	{
		m_CanTap = false;
		//初始化角度和位置
		Camera.main.gameObject.Move(mCameraPos[m_CurButterIndex], 0.8f, LeanTweenType.linear);
		Camera.main.gameObject.RotateTo(mCameraRotate[m_CurButterIndex], 0.8f, LeanTweenType.linear);
        LeanTween.move(m_BatterExtrude.gameObject, m_CupCakeOverControl.mCupCakePours[m_CurButterIndex].transform.position, 0.8f);
		yield return new WaitForSeconds(0.8f);
        mTime = 0f;
		if(m_CurButterIndex != 0)
        {
			yield return m_BatterExtrude.getBatterAni().WaitForPlay("cupcake_batter_extrude0");
		}
        else
        {
            GameMainController.Guide.ShowHandClick(CCTool.GetSceneToUIWorldPos(m_CupCakeOverControl.guideTrans.position));
        }
		
		m_CanTap = true;
	}
	
	void Update()
	{
		if(m_CanPour)
		{
			m_Frame += 1;
			// The pour time comes from the frame count, not real time: with 60 frames and a 2 s
			// clip, frame 15 gives 15 / 60 * 2 = 0.5 s. The piping item and the current cup's pour
			// are scrubbed to the same time.
			mTime = ((float)m_Frame / (float)m_MaxFrame) * m_Anilength;
			m_BatterExtrude.playBatterAni(mTime);
			m_CupCakeOverControl.mCupCakePours[m_CurButterIndex].GetComponentInChildren<CakeCupcakePourItem>().playBatterAni(mTime);
			if(m_Frame >= m_MaxFrame)
			{
				m_CanPour = false;
				
				m_CurButterIndex+=1;
				m_Frame = 0;
				CCSound.Stop(gameObject);

				// Four cups, matching the four camera entries.
				if(m_CurButterIndex >= 4)
				{	
					m_FinishedSingal.Dispatch(CakeStep.FillTheCups);
					endButter();
					Destroy(gameObject);
				}
				else
				{
					StartCoroutine(changeButter());
				}
			}
		}
		
	}
	
	#endregion

}
