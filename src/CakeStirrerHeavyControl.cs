/*
 * Runs the Mix_Heavy step on a heavy mixer through a fixed chain of animations and touches. Play
 * opens the mixer. A rightward drag that starts on the bowl collider moves the bowl under the
 * mixer. A touch on the switch starts rotation and a progress bar that gains a fixed amount each
 * frame, and a second touch after the bar fills stops everything. The finished signal goes out
 * first, then the destroy signal half a second later, and the object destroys itself.
 * SetFlourControl must be called before Play.
 */
using UnityEngine;
using System.Collections;
using TabTale;
using strange.extensions.signal.impl;
using TabTale.Zenmenia;

public class CakeStirrerHeavyControl : GameView
{
	[Inject]
	public CakeStepFinishedSingal m_FinishedSingal{ get; set; }//步骤完成时设置

	[Inject]
	public CakePlaneDestroySingal m_DestorySingal{ get; set; }//托盘裁切结束时发送事件

	[Inject]
	public DragGestureSignal m_dragGestureSignal { get; set; }//拖拽gesture



	[SerializeField]
	private Animation m_StirrerAnimation;//动画控制器

	[SerializeField]
	private Transform m_BowlTrans;//搅拌机最终托盘位置坐标

	[SerializeField]
	private Transform m_GuideTrans;//开关的手动指向坐标转换

	[SerializeField]
	private CakeSwitchControl m_Switch;//电源开关

	[SerializeField]
	private ParticleSystem m_Particle;//特效部分

	private CakePlantControl m_BowlControl;

	private CakeStirrerProcess m_Processbar;

	private CakeFlourControl m_FlourControl;

	private Coroutine m_ProcessCoroutine;

	private CCGuideManager m_Guide;

	private CakeGuide m_DragGuide;

	/// <summary>
	/// Previous progress value, starting at 0, used by OnProcessChanged to detect threshold
	/// crossings.
	/// </summary>
	private float m_CurPersent;

	/// <summary>
	/// True only while the current drag began on the bowl collider.
	/// </summary>
	private bool m_InDrag;

	public static CakeStirrerHeavyControl Create()
	{
        // Loads the heavy mixer prefab without a parent.
        var go = CCLoad.Load<CakeStirrerHeavyControl>("stirrer/cake_stirrer_heavy" );

        return go;
	}

	protected override void RemoveListeners()
	{
		base.RemoveListeners();
		// The drag listener is added in PlayInit and normally removed once the drag succeeds;
		// removing it here covers teardown before that.
		m_dragGestureSignal.RemoveListener(OnDrag);
	}

	/// <summary>
	/// 初始化控制器
	/// </summary>
	/// <param name="control">Control.</param>
	public void SetFlourControl(CakeFlourControl control,CakePlantControl bowcontrol)
	{
		m_FlourControl = control;
		m_BowlControl = bowcontrol;
	}


	/// <summary>
	/// 进入重型打蛋机状态
	/// </summary>
	public void Play()
	{
		StartCoroutine(PlayInit());
		// Only the strawberry-vanilla cupcake switches the batter to white here.
		if(GameData.Instance.CurRecipeItemId == RecipeItemId.CupCake_StrawberryVanila)
			m_FlourControl.SetColor(CakeColorType.White);
	}

	/// <summary>
	/// 显示动画
	/// </summary>
	/// <returns>The init.</returns>
	private IEnumerator PlayInit()
	{
		// The bowl move is not awaited. It runs alongside the half-second camera move that
		// follows.
		LeanTween.move(m_BowlControl.gameObject, new Vector3(-1.422f, 0, -0.685f),0.3f);

        yield return CCTool.MoveGameobject(Camera.main.gameObject, new Vector3(-1.608f, 0.484f, 0.011f),
            new Vector3(25.73f, 180, 0), 0.5f,null, LeanTweenType.linear);

        yield return new WaitForSeconds(0.3f);
        yield return m_StirrerAnimation.WaitForPlay("open_up");
        // Drags are accepted only after the mixer has finished opening.
        m_dragGestureSignal.AddListener(OnDrag);
		m_DragGuide = CakeGuide.Create();
		// The bowl collider's scene position is converted to UI space so the arrow sits over the
		// bowl.
		Vector3 UI_pos = CCTool.GetSceneToUIWorldPos(m_BowlControl.m_BowCollider.transform.position);
		m_DragGuide.ShowDragGuide(UI_pos,GuideArrowType.Right);
	}

	/// <summary>
	/// 电动制作蛋糕
	/// </summary>
	/// <returns>The mechine.</returns>
	private IEnumerator PlayMechine()
	{
		LeanTween.move(Camera.main.gameObject, new Vector3(-1.6774f,0.484f,0.011f),0.5f);
		// Camera and bowl move together over 0.5 s, and the following wait covers both.
		LeanTween.move(m_BowlControl.gameObject, m_BowlTrans.position,0.5f);
		yield return new WaitForSeconds(0.5f);
		yield return  m_StirrerAnimation.WaitForPlay("close_down");
		// The bar is created before rotation starts so it is already on screen at zero.
		ShowProgress();
		// The switch touch guide is placed at the scene transform converted to UI space; rotation
		// starts only after the switch-on animation.
		Vector3 pos_ui = CCTool.GetSceneToUIWorldPos(m_GuideTrans.position);
		GameMainController.Guide.ShowTouch(pos_ui,()=>{
			GameMainController.Guide.Hide();
			CCSound.Play(GameAudioType.Cake_Heavy_TurnOn);
			m_Switch.PlayOn(()=>{
        		this.StartCoroutine(PlayRotate());
        	});
        });
	}

	/// <summary>
	/// 显示进度条
	/// </summary>
	private void ShowProgress()
	{
		m_Processbar = CakeStirrerProcess.Create();
		m_Processbar.onFinished = OnProcessFinished;
		m_Processbar.onScoreChanged =  OnProcessChanged;
	}

	/// <summary>
	/// 播放旋转动画
	/// </summary>
	/// <returns>The rotate.</returns>
	private IEnumerator PlayRotate()
	{
		// Progress starts counting as soon as this runs, without waiting for the rotate_start
		// animation.
		m_ProcessCoroutine = StartCoroutine(UpdateProcess());
		m_FlourControl.PlayRotate();
		m_BowlControl.PlayBowlShake();
		CCSound.Play(GameAudioType.Cake_Heavy_Loop);
		yield return m_StirrerAnimation.WaitForPlay("rotate_start");
		// rotate_loop and the particles begin only after rotate_start finishes.
		m_StirrerAnimation.Play("rotate_loop");
		m_Particle.Play();
	}

	/// <summary>
	/// 搅拌进度更新
	/// </summary>
	/// <returns>The process.</returns>
	private IEnumerator UpdateProcess()
	{
		while (true)
		{
			// Fixed increment per frame, independent of input. The loop runs until
			// OnProcessFinished stops it.
			m_Processbar.AddPersent(0.008f);//进度条进度跟新
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// 进度改变改变纹理
	/// </summary>
	/// <param name="persent">Persent.</param>
	private void OnProcessChanged(float persent)
	{
		float lastPersent = m_CurPersent;
		m_CurPersent = persent;
		// At most one texture is applied per call, checked from the lowest threshold up. For
		// example, a move from 0.84 to 0.86 sets texture 4.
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
	/// 进度完成
	/// </summary>
	private void OnProcessFinished()
	{
		// PlayRotate assigns the handle before progress can advance, so it is set by the time the
		// bar fills.
		StopCoroutine(m_ProcessCoroutine);
		Vector3 pos_ui = CCTool.GetSceneToUIWorldPos(m_GuideTrans.position);
		GameMainController.Guide.ShowTouch(pos_ui,()=>{
			GameMainController.Guide.Hide();
			CCSound.Play(GameAudioType.Cake_Heavy_TurnOff);
			m_Switch.PlayOff(()=>{
				this.StartCoroutine(PlayEnd());
			});
		});
	}

	/// <summary>
	/// 搅拌时动画播放结束
	/// </summary>
	/// <returns>The end.</returns>
	private IEnumerator PlayEnd()
	{
		// Effects, rotation and shake stop before the closing animation plays.
		m_Particle.Stop();
		m_FlourControl.StopRotate();
		m_BowlControl.StopBowlShake();
		yield return  m_StirrerAnimation.WaitForPlay("rotate_end");
		yield return new WaitForSeconds(1.0f);
		m_Processbar.Hide();
		// Listeners receive Mix_Heavy one second after rotate_end finishes.
		m_FinishedSingal.Dispatch(CakeStep.Mix_Heavy);
		yield return new WaitForSeconds(0.5f);
		m_DestorySingal.Dispatch();
		Destroy(gameObject);
	}

	/// <summary>
	/// Dr响应
	/// </summary>
	/// <param name="pDragGesture"></param>
	protected virtual void OnDrag( DragGesture pDragGesture)
	{
		switch(pDragGesture.Phase)
		{
		case ContinuousGesturePhase.Started:
			// Only a drag that starts on the bowl collider can trigger the move.
			m_InDrag = CCCollider.IsTouchCollider(Camera.main,m_BowlControl.m_BowCollider);
			if(m_InDrag)
				m_DragGuide.SetDragPress(true);
			break;
		case ContinuousGesturePhase.Updated:
			// Requires more than 100 units of total rightward movement. A leftward or short drag
			// does nothing.
			if(m_InDrag && pDragGesture.TotalMove.x > 100f)//往右滑动超过一定距离时
			{
				// Unsubscribing first keeps later Updated or Ended events from starting the
				// sequence twice or touching the destroyed guide.
				m_dragGestureSignal.RemoveListener(OnDrag);
				Destroy(m_DragGuide.gameObject);
				StartCoroutine ( PlayMechine());
			}
			break;
		case ContinuousGesturePhase.Ended:
			// Releases the guide's pressed look when a bowl drag ends without reaching the
			// threshold.
			if(m_InDrag)
				m_DragGuide.SetDragPress(false);
			break;
		}
	}
}
