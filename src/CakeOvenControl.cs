/*
 * Runs the baking step as a chain of coroutines and callbacks. Play moves the camera, and a
 * downward drag opens the oven so the one or two trays loaded in ShowOpenGuide can slide in. An
 * upward drag closes it, and a tap on the switch starts the countdown and baking animation under a
 * fading overlay. A final downward drag reopens the door so the trays can be taken out, then the
 * door closes and CakeStep.Baking is dispatched. m_Step selects the drag handler, m_DragEnable
 * blocks input between phases, and the tray callbacks count arrivals against m_layer.
 */
using UnityEngine;
using System.Collections;
using TabTale;
using UnityEngine.UI;
using TabTale.Zenmenia;
using System.Collections.Generic;

public class CakeOvenControl : GameView
{
	[SerializeField]
	private Animation m_Animaiton_Oven;
	[SerializeField]
	private CakeSwitchControl m_SwitchControl;
	[SerializeField]
	private Text m_TimeText;
	[SerializeField]
	private MeshRenderer m_CameraRender;
	[SerializeField]
	private Collider m_Collider_Open;
	[SerializeField]
	private Collider m_Collider_Close;
	[SerializeField]
	private Transform m_SwitchTrans;
	[SerializeField]
	private Transform m_CameraInit;
	[SerializeField]
	private Transform m_CameraOpen;
	[SerializeField]
	private Transform m_CameraOven;
	[SerializeField]
	private Transform m_CameraOff;
	[SerializeField]
	private Transform m_CameraSwitch;
	[SerializeField]
	private Transform m_CameraMiddle;

	private bool m_DragEnable = true;
	private CakeShapeType m_ShapeType = CakeShapeType.Ball;
	/// <summary>
	/// Tray count, overwritten by Play; only values 1 and 2 have branches in the tray callbacks.
	/// </summary>
	private int m_layer = 2;
	private CakeOvenStep m_Step = CakeOvenStep.None;

	private CakeGuide m_Guide;

	private CakeBakingControl m_BakingControl_01;
	private CakeBakingControl m_BakingControl_02;
	private bool m_InDragCollider;

	private int m_PlantInCount;
	private int m_PlantOutCount;

	enum CakeOvenStep
	{
		None,
		Open,
		MovePlantIn,
		Close,
		Baking,
		End
	}

	private Coroutine m_TimeCoroutine;

	[Inject]
	public DragGestureSignal m_dragGestureSignal
	{ get; set; }

	[Inject]
	public CakeStepFinishedSingal m_finishedSingal
	{ get; set; }

	protected override void AddListeners ()
	{
		base.AddListeners ();
	}

	protected override void RemoveListeners ()
	{
		base.RemoveListeners ();
		m_dragGestureSignal.RemoveListener (OnDrag);
	}

	protected override void Awake ()
	{
		base.Awake ();
		// The overlay starts transparent and hidden; PlayOven fades it in and out.
		m_CameraRender.material.SetMaterialAlpha (0);
		m_CameraRender.gameObject.SetActive (false);

		m_TimeText.text = "00:15";
			
	}

	/// <summary>
	/// Steps None, MovePlantIn and Baking ignore drags, as does any moment with m_DragEnable false.
	/// </summary>
	void OnDrag (DragGesture pDragGesture)
	{
		if (!m_DragEnable)
			return;

		if (m_Step == CakeOvenStep.Open) {
			OnDragOpen (pDragGesture);
		} else if (m_Step == CakeOvenStep.Close) {
			OnDragClose (pDragGesture);
		} else if (m_Step == CakeOvenStep.End) {
			OnDragEnd (pDragGesture);
		}
	}

	/// <summary>
	/// Records shape and tray count; after the 1 s camera move, ShowOpenGuide runs, and only there
	/// does drag listening begin.
	/// </summary>
	public void Play (CakeShapeType shape, int layer)
	{
		m_ShapeType = shape;
		m_layer = layer;

		//移动相机
		StartCoroutine (
			CCTool.MoveGameobject (Camera.main.gameObject,
				m_CameraInit,
				1,
				ShowOpenGuide,
				LeanTweenType.linear
			)
		);
	}

    [Inject]
    public GameData gameData { get; set; }
	void ShowOpenGuide ()
	{
		m_dragGestureSignal.AddListener (OnDrag);
		m_DragEnable = true;
		m_Step = CakeOvenStep.Open;

		m_Guide = CakeGuide.Create (null);

		//设置提示位置
		Vector3 pDragPos = CCTool.GetSceneToUIWorldPos (
			                   m_Collider_Open.transform.position
		                   );
		m_Guide.ShowDragGuide (pDragPos, GuideArrowType.Down);

		//打开优盘
		string temp = m_ShapeType.GetBakingPrefabsName (1);
		// Tray 1 uses prefab index 1; the second tray uses index m_layer, that is 2.
		m_BakingControl_01 = CCLoad.Load<CakeBakingControl> (
			temp,
			transform
		);
		// For this one prefab, a cake model is loaded into every cup slot, named from
		// gameData.getCupIndex for that slot and placed at the slot's local origin.
		if (temp == "oven/cake_oven_cupcake_01") {
			GameObject model = null;
			CupCakeOverDecoration d = m_BakingControl_01.GetComponent<CupCakeOverDecoration > ();
			for (int i = 0; i < d.mCupCakes.Length; i++) {
				model = CCLoad.LoadGameObject (
					"cupcake/cake@baking_cupcake_cake_0" + gameData.getCupIndex (i), d.mCupCakes [i].transform, true);
				model.transform.localPosition = Vector3.zero;
			}
		}
		// Both trays share these callbacks, so arrivals and departures are counted in
		// m_PlantInCount and m_PlantOutCount rather than per tray.
		m_BakingControl_01.onInFinished = OnPlantInFinished;
		m_BakingControl_01.onOutFinished = OnPlantOutFinished;

		//如果为双层优盘
		if (m_layer > 1) {
			m_BakingControl_02 = CCLoad.Load<CakeBakingControl> (
				m_ShapeType.GetBakingPrefabsName (m_layer),
				transform
			);
			m_BakingControl_02.onInFinished = OnPlantInFinished;
			m_BakingControl_02.onOutFinished = OnPlantOutFinished;
		}
	}

	void OnDragOpen (DragGesture pDragGesture)
	{
		switch (pDragGesture.Phase) {
		case ContinuousGesturePhase.Started:
			break;
		case ContinuousGesturePhase.Updated:
			// A cumulative downward drag past 40 opens the door. PlayReady moves m_Step off Open
			// and disables drags at once, so later updates of the same gesture do not start it
			// again.
			if (pDragGesture.TotalMove.y < -40) {
				StartCoroutine (PlayReady ());
			}
			break;
		case ContinuousGesturePhase.Finished:
			break;
		}
	}

	IEnumerator PlayReady ()
	{
		m_Step = CakeOvenStep.MovePlantIn;		
		m_DragEnable = false;
		m_Guide.Stop ();

		//移动相机
		StartCoroutine (
			CCTool.MoveGameobject (Camera.main.gameObject,
				m_CameraOpen,
				0.5f,
				null,
				LeanTweenType.linear
			)
		);

		CCSound.Play (GameAudioType.Cake_Oven_Open);
		//播放动画
		yield return m_Animaiton_Oven.WaitForPlay ("open");

		//播放提示
		CCSound.Play (GameAudioType.Cake_Oven_Plant_MoveIn);
		yield return m_BakingControl_01.Move.WaitForPlay ("ready");

		m_BakingControl_01.ShowInGuide ();
		// Reset so each opening counts tray arrivals from zero.
		m_PlantInCount = 0;
	}

	IEnumerator MovePlantIn02 ()
	{
		CCSound.Play (GameAudioType.Cake_Oven_Plant_MoveIn);
		yield return m_BakingControl_02.Move.WaitForPlay ("ready");
		m_BakingControl_02.ShowInGuide ();
	}

	/// <summary>
	/// With one tray, the first arrival enables the close drag; with two, the first arrival brings
	/// in tray 2 and the second enables closing.
	/// </summary>
	void OnPlantInFinished ()
	{
		m_PlantInCount ++;
		if (m_layer == 1) {
			m_Step = CakeOvenStep.Close;
			m_DragEnable = true;

			Vector3 pDragPos = CCTool.GetSceneToUIWorldPos (
				                   m_Collider_Close.transform.position
			                   );
			m_Guide.ShowDragGuide (pDragPos, GuideArrowType.Up);
		} else if (m_layer == 2) {
			if (m_PlantInCount == 2) {
				m_Step = CakeOvenStep.Close;
				m_DragEnable = true;

				Vector3 pDragPos = CCTool.GetSceneToUIWorldPos (
					                   m_Collider_Close.transform.position
				                   );
				m_Guide.ShowDragGuide (pDragPos, GuideArrowType.Up);
			} else {
				StartCoroutine (MovePlantIn02 ());
			}
		}
	}

	void OnDragClose (DragGesture pDragGesture)
	{
		switch (pDragGesture.Phase) {
		case ContinuousGesturePhase.Started:
			break;
		case ContinuousGesturePhase.Updated:
			// Closing needs more than 40 upward; PlayClose clears m_Step and disables drags at
			// once for the same reason as PlayReady.
			if (pDragGesture.TotalMove.y > 40) {
				StartCoroutine (PlayClose ());
			}
			break;
		case ContinuousGesturePhase.Finished:
			break;
		}
	}

	IEnumerator PlayClose ()
	{
		m_Step = CakeOvenStep.None;		
		m_DragEnable = false;
		m_Guide.Stop ();

		CCSound.Play (GameAudioType.Cake_Oven_Close);
		//播放动画
		yield return m_Animaiton_Oven.WaitForPlay ("close");

		//调整相机精度
		Camera.main.nearClipPlane = 0.2f;

		//转到开关 开始烘培
		StartCoroutine (SwitchOn ());

	}

	IEnumerator SwitchOn ()
	{
		yield return CCTool.MoveGameobject (Camera.main.gameObject,
			m_CameraSwitch,
			0.8f,
			null,
			LeanTweenType.linear
		);

		// On tap, the countdown starts, the hint hides and the switch animates; only the switch's
		// completion callback plays the turn-on sound and starts PlayOven.
		GameMainController.Guide.ShowTouch (
			CCTool.GetSceneToUIWorldPos (m_SwitchTrans.position),
			delegate {
				
				PlayTime ();

				GameMainController.Guide.Hide ();

				m_SwitchControl.PlayOn (delegate {
					CCSound.Play (GameAudioType.Cake_Oven_TurnOn);
					StartCoroutine (PlayOven ());
				});

			}
		);

	}

	IEnumerator PlayOven ()
	{
		yield return new WaitForSeconds (1);

		//相机中间
		yield return CCTool.MoveGameobject (Camera.main.gameObject,
			m_CameraMiddle,
			0.8f,
			null,
			LeanTweenType.linear
		);

		//相机移动到烤箱
		yield return CCTool.MoveGameobject (Camera.main.gameObject,
			m_CameraOven,
			0.8f,
			null,
			LeanTweenType.linear
		);

		//播放工作环境音效
		CCSound.Play (gameObject, GameAudioType.Cake_Oven_Work, true);

		//显示打开优盘烘培动画
		GetComponentInChildren<CakeBakingItem> ().Play ();

		m_BakingControl_01.PlayBaking ();
		if (m_layer > 1) {
			m_BakingControl_02.PlayBaking ();
		}

		//开始烘培动作
		m_CameraRender.gameObject.SetActive (true);
		// Fades the overlay alpha from 0 to 100/255 over 1 s; the same range is reversed later.
		LeanTween.value (gameObject,
			(alpha) => {
				m_CameraRender.material.SetMaterialAlpha (alpha);
			},
			0,
			100.0f / 255,
			1
		);

		float length = m_Animaiton_Oven.GetClipLength ("baking");
		m_Animaiton_Oven.Play ("baking");
		// StopTime fires 1 s before the baking clip ends. Example: with a 5 s clip, StopTime runs
		// at 4 s, the fade-out starts at 6 s, and the overlay hides and PlayOpen starts at 8 s.
		yield return new WaitForSeconds (length - 1);

		StopTime ();

		yield return new WaitForSeconds (1);

		yield return new WaitForSeconds (1);

		LeanTween.value (gameObject,
			(alpha) => {
			m_CameraRender.material.SetMaterialAlpha (alpha);
		},
			100.0f / 255,
			0,
			1);


		yield return new WaitForSeconds (2);

		m_CameraRender.gameObject.SetActive (false);

		StartCoroutine (PlayOpen ());
	}

	/// <summary>
	/// Routes the camera through the middle point to the switch, waits for a tap there, turns the
	/// switch off, then runs PlayOpen.
	/// </summary>
	IEnumerator SwitchOff ()
	{
		yield return CCTool.MoveGameobject (Camera.main.gameObject,
			m_CameraMiddle,
			0.8f,
			null,
			LeanTweenType.linear
		);

		yield return CCTool.MoveGameobject (Camera.main.gameObject,
			m_CameraSwitch,
			0.5f,
			null,
			LeanTweenType.linear
		);

		GameMainController.Guide.ShowTouch (
			CCTool.GetSceneToUIWorldPos (m_SwitchTrans.position),
			delegate {
				
				GameMainController.Guide.Hide ();

				m_SwitchControl.PlayOff (delegate {
					StartCoroutine (PlayOpen ());
				});

			}
		);

	}

	IEnumerator PlayOpen ()
	{
		yield return CCTool.MoveGameobject (Camera.main.gameObject,
			m_CameraOff,
			0.8f,
			null,
			LeanTweenType.linear
		);

		Vector3 ui_pos = CCTool.GetSceneToUIWorldPos (m_Collider_Open.transform.position);
		m_Guide.ShowDragGuide (ui_pos, GuideArrowType.Down);

		// Setting End makes the next qualifying drag run OnDragEnd.
		m_Step = CakeOvenStep.End;
		m_DragEnable = true;


	}

	void OnDragEnd (DragGesture pDragGesture)
	{
		switch (pDragGesture.Phase) {
		case ContinuousGesturePhase.Started:
			break;
		case ContinuousGesturePhase.Updated:
			if (pDragGesture.TotalMove.y < -40) {
				StartCoroutine (PlayEnd ());
			}
			break;
		case ContinuousGesturePhase.Finished:
			break;
		}
	}

	IEnumerator PlayEnd ()
	{
		m_BakingControl_01.ShowParticle ();
		if (m_layer > 1) {
			m_BakingControl_02.ShowParticle ();
		}


		// m_Step stays End, so from here only this flag blocks repeat drags.
		m_DragEnable = false;
		m_Guide.Stop ();
		m_PlantOutCount = 0;

		//移动相机
		StartCoroutine (
			CCTool.MoveGameobject (Camera.main.gameObject,
				m_CameraOpen,
				0.5f,
				null,
				LeanTweenType.linear
			)
		);

		CCSound.Play (GameAudioType.Cake_Oven_Open);

		//播放动画
		yield return m_Animaiton_Oven.WaitForPlay ("end");

		// Only tray 1 gets its out-guide here; OnPlantOutFinished shows tray 2's after tray 1 is
		// out.
		m_BakingControl_01.ShowOutGuide ();


	}

	IEnumerator PlayDestory ()
	{
		yield return new WaitForSeconds (0.5f);

		// Trays leave in reverse of their arrival order, tray 2 first.
		if (m_layer == 2) {
			yield return m_BakingControl_02.MoveAway ();
			yield return m_BakingControl_01.MoveAway ();

			m_BakingControl_01.gameObject.SetActive (false);
			m_BakingControl_02.gameObject.SetActive (false);
		} else {
			yield return m_BakingControl_01.MoveAway ();
			m_BakingControl_01.gameObject.SetActive (false);
		}

		CCSound.Play (GameAudioType.Cake_Oven_Close);
		//播放动画
		yield return m_Animaiton_Oven.WaitForPlay ("close");

		// Dispatched before the trays are destroyed.
		m_finishedSingal.Dispatch (CakeStep.Baking);

		Destroy (m_BakingControl_01.gameObject);
		if (m_layer > 1) {
			Destroy (m_BakingControl_02.gameObject);
		}
	}

	void OnPlantOutFinished ()
	{
		m_PlantOutCount ++;
		if (m_layer == 1) {
			StartCoroutine (PlayDestory ());
		} else if (m_layer == 2) {
			if (m_PlantOutCount == 2) {
				StartCoroutine (PlayDestory ());
			} else {
				m_BakingControl_02.ShowOutGuide ();
			}
		}
	}

	/// <summary>
	/// Counts down from 15 every 0.8 s while the value is at least 10, so it shows 14 down to 09
	/// (six ticks, about 4.8 s) and then jumps straight to 00:00; D2 keeps two digits.
	/// </summary>
	IEnumerator PlayTimeCoroutine ()
	{
		int count = 15;
		m_TimeText.text = string.Format ("00:{0:D2}", count);
		while (count >= 10) {
			yield return new WaitForSeconds (0.8f);
			count--;
			m_TimeText.text = string.Format ("00:{0:D2}", count);
		}
		m_TimeText.text = "00:00";
	}

	void PlayTime ()
	{
		StartCoroutine (PlayTimeCoroutine ());
	}

	/// <summary>
	/// Calls CCSound.Stop on this object, where PlayOven started the looping work sound, then
	/// forces 00:00 and flips the switch off with no follow-up callback.
	/// </summary>
	void StopTime ()
	{
		CCSound.Stop (gameObject);
		CCSound.Play (GameAudioType.Cake_Oven_TimeUp);
		m_TimeText.text = "00:00";
		m_SwitchControl.PlayOff (null);
	}

}
