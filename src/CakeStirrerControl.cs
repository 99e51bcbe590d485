/*
 * Runs the Flour_Mix step with a choice between a machine mode and a manual mode. Play swings the
 * camera to the mixer and opens a selection UI. The chosen mode moves the camera again, subscribes
 * to drag gestures and creates a progress bar; the bar's score callback swaps the batter texture,
 * and its finish callback ends the step. SetFlourControl must run before Play, because the
 * texture, rotation and bowl calls all go through the controls it stores. End dispatches the
 * finished signal and destroys the object after two one-second waits.
 */
using UnityEngine;
using System.Collections;
using TabTale;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;
using TabTale.Zenmenia;

public class CakeStirrerControl : GameView
{
    /// <summary>
    /// Receives this controller in Start and handles drags in machine mode. Its speed value also
    /// feeds UpdateProcess.
    /// </summary>
    [SerializeField]
    private CakeMachineryControl m_MachineryControl;

    [SerializeField]
    private CakeManuallyControl m_ManuallyControl;

    [SerializeField]
    private Transform m_Camera_Ele;
	[SerializeField]
	private Transform m_Camera_Manual;

	private CakeFlourControl m_FlourControl;
	private CakePlantControl m_PlaneControl;

	/// <summary>
	/// Created only after a mode is chosen, so UpdateProcess and End depend on OnTypeSelect having
	/// run first.
	/// </summary>
	private CakeStirrerProcess m_Processbar;

	/// <summary>
	/// Handle kept so OnProcessFinished can stop the machine-mode progress loop.
	/// </summary>
	private Coroutine m_ProcessCoroutine;


	private CakeMakeType m_Type;

	/// <summary>
	/// Set at the start of End. From then on OnDrag ignores input.
	/// </summary>
	private bool m_Finished = false;

	/// <summary>
	/// Previous progress value, starting at 0. OnProcessChanged compares it with the new value to
	/// detect threshold crossings.
	/// </summary>
	private float m_CurPersent;

	[Inject]
	public CakeStepFinishedSingal m_FinishedSingal{ get; set; }//制作完成发送事件

	[Inject]
	public DragGestureSignal m_dragGestureSignal { get; set; }//拖拽gesture

	public static CakeStirrerControl Create(Transform parent)
	{
        // Instantiates the mixer prefab under the given parent.
        var go = CCLoad.Load<CakeStirrerControl>("stirrer/cake_stirrer" , parent);
        return go;
	}

	protected override void Start()
	{
		base.Start();
        m_MachineryControl.SetControl(this);
	}

	/// <summary>
	/// 初始化控制器
	/// </summary>
	/// <param name="control">Control.</param>
	public void SetFlourControl(CakeFlourControl control,CakePlantControl plane)
	{
		m_FlourControl = control;
		m_PlaneControl = plane;
		// Only the banana-chocolate cupcake switches the batter to white for this step.
		if(GameData.Instance.CurRecipeItemId == RecipeItemId.CupCake_BananaChocolate)
			m_FlourControl.SetColor(CakeColorType.White);
	}

	/// <summary>
	/// 显示搅拌机
	/// </summary>
	public void Play()
	{
        // The selection UI appears only after the one-second camera move completes.
        StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject,
            new Vector3(-0.95f,0.749f,0.101f), new Vector3(35.65f,180f,0),
            1.0f,()=> {
                CakeStirrerUIControl.Create(CakeStep.Flour_Mix,OnTypeSelect);//选择完电器/手动
            }, LeanTweenType.linear));
	}

	protected override void AddListeners()
	{
		base.AddListeners();
	}

	protected override void RemoveListeners()
	{
		base.RemoveListeners();
		// The drag listener is added in OnTypeSelect rather than in AddListeners, so it is also
		// removed here on teardown.
		m_dragGestureSignal.RemoveListener(OnDrag);
	}

	/// <summary>
	/// Dr响应
	/// </summary>
	/// <param name="pDragGesture"></param>
	private void OnDrag( DragGesture pDragGesture)
	{
		if (m_Finished)
			return;
		if (m_Type == CakeMakeType.Machinery)
			m_MachineryControl.OnDrag(pDragGesture);
		else
			m_ManuallyControl.OnDrag(pDragGesture);//根据点击执行对应的操作
	}

	/// <summary>
	/// Progress进度条的跟新
	/// </summary>
	/// <returns>The process.</returns>
	private IEnumerator UpdateProcess()
	{
		while (true)
		{
			// Progress grows by at least 0.001 every frame plus the machine's current speed. The
			// loop never exits by itself; OnProcessFinished stops it through the stored handle.
			float speed = 0.001f+ m_MachineryControl.speed; 
			m_Processbar.AddPersent(speed);
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// 进进度条满后的调用函数
	/// </summary>
	private void OnProcessFinished()
	{
		// Unsubscribing first means no further drag reaches either mode once the bar is full.
		m_dragGestureSignal.RemoveListener(OnDrag);
		if (m_Type == CakeMakeType.Machinery)
		{
			if(m_ProcessCoroutine != null)
				StopCoroutine(m_ProcessCoroutine);
			// Machine mode does not end here. It shows a guide and waits for OnMachineryEndClick.
			m_MachineryControl.ShowEndGuide();//搅拌机模式
		}
		else if (m_Type ==  CakeMakeType.Manual)//手动模式
		{
			StartCoroutine(End());
		}
	}

	private void OnTypeSelect(CakeMakeType type)
	{
		// Both branches wire the same bar callbacks and differ only in the camera target and which
		// control is shown. Drags are subscribed only after the camera arrives.
		m_Type = type;
		if (type == CakeMakeType.Machinery)
		{
			StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject, m_Camera_Ele, 0.5f, () => {
				m_dragGestureSignal.AddListener(OnDrag);
				m_Processbar = CakeStirrerProcess.Create();
				m_Processbar.onFinished = OnProcessFinished;
				m_Processbar.onScoreChanged =  OnProcessChanged;
				m_MachineryControl.Show();//搅拌机模式
			}, LeanTweenType.linear));
		}
		else
		{
			StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject, m_Camera_Manual, 0.5f, () => {
				m_dragGestureSignal.AddListener(OnDrag);
				m_Processbar = CakeStirrerProcess.Create();
				m_Processbar.onFinished = OnProcessFinished;
				m_Processbar.onScoreChanged =  OnProcessChanged;//手动模式
				ShowManaualy();
			}, LeanTweenType.linear));
		}
	}

	private void ShowManaualy()
	{
		m_ManuallyControl.gameObject.SetActive(true);
		m_ManuallyControl.PlayInit();
		// The manual control receives the progress bar and advances it itself; UpdateProcess is
		// never started in this mode.
		m_ManuallyControl.SetFlour(m_FlourControl,m_Processbar,m_PlaneControl);
		m_ManuallyControl.Show();//手动模式
	}

	private void OnProcessChanged(float persent)
	{
		float lastPersent = m_CurPersent;
		m_CurPersent = persent;
		// Each texture is applied at the moment its threshold is crossed, with at most one applied
		// per call. For example, a move from 0.2 to 0.3 crosses 0.25 and sets texture 2.
		if (lastPersent < 0.25f && m_CurPersent >= 0.25f)
		{
			m_FlourControl.SetTexture(2);
		}
		else if (lastPersent < 0.5f && m_CurPersent >= 0.5f)
		{
			m_FlourControl.SetTexture(3);
		}
		else if (lastPersent < 0.85f && m_CurPersent >= 0.85f)
		{
			m_FlourControl.SetTexture(4);
		}
	}

	/// <summary>
	/// 开始按钮点击
	/// </summary>
	public void OnMachineryStartClick()
	{
		// Called from the machine control's start button. The handle is stored so the loop can be
		// stopped when the bar fills.
		m_ProcessCoroutine = StartCoroutine(UpdateProcess());
		m_FlourControl.PlayRotate();
		m_PlaneControl.PlayBowlShake();
	}

	/// <summary>
	/// 终止按钮点击
	/// </summary>
	public void OnMachineryEndClick()
	{
		// Ends the step and stops the bowl shake that OnMachineryStartClick began.
		StartCoroutine(End());
		m_PlaneControl.StopBowlShake();
	}

	/// <summary>
	/// 085步逻辑的总体结束
	/// </summary>
	/// <returns>The end.</returns>
	private IEnumerator End()
	{
		// Set before the waits so drags arriving during the two seconds of teardown are ignored.
		m_Finished = true;
		if (m_Type == CakeMakeType.Machinery)
			m_FlourControl.StopRotate();
		else if (m_Type == CakeMakeType.Manual)
		{
			m_FlourControl.SetInDrag(false);
			m_ManuallyControl.StopGuide();
		}
		yield return new WaitForSeconds(1.0f);
		m_Processbar.Hide();
		// Listeners learn that Flour_Mix is done one second before this object is destroyed.
		m_FinishedSingal.Dispatch(CakeStep.Flour_Mix);//调用外部逻辑(后置完成)
		yield return new WaitForSeconds(1.0f);
		Destroy(gameObject);
	}
    

	private void OnTypeClick(CakeMakeType type)
	{
	}
}
