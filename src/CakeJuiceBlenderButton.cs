/*
 * Runs the juice-making step: a drag button spawns a manual or electric juicer and releases it
 * into place, panels slide in and out behind an input-blocking mask, and the juicer or glass views
 * carry the step to its end. The electric juicer drops in, opens, pours each bowl or milk from the
 * juice list one after another, closes, then waits for a press on its switch. The glass view moves
 * the camera and an extruder over four pours in turn, and each accepted tap plays one pour. After
 * the fourth pour it dispatches the finished signal and destroys itself. The manual control turns
 * a handle toward the pointer and fires onRotate on clockwise moves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using strange.extensions.signal.impl;
using TabTale;
using TabTale.Zenmenia;

/// <summary>
/// Drag source for one juicer type. Drag start hides the icon and spawns the matching juicer, which
/// then follows the pointer. If the drag ends before the pointer passes m_EndPos.x, the icon comes
/// back and the juicer is destroyed.
/// </summary>
public class CakeJuiceBlenderButton : CCDragButton
{
	[SerializeField]
	private CakeMakeType m_Type;
	private Image m_Icon;
	/// <summary>
	/// Set once in Move when the threshold is crossed. After that, move and end events are ignored,
	/// so the juicer is kept and the icon stays hidden.
	/// </summary>
	private bool m_Finished;

	private CakeJuiceControl m_JuiceControl;
	/// <summary>
	/// Its z is the plane the pointer ray is cut against, its x is the finish threshold, and the
	/// full vector is the tween target.
	/// </summary>
	private Vector3 m_EndPos = new Vector3(-0.95f,-0.007f,-0.7f);

	/// <summary>
	/// Defaults to an empty lambda so it can be invoked before anything is assigned.
	/// </summary>
	public System.Action onFinished = ()=>{};


	protected override void Start()
	{
		base.Start();
		m_Icon = GetComponent<Image>();
	}
	protected override void OnCCDragStart(PointerEventData eventData)
	{
		base.OnCCDragStart(eventData);
		m_Icon.enabled = false;
		if(m_Type == CakeMakeType.Manual)
		{
			m_JuiceControl = CakeJuiceControl.CreateManual();
		}
		else
		{
			m_JuiceControl = CakeJuiceControl.CreateElectric();
		}
		// Positions the new juicer under the pointer at once, not on the next move event.
		Move();
	}


	protected override void OnCCDragMove(PointerEventData eventData)
	{
		base.OnCCDragMove(eventData);
		// Once finished, the tween owns the position. Calling Move again would fight it and could
		// start another tween.
		if(m_Finished)
		{
			return;
		}
		Move();
	}

	protected override void OnCCDragEnd(PointerEventData eventData)
	{
		base.OnCCDragEnd(eventData);
		if(m_Finished)
		{
			return;
		}
		m_Icon.enabled = true;
		// Removes the juicer made in OnCCDragStart, so the next drag creates a fresh one.
		GameObject.Destroy(m_JuiceControl.gameObject);
	}

	void Move()
	{
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// Distance along the ray to the plane z = m_EndPos.z. Example: origin z -2 and direction z
		// 0.5 give (-0.7 - -2) / 0.5 = 2.6, a point at z -0.7.
		float dis = (m_EndPos.z - ray.origin.z) / ray.direction.z;
		Vector3 pos = ray.GetPoint(dis) + new Vector3(0,-0.1f,0);
		// The juicer is held 0.1 below the pointer and clamped so it never goes below y = 0.
		if(pos.y < 0)
		{
			pos.y = 0;
		}
		m_JuiceControl.transform.position = pos;
		if(pos.x > m_EndPos.x)
        {
            // The flags are set before the 0.3 s tween so events during it return early. On
            // completion the juicer plays with m_Type, the drag stops, and the listener is told.
            BackAnimation = false;
			m_Finished = true;
			LeanTween.move(m_JuiceControl.gameObject,m_EndPos,0.3f).setOnComplete(()=>
				{
					m_JuiceControl.Play(m_Type);
					StopDrag();
					onFinished();
				});
		}
	}
}

/// <summary>
/// Blender selection panel. Awake parks the right panel at local x 200. Start slides it to 0 after
/// the camera move, and the mask is only lifted once it arrives.
/// </summary>
public class CakeJuiceBlenderControl : GameView
{
	[Inject]
	public CakePlaneDestroySingal m_PlaneDestroySignal{get;set;}

	public static CakeJuiceBlenderControl Create()
	{
		CakeJuiceBlenderControl control = CCLoad.Load<CakeJuiceBlenderControl>("juice/cake_juice_blender_ui",GameMainController.UICamera.transform);
		return control;
	}
	[SerializeField]
	private GameObject m_RightUI;
	[SerializeField]
	private GameObject m_Mask;
	[SerializeField]
	private CakeJuiceBlenderButton m_MechineryButton;
	[SerializeField]
	private CakeJuiceBlenderButton m_ManualButton;

	protected override void Awake ()
	{
		base.Awake ();
		GetComponent<Canvas>().worldCamera = GameMainController.UICamera;
		m_RightUI.transform.SetLocal_X(200);
		// Dispatched on every creation, during Awake and so before Start.
		m_PlaneDestroySignal.Dispatch();
	}

	protected override void Start()
	{
		base.Start();
		// Either button finishing runs the same exit path.
		m_ManualButton.onFinished = OnFinished;
		m_MechineryButton.onFinished = OnFinished;
		m_Mask.SetActive(true);
		StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject,new Vector3(-0.951f,0.460f,0),new Vector3(23.8f,180,0),0.5f,()=>{
			LeanTween.moveLocalX(m_RightUI,0,0.3f).setOnComplete(()=>
				{
					m_Mask.SetActive(false);
				});
		}));
	}

	/// <summary>
	/// Keeps the mask on, slides the panel back to 200, then destroys this whole view when the 0.3
	/// s tween completes.
	/// </summary>
	void OnFinished()
	{
		m_Mask.SetActive(true);
		LeanTween.moveLocalX(m_RightUI,200,0.3f).setOnComplete(()=>
			{
				Destroy(gameObject);
			});
	}

	public void Hide()
	{
		m_Mask.SetActive(true);
		// Cancels any running slide first. setDestroyOnComplete destroys the panel object, not
		// this view.
		LeanTween.cancel(m_RightUI);
		LeanTween.moveLocalX(m_RightUI,200,0.3f).setDestroyOnComplete(true);
	}
}

/// <summary>
/// One ingredient bowl, with its prefab chosen by juice type. Play is a fixed 3.1 s script: move
/// 0.8, tilt 0.5, fall 1, lift 0.8.
/// </summary>
public class CakeJuiceBowl : MonoBehaviour
{
	public static CakeJuiceBowl Create(CakeJuiceType juicetype,Transform parent)
	{
		CakeJuiceBowl bowl = CCLoad.Load<CakeJuiceBowl>(juicetype.GetJuicePrefabsName(),parent);
		return bowl;
	}
	[SerializeField]
	private GameObject m_MoveObj;
	[SerializeField]
	private GameObject m_Bowl;
	[SerializeField]
	private GameObject m_PourRoot;

	public IEnumerator Play(Transform pourParent)
	{
		LeanTween.moveLocal(m_MoveObj,new Vector3(-0.04f,0.31f,0.006f),0.8f);
		yield return new WaitForSeconds(0.8f);
		LeanTween.rotateLocal(m_MoveObj,new Vector3(0,0,-130f),0.5f);
		yield return new WaitForSeconds(0.5f);
		// Contents fall freely for one second, then are frozen kinematic where they landed.
		SetGravityEnabel(true);
		CCSound.Play(GameAudioType.Cake_FruitMix_PutFriuit);
		yield return new WaitForSeconds(1);
		SetGravityEnabel(false);
		LeanTween.moveY(m_Bowl,m_MoveObj.transform.position.y + 0.2f,0.5f);
		yield return new WaitForSeconds(0.8f);
		Destroy(m_Bowl);
		// After the bowl is destroyed, the poured pieces are moved under pourParent so they go
		// with the juicer's fruit root.
		m_PourRoot.transform.parent = pourParent;
	}
	public void Hide()
	{
		m_PourRoot.SetActive(false);
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}
	/// <summary>
	/// Switches every rigidbody under m_PourRoot together: true makes them dynamic with gravity,
	/// false makes them kinematic without it.
	/// </summary>
	void SetGravityEnabel(bool enable)
	{
		Rigidbody[] rigidbodys = m_PourRoot.GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody rigidbody in rigidbodys)
		{
			if(enable)
			{
				rigidbody.isKinematic = false;
				rigidbody.useGravity = true;
			}
			else
			{
				rigidbody.isKinematic = true;
				rigidbody.useGravity = false;
			}
		}
	}
}

public class CakeJuiceGlassTag : MonoBehaviour 
{
	public static CakeJuiceGlassTag Create(int index)
	{
		
		// The index is formatted to two digits, so 3 loads "juice/cake@juice_cup_03".
		CakeJuiceGlassTag tag = CCLoad.Load<CakeJuiceGlassTag>(string.Format("juice/cake@juice_cup_{0:D2}",index),null);
		tag.Init();
		tag.gameObject.SetActive(false);
		return tag;
	}

	[SerializeField]
	private Transform m_Glass;

	private Vector3 m_Offset;

	public void Init()
	{
		// Stores the tag's offset from its glass. It stays a zero vector until Init runs.
		m_Offset = transform.position - m_Glass.position;
	}
	public Vector3 offset
	{
		get{return m_Offset;}
	}

	public void Play()
	{
		GetComponent<Animation>().Play ();
	}
}

/// <summary>
/// Manual juicer handle. After PlayInit, each drag update that moves re-aims m_RotateTrans at the
/// pointer. A clockwise step then advances the guide and fires onRotate, unless PlayEnd has run.
/// </summary>
public class JuiceManaualControl : GameView 
{
	[Inject]
	public DragGestureSignal m_dragGestureSignal { get; set; }

	public System.Action onRotate = ()=>{};

	[SerializeField]
	private Transform m_RotateTrans;
	/// <summary>
	/// Pointer point on the handle's z plane. m_LastPos holds the previous one and is copied just
	/// before Rotate replaces it.
	/// </summary>
	private Vector3 m_TowardPos;
	private Vector3 m_LastPos;
	private CakeGuide m_Guide;
	private enum RotateType
	{
		Null,
		Clockwise,
		Anticlockwise,
	}
	private bool m_Finished;

	protected override void RemoveListeners ()
	{
		base.RemoveListeners ();
		m_dragGestureSignal.RemoveListener (OnDrag);
	}

	/// <summary>
	/// Must run before any drag, since it subscribes OnDrag and creates the m_Guide used by OnDrag,
	/// PlayEnd and OnDestroy.
	/// </summary>
	public void PlayInit()
	{
		m_dragGestureSignal.AddListener (OnDrag);
		m_Guide = CakeGuide.Create();
		m_Guide.ShowRotateGuide(CCTool.GetSceneToUIWorldPos(m_RotateTrans.transform.position));
	}

	public void PlayEnd()
	{
		m_Finished = true;
		m_Guide.Stop();
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		Destroy(m_Guide.gameObject);
	}


	protected virtual void OnDrag(DragGesture pDragGesture)
	{
		switch (pDragGesture.Phase) {
		case ContinuousGesturePhase.Started:
			// Sets m_TowardPos from the press, so the first update compares against the press
			// point.
			Rotate();
			m_Guide.SetDragPress(true);
			m_Guide.SetLoopEnable(false);
			break;
		case ContinuousGesturePhase.Updated:
			
			// Moves of zero size are skipped, so m_LastPos is only overwritten by a real move.
			if(pDragGesture.DeltaMove.sqrMagnitude == 0)
			{
				break;
			}
			m_LastPos = m_TowardPos;
			Rotate();
			// After PlayEnd the handle still follows the pointer, but turns no longer count.
			if(m_Finished)
			{
				break;
			}
			if(GetRotateType(m_LastPos,m_TowardPos) == RotateType.Clockwise)
			{
				m_Guide.AddGuideFrame();
				onRotate.Invoke();				
			}
			break;
		case ContinuousGesturePhase.Ended:
			m_Guide.SetDragPress(false);
			m_Guide.SetLoopEnable(true);
			break;
		}
	}

	void Rotate()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		float dis = (m_RotateTrans.position.z - ray.origin.z) / ray.direction.z;
		m_TowardPos = ray.GetPoint(dis);
		// The forward axis points from the pointer toward the pivot, and the current up is kept.
		m_RotateTrans.rotation = Quaternion.LookRotation (m_RotateTrans.position - m_TowardPos,(m_RotateTrans.up));
	}

	RotateType GetRotateType(Vector3 last,Vector3 cur)
	{
		// Uses the sign of the cross product's z. Last (1,0,0) and current (0,1,0) give z = 1,
		// which is Clockwise. Zero, as with collinear points, counts as Anticlockwise.
		Vector3 lastVec = last - m_RotateTrans.position;
		Vector3 curVec = cur - m_RotateTrans.position;
		Vector3 cross = Vector3.Cross(lastVec,curVec);
		if(cross.z > 0)
		{
			return RotateType.Clockwise;
		}
		else
		{
			return RotateType.Anticlockwise;
		}
	}
}

public class CakeJuiceMilk : MonoBehaviour 
{
	public static CakeJuiceMilk Create(Transform parent)
	{
		CakeJuiceMilk milk = CCLoad.Load<CakeJuiceMilk>("juice/cake_juice_milk",parent);
		return milk;
	}

	[SerializeField]
	private GameObject m_Box;
	private Animation m_Animation;

	public IEnumerator Play(Transform rotate_root)
	{
		m_Animation = GetComponent<Animation>();
		// The sound runs alongside the animation: it starts 1 s in and is timed to 3.5666666 s.
		StartCoroutine(PlaySound());
		yield return m_Animation.WaitForPlay();
		m_Box.gameObject.SetActive(false);
		// Only the box is hidden. The poured milk is reparented to rotate with the fruit root.
		transform.parent = rotate_root;
	}
	IEnumerator PlaySound()
	{
		yield return new WaitForSeconds(1.0f);
		CCSound.PlayTimedSound(GameAudioType.Cake_Milk_Pour,3.5666666f);
	}
}

/// <summary>
/// Pouring view. Create loads a recipe-coloured overlay into the static m_CupCakeOver, which Start
/// reads and OnDestroy destroys and clears. Create must therefore precede Start.
/// </summary>
public class CakeJuiceGlassControl : GameView
{
	[Inject]
	public CakeJuiceGlassTouchSingal m_GlassTouchSingal { get; set; }

	public static CakeJuiceGlassControl Create()
	{
		if (GameData.Instance.CurRecipeItemId == RecipeItemId.Smoothie_StrawberryBanana) {
			m_CupCakeOver = CCLoad.LoadGameObject ("drink/drink_over_red", new Vector3 (-0.295f, 0, -0.675f));			
		}
		else if(GameData.Instance.CurRecipeItemId == RecipeItemId.Smoothie_MangoBanana){
			m_CupCakeOver = CCLoad.LoadGameObject ("drink/drink_over_yellow", new Vector3 (-0.295f, 0, -0.675f));
			
		}
		else if (GameData.Instance.CurRecipeItemId == RecipeItemId.Smoothie_AppleKiwi) {
			m_CupCakeOver = CCLoad.LoadGameObject("drink/drink_over_green", new Vector3(-0.295f, 0, -0.675f));
		}
		CakeJuiceGlassControl control = CCLoad.Load<CakeJuiceGlassControl> ("juice/cake_juiceglass_ui", GameMainController.UICamera.transform);
		return control;
	}

	protected override void AddListeners ()
	{
		base.AddListeners ();
		m_GlassTouchSingal.AddListener (OnGlassSelected);
	}

	protected override void RemoveListeners ()
	{
		base.RemoveListeners ();
		m_GlassTouchSingal.RemoveListener (OnGlassSelected);
	}

	[SerializeField]
	private GameObject m_RightUI;
	[SerializeField]
	private GameObject m_Mask;
	[SerializeField]
	private GameObject mFirstButton;

	private static GameObject m_CupCakeOver;
	private CupCakeOver m_CupCakeOverControl;
	private Vector3[] mCameraPos; 
	private Vector3[] mCameraRotate;
	/// <summary>
	/// Indexes mCameraPos, mCameraRotate and mCupCakePours. Values 0 to 3 are pours, and reaching 4
	/// ends the step.
	/// </summary>
	private int m_CurButterIndex;//当前加第几次黄油

	protected override void Awake ()
	{
		base.Awake ();
		GetComponent<Canvas>().worldCamera = GameMainController.UICamera;
		m_RightUI.transform.SetLocal_X(200);
		CakeJuiceGlassButton[] buttons = GetComponentsInChildren<CakeJuiceGlassButton>();
		foreach(CakeJuiceGlassButton button in buttons)
		{
			button.SetControl(this);
		}
	}
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		endButter();
		for (int i = 0; i < m_CupCakeOverControl.mCupCakePours.Length; i++) {
			m_CupCakeOverControl.mCupCakePours [i].deleteCupCakePour();
		}
		Destroy(m_CupCakeOver);
		// Cleared so a later Create starts without a stale reference.
		m_CupCakeOver = null;
	}
	IEnumerator init(){
		CCAction.Move (Camera.main.gameObject, new Vector3 (-0.333f, 0.4063f, -0.39f), 0.8f, LeanTweenType.linear);
		CCAction.RotateTo (Camera.main.gameObject, new Vector3 (53f, -180, 0), 0.8f, LeanTweenType.linear);
		yield return new WaitForSeconds (0.8f);
		LeanTween.cancel(m_RightUI);
		LeanTween.moveLocalX(m_RightUI,0,0.3f).setOnComplete(()=>{
			m_Mask.SetActive(false);
			GameMainController.Guide.ShowFinger(mFirstButton.transform.position,CCTool.GetSceneToUIWorldPos(m_CupCakeOverControl.mCupCakePours[0].transform.position),true);
		});
		// Filled in the same frame the panel starts sliding in, before the mask lifts, so the four
		// entries exist before any glass can be selected.
		mCameraPos = new Vector3[]{
			new Vector3(-0.298f,0.284f,-0.457f),
			new Vector3(-0.222f,0.271f,-0.392f),
			new Vector3(-0.298f,0.275f,-0.316f),
			new Vector3(-0.370f,0.275f,-0.388f),
		};
		mCameraRotate = new Vector3[]{
			new Vector3(30,-180,0),
			new Vector3(30,-180,0),
			new Vector3(30,-180,0),
			new Vector3(30,-180,0),
		};
	}
	protected override void Start ()
	{
		m_Mask.SetActive(true);
		m_CupCakeOverControl = m_CupCakeOver.GetComponent<CupCakeOver> ();
		m_BatterExtrude = GameObject.FindObjectOfType<DrinkJuicerExtrudeItem>();
		mBatterExtrudeCollider = m_BatterExtrude.GetComponentInChildren<Collider> ();
		// The extruder is found and its collider cached, then it stays hidden until a glass is
		// selected.
		m_BatterExtrude.gameObject.SetActive (false);
		StartCoroutine (init ());
	}

	/// <summary>
	/// Returns true only when every pour reports contents, and also true for an empty array.
	/// </summary>
	public bool isCupCakePourFinished ()
	{
		bool isFinised = true;
		for (int i = 0; i < m_CupCakeOverControl.mCupCakePours.Length; i++) {
			if(!m_CupCakeOverControl.mCupCakePours [i].isHaveCupCakePour ()){
				isFinised = false;
			}
		}
		return isFinised;
	}

	void OnGlassSelected()
	{
		// Slides the panel out, masks the UI and starts the first pour.
		LeanTween.moveLocalX(m_RightUI,200,0.3f);
		m_Mask.SetActive(true);
		initButter ();
	}
	public void Hide()
	{
		m_Mask.SetActive(true);
		// Hide and Show cancel the other slide first so the two tweens never overlap.
		LeanTween.cancel(m_RightUI);
		LeanTween.moveLocalX(m_RightUI,200,0.3f);
	}
	public void Show()
	{
		LeanTween.cancel(m_RightUI);
		LeanTween.moveLocalX(m_RightUI,0,0.3f);
	}
	[Inject]
	public DownEventSignal m_DownEventSignal{ get; set; }
	[Inject]
	public UpEventSignal m_UpEventSignal{ get; set; }
	[Inject]
	public CakeStepFinishedSingal m_FinishedSingal{get;set;}

	private DrinkJuicerExtrudeItem m_BatterExtrude;
	private Collider mBatterExtrudeCollider;
	/// 加奶油的帧数
	private int m_MaxFrame;
	/// 当前帧数
	private int m_Frame;
	/// 奶油动画的时长，秒
	private float m_Anilength;
	/// 允许点击
	private bool m_CanTap;
	/// 允许加奶油
	private bool m_CanPour;
	/// 当前动画播放时间
	private float mTime;

	//设置奶油初始值
	void initButter ()
	{
		// Listeners added here are removed in endButter, which also runs from OnDestroy.
		m_DownEventSignal.AddListener (OnDownEvent);
		m_UpEventSignal.AddListener (OnUpEvent);
		m_BatterExtrude.gameObject.SetActive (true);
		m_Frame = 0;
		m_CurButterIndex = 0;
		m_MaxFrame = (int)(m_Anilength*30);
		m_CanTap = false;
		m_CanPour = false;
		mTime = 0;

		StartCoroutine (changeButter ());
	}

	void endButter ()
	{
		m_DownEventSignal.RemoveListener (OnDownEvent);
		m_UpEventSignal.RemoveListener (OnUpEvent);
	}
	/// 按下事件
	void OnDownEvent (FingerDownEvent pDownEvent)
	{
		// A tap counts only once changeButter has enabled taps and the touch hits the extruder
		// collider. Clearing m_CanTap at once allows one tap per cup.
		if (m_CanTap && CCCollider.IsTouchCollider(Camera.main, mBatterExtrudeCollider)) {
			m_CanTap = false;
			GameMainController.Guide.Hide();
			StartCoroutine (playDropAni ());
		}

	}

	IEnumerator playDropAni(){
		m_BatterExtrude.playJuicesAni (m_CurButterIndex);
		m_CupCakeOverControl.mCupCakePours [m_CurButterIndex].gameObject.GetComponentInChildren<CakeCupcakePourItem> ().playBatterAni ();
		// The wait uses the extruder's clip length for this index, so the index advances only
		// after that pour finishes.
		yield return new WaitForSeconds (m_BatterExtrude.getBatterAniLength (m_CurButterIndex));
		m_CurButterIndex++;
		// Four pours match the four camera entries. Destroying the view then runs OnDestroy, which
		// cleans up the overlay.
		if (m_CurButterIndex >= 4) {
			m_FinishedSingal.Dispatch(CakeStep.Mix_Fruit);
			endButter ();
			Destroy (gameObject);
		} else {
			StartCoroutine (changeButter ());
		}
	}

	void OnUpEvent(FingerUpEvent pUpEvent)
	{
		if (m_CanTap) {
			m_CanPour = false;
		}
	}

	IEnumerator changeButter(){
		m_CanTap = false;
		// Taps are blocked for the 0.8 s while the camera and extruder move to the current pour.
		// The hand guide appears only for the first cup.
		CCAction.Move (Camera.main.gameObject, mCameraPos [m_CurButterIndex], 0.8f, LeanTweenType.linear);
		CCAction.RotateTo (Camera.main.gameObject, mCameraRotate [m_CurButterIndex], 0.8f, LeanTweenType.linear);
		LeanTween.move (m_BatterExtrude.gameObject, m_CupCakeOverControl.mCupCakePours [m_CurButterIndex].gameObject.transform.position, 0.8f);
		yield return new WaitForSeconds (0.8f);
		if(m_CurButterIndex == 0){
			GameMainController.Guide.ShowHandClick(CCTool.GetSceneToUIWorldPos(m_CupCakeOverControl.guideTrans.position));
		}
		mTime = 0;
		m_CanTap = true;
	}

	void Update()
	{
		if (m_CanPour) {
			m_Frame++;
			// Maps frames to animation time. With m_MaxFrame 60 and m_Anilength 2, frame 30 gives
			// 30 / 60 × 2 = 1 s.
			mTime = ((float)m_Frame) / ((float)m_MaxFrame) * m_Anilength;
			m_BatterExtrude.playJuicesAni (mTime);
			m_CupCakeOverControl.mCupCakePours [m_CurButterIndex].gameObject.GetComponentInChildren<CakeCupcakePourItem> ().playBatterAni (mTime);
			if (m_Frame >= m_MaxFrame) {
				m_CanPour = false;
				m_CurButterIndex++;
				m_Frame = 0;
				if (m_CurButterIndex >= 4) {
					m_FinishedSingal.Dispatch(CakeStep.Mix_Fruit);
					endButter ();
					Destroy (gameObject);
				} else {
					StartCoroutine (changeButter ());
				}
			}
		}
	}
}

public class CakeJuiceEletric : GameView
{
	/// <summary>
	/// Picks the juicer prefab by the current recipe and places the water on it. For any other
	/// recipe it returns null.
	/// </summary>
	public static CakeJuiceEletric Create()
	{
		if (GameData.Instance.CurRecipeItemId == RecipeItemId.Smoothie_MangoBanana) {
			CakeJuiceEletric juice = CCLoad.Load<CakeJuiceEletric>("juice/cake_juice_electric_yellow", null);
			juice.InitWater ();
			return juice;		
		}
		else if (GameData.Instance.CurRecipeItemId == RecipeItemId.Smoothie_StrawberryBanana) {
			CakeJuiceEletric juice = CCLoad.Load<CakeJuiceEletric>("juice/cake_juice_electric_red", null);
			juice.InitWater ();
			return juice;
		}
		else if (GameData.Instance.CurRecipeItemId == RecipeItemId.Smoothie_AppleKiwi) {
			CakeJuiceEletric juice = CCLoad.Load<CakeJuiceEletric>("juice/cake_juice_electric_green", null);
			juice.InitWater ();
			return juice;
		}

		return null;
	}

	[Inject]
	public CakeStepFinishedSingal m_FinishedSingal{get;set;}
	[Inject]
	public DownEventSignal m_DownEventSignal{get;set;}
	[Inject]
	public UpEventSignal m_UpEventSignal{get;set;}


	[SerializeField]
	private Animation m_JuicerMachine;
	[SerializeField]
	private GameObject m_RotateFruitRoot;
    [SerializeField]
    private Collider m_SwitchCollider;
	private CakeJuiceWaterControl m_WaterControl;
			

	/// <summary>
	/// True while the switch is held. m_InInitRotate stays true from Start until rotate_start ends,
	/// and presses during it are only recorded.
	/// </summary>
	private bool m_InPress;
	private bool m_InInitRotate;

	protected override void Awake ()
	{
		base.Awake ();
		// Raised 0.5 here so Start can lower it back to 0 as an entrance.
		m_JuicerMachine.transform.SetLocal_Y(0.5f);
	}

	public void InitWater()
	{
		// Borrows the scene's water control and places it at this juicer.
		m_WaterControl = FindObjectOfType<CakeStepControl>().waterControl;
		m_WaterControl.transform.position = this.transform.position;
	}



	protected override void AddListeners ()
	{
		base.AddListeners ();
		m_DownEventSignal.AddListener (OnPressDown);
		m_UpEventSignal.AddListener (OnPressUp);
	}

	protected override void RemoveListeners ()
	{
		base.RemoveListeners ();
		m_DownEventSignal.RemoveListener (OnPressDown);
		m_UpEventSignal.RemoveListener (OnPressUp);
	}

	
	protected override void Start ()
	{
		base.Start ();
		m_InInitRotate = true;
		LeanTween.moveLocalY (m_JuicerMachine.gameObject, 0, 0.8f).setOnComplete(()=>
			{
				StartCoroutine (InitPutFruit ());
			});
	}

	IEnumerator InitPutFruit()
	{
		yield return new WaitForSeconds (0.5f);
		// The sequence is open, pour every bowl, move the camera, close, then show the switch
		// guide.
		yield return m_JuicerMachine.WaitForPlay ("open");
		yield return new WaitForSeconds(0.5f);
		yield return PlayBowl ();
		yield return CCTool.MoveGameobject(Camera.main.gameObject,new Vector3(-0.955f,0.21f,0.012f),new Vector3(5.51f,180,0),0.3f);
		yield return m_JuicerMachine.WaitForPlay ("close");
		yield return new WaitForSeconds(0.2f);
		ShowSwitchGuide ();
	}

	void ShowSwitchGuide()
	{
        CCGuideManager guide = GameMainController.Guide;
		guide.ShowTouch (CCTool.GetSceneToUIWorldPos (m_SwitchCollider.transform.position),true);
		// Only a press (true) hides the guide and starts the rotation.
		guide.OnGuidePress = (bool enable) => {
			if(enable)
			{
				GameMainController.Guide.Hide();
				StartCoroutine(PlayElectricRotate());
			}
		};
	}

	IEnumerator PlayElectricRotate()
	{
		PlayRotateFruit ();
		m_WaterControl.transform.position = this.transform.position;
		m_WaterControl.gameObject.SetActive (true);
		m_WaterControl.PlayRotate ();
		yield return m_JuicerMachine.WaitForPlay ("rotate_start");
		m_InInitRotate = false;
		// After the start clip, a held switch keeps looping, otherwise it winds down.
		if(m_InPress)
		{
			m_JuicerMachine.Play("rotate_loop");
		}
		else
		{
			m_JuicerMachine.Play("rotate_end");
		}
        yield break;
	}

	void PlayEnd()
	{
		m_FinishedSingal.Dispatch (CakeStep.Mix_Fruit);
        m_WaterControl.gameObject.SetActive(false);
	}

	IEnumerator PlayBowl()
	{
		// A null list pours nothing. Otherwise each type is poured in order, each waiting for the
		// previous Play to finish, and milk uses its own prefab.
		List<CakeJuiceType> juicelist = CakeStepData.Instance.GetJuiceList();
		if(juicelist == null)
		{
			yield break;
		}
		foreach(var type in juicelist)
		{
			if(type == CakeJuiceType.Milk)
			{
				CakeJuiceMilk milk = CakeJuiceMilk.Create(transform);
				yield return milk.Play(m_RotateFruitRoot.transform);
			}
			else
			{
				CakeJuiceBowl bowl = CakeJuiceBowl.Create(type,transform);
				yield return bowl.Play(m_RotateFruitRoot.transform);
			}
		}

		yield break;
	}

	void PlayRotateFruit()
	{
		// The fruit makes one turn around world up while shrinking to half size in 0.5 s, then is
		// hidden.
		LeanTween.rotateAround(m_RotateFruitRoot,Vector3.up,-360,0.5f);
		LeanTween.scale (m_RotateFruitRoot, Vector3.one * 0.5f, 0.5f).setOnComplete (()=>{
			m_RotateFruitRoot.SetActive(false);
		});
	}

	void OnPressDown(FingerDownEvent pDownEvent)
	{
		// Repeated downs while held are ignored. m_InPress becomes true only if the press hits the
		// switch collider.
		if(m_InPress) return;
		m_InPress = CCCollider.IsTouchCollider(Camera.main,m_SwitchCollider);
		if(m_InInitRotate){
			return;
		}
		// Avoids restarting the loop clip while it is already playing.
		if(m_InPress && !m_JuicerMachine.IsPlaying("rotate_loop"))
		{
			m_JuicerMachine.Play("rotate_loop");
		}
	}

	void OnPressUp(FingerUpEvent pUpEvent)
	{
		// Any finger up clears the press. After the initial rotation it plays rotate_end, even if
		// the press missed the switch.
		m_InPress = false;
		if(m_InInitRotate){
			return;
		}
		m_JuicerMachine.Play("rotate_end");
	}
}
