/*
 * Runs the cake-decorating view. It loads the cake prefab under a rotating parent, swaps topper
 * and top-cream objects when item signals arrive, moves the main camera to a preset pose for each
 * decorating category, and turns finger drags into cake spin or camera tilt. The cake must be
 * loaded through initShape or SetShape before any call that reads m_CakeObject, m_ColorManager or
 * the other references InitCakeInfo fills. m_CurCameraAngle holds the tilt added by drags since
 * the last camera preset, and m_InMoveCamera blocks that tilt while a preset move is running. Drag
 * handlers are registered only by AddDragEvent and are removed in RemoveListeners.
 */
using UnityEngine;
using System;
using System.Collections;
using TabTale;
using System.Collections.Generic;
using TabTale.Zenmenia;
using UnityEngine.UI;

public class CakeControl : GameView
{
	[SerializeField]
	private Collider m_UICollider;
	[SerializeField]
	private CCRotate m_CakeRotate;
	[SerializeField]
	private Transform m_CameratRototate;
	[SerializeField]
	private GameObject m_CakeDown;
	[SerializeField]
	private MeshRenderer m_Base;
	[SerializeField]
	private CakeRotateGuide m_CakeRotateGuide;
	[SerializeField]
	private CakeRotateGuide m_CameraRotateGuide;
	[SerializeField]
	private Image m_RibbonIcon;
	[SerializeField]
	private PhotoCameraControl mCameraControl;

	/// <summary>
	/// The current cake instance, replaced by LoadShape; toppers, creams and particles are parented
	/// to it, so destroying it also destroys them.
	/// </summary>
	public GameObject m_CakeObject;
	
	private GameObject m_TopperObject;
	private GameObject m_TopCreamObject;
	private GameObject m_PhotoObject;
	private CakePattenControl m_PattenControl;
	private bool m_CameraRotateEnable;
	
	private Collider m_TopCollider;
	private GameObject m_CakePiece;
	private Cake3DControl m_Cake3DControl;

	/// <summary>
	/// Set by LoadShape so that initShape loads the default shape 1 only when no shape has been
	/// loaded yet.
	/// </summary>
	private bool InitCakeShape = false;
	/// <summary>
	/// All four indexes start at -1, so the first SetShape, SetTopper or SetTopCream call passes
	/// the "same index" check even for index 0.
	/// </summary>
	private int m_ShapeIndex = -1;
	private int m_TopIndex = -1;
	private int m_TopCreamIndex = -1;
	private int m_PhotoIndex = -1;
    private bool m_RotateEnable = true;
	private bool m_EnableTouch = true;
	private DragMoveType m_DragMoveType = DragMoveType.None;
	[SerializeField]
	private float m_MaxCameraAngle = 70f;
	private List<CakeColorControl> m_ColorControlList;

	private CakeColorManager m_ColorManager;
	private CakeRibbonControl m_RibbonControl;
	
	private bool m_RotateGuideEnable;
	private bool m_RotateCameraGuideEnable;

	[Inject]
	public DragGestureSignal	m_dragGestureSignal	 {get; set;}
	[Inject]
	public DownEventSignal m_DownEventSignal {get; set;}
	[Inject]
	public UpEventSignal m_UpEventSignal {get; set;}
	[Inject]
	public GameData gameData { get; set; }
	public int ShapeIndex { get { return m_ShapeIndex; } }
	public int TopIndex { get { return m_TopIndex; } }
	public int PhotoIndex { get { return m_PhotoIndex; } }
	public int TopCreamIndex { get { return m_TopCreamIndex; } }
	public bool EnableTouch { set { m_EnableTouch = value; } }

	/// <summary>
	/// Preset camera poses; MoveCamera uses them for recipes and scenes that have no inline
	/// override.
	/// </summary>
	private Vector3 m_CameraNormalPos = new Vector3(-0.848f, 0.348f, 1.536f);
	private Vector3 m_CameraNormalAngles = new Vector3(23.7f, -180, 0);

	private Vector3 m_CameraPhotoPos = new Vector3(-0.848f, 0.577f, 1.218f);
	private Vector3 m_CameraPhotoAngles = new Vector3(64f, -180, 0);

	private Vector3 m_CameraTopperPos = new Vector3(-0.848f, 0.478f, 1.650f);
	private Vector3 m_CameraTopperAngles = new Vector3(23.7f, -180, 0);

	private Vector3 m_Camera3DPos = new Vector3(-0.848f,  0.437f, 1.628f);
	private Vector3 m_Camera3DAngles = new Vector3(23.7f, -180, 0);
	private CakeDecorationCollider m_DecorationCollider;
	private CakeRibbonTag m_RibbonTag;
	/// <summary>
	/// Tilt in degrees added by vertical drags on top of the last preset pose; MoveCamera resets it
	/// to 0 because the preset becomes the new baseline.
	/// </summary>
	private float m_CurCameraAngle;
	private bool isUGUITouched;

	private CakeCategory m_Category;
	public bool InMove = false;
	private bool m_IsDragRotating;
	[Inject]
	public CakeItemSingal CakeItemSingal {get; set;}
	public GameObject CakePiect { 
		get { return m_CakePiece;} 
	}
	public GameObject CakeDown {
		get { return m_CakeDown;} 
	}
	public Cake3DControl Cake3DContorl{
		get { return m_Cake3DControl; }
	}
	public CakeRibbonControl RibbonControl { 
		get {return m_RibbonControl;} 
	}
	#region listening and dispose
	/// <summary>
	/// Only the item signal is subscribed here; gesture handlers stay off until AddDragEvent is
	/// called.
	/// </summary>
	protected override void AddListeners () 
	{
		base.AddListeners();
		this.CakeItemSingal.AddListener(SetItemInfo);
	}
	
	protected override void RemoveListeners () 
	{
		base.RemoveListeners();
		this.CakeItemSingal.RemoveListener(SetItemInfo);
		RemoveDragEvent();
	}
	#endregion
	#region open close
	public void AddDragEvent(){
		m_dragGestureSignal.AddListener(OnSceneDrag);
		m_DownEventSignal.AddListener(OnSceneDown);
		m_UpEventSignal.AddListener(OnSceneUp);
	}
	
	public void RemoveDragEvent(){
		m_dragGestureSignal.RemoveListener(OnSceneDrag);
		m_DownEventSignal.RemoveListener(OnSceneDown);
		m_UpEventSignal.RemoveListener(OnSceneUp);
	}
	/// <summary>
	/// The mask texture is set once, and shape 1 is loaded only if no shape has been loaded yet.
	/// </summary>
	public void initShape(){
		InitLayerTexture();
		if (!InitCakeShape){
			SetShape(1);
		}
	}
	
	public void addEvent(){
		AddDragEvent();
	}
	
	public void initGuide(){
		m_CakeRotateGuide.gameObject.SetActive(true);
		m_CameraRotateGuide.gameObject.SetActive(true);
	}
	
	public void hideGuide(){
		if (m_CameraRotateGuide != null){
			m_CameraRotateGuide.gameObject.SetActive(false);
		}
		if (m_CakeRotateGuide != null){
			m_CakeRotateGuide.gameObject.SetActive(false);
		}
	}
	#endregion
	
	protected override void Start ()
	{
		base.Start();
	}

	private void setCameraNormal()
	{
	}

	private void setCameraTopper()
	{
	}
	
	private void setCamera3D(){
	}

	/// <summary>
	/// On a press outside the UI collider in the Decoration3d category, grabs the decoration under
	/// the finger and starts its drag at once. Because m_DecorationCollider is then set, the drag's
	/// Started phase returns early and the gesture moves the decoration instead of the cake.
	/// </summary>
	private void OnSceneDown(FingerDownEvent down)
	{
		isUGUITouched = CCCollider.IsTouchCollider(GameMainController.UICamera, m_UICollider);
		if (isUGUITouched) return;


		if (GameData.CakeUI.CurCategory == CakeCategory.Decoration3d) {
			m_DecorationCollider = CakeDecorationCollider.GetTouchDecoration();
			if (m_DecorationCollider != null)
				m_DecorationCollider.OnDrag();
		}
	}

	/// <summary>
	/// Ends a decoration drag at finger-up. If a ribbon tag is being carried, the tag stays visible
	/// only when GetTouchLayer returns the tag's own layer; the floating icon is hidden and the tag
	/// reference is cleared in both cases.
	/// </summary>
	private void OnSceneUp(FingerUpEvent up)
	{
		if (m_DecorationCollider != null) {
			m_DecorationCollider.OnDragEnd();
		}
		
		if (m_RibbonTag != null)
		{
			int layerIndex = m_RibbonControl.GetTouchLayer(Vector3.zero);
			if (layerIndex == m_RibbonTag.layer) {
				m_RibbonTag.gameObject.SetActive(true);
			}
			else {
				m_RibbonTag.gameObject.SetActive(false);
			}
			m_RibbonIcon.gameObject.SetActive(false);
			m_RibbonTag = null;
		}
	}

	/// <summary>
	/// Started picks one axis from the first movement, Updated applies it, and Ended restores
	/// auto-rotation. The UI check, decoration and ribbon checks come first, so those interactions
	/// take priority over cake or camera movement.
	/// </summary>
	private void OnSceneDrag(DragGesture pDragGesture)
	{
		if (m_EnableTouch == false)
			return;

		switch(pDragGesture.Phase)
		{
		case ContinuousGesturePhase.Started:
			isUGUITouched = CCCollider.IsTouchCollider(GameMainController.UICamera, m_UICollider);
			if (isUGUITouched) return;

			if (m_DecorationCollider != null) return;

			if (m_RibbonTag != null)
				return;

			// Auto-rotation is paused during a horizontal drag so that the rotator does not fight
			// the manual spin.
			m_IsDragRotating = Mathf.Abs(pDragGesture.DeltaMove.x) > Mathf.Abs(pDragGesture.DeltaMove.y);

			if (m_IsDragRotating) {

				m_CakeRotate.enabled = false;
			}

			// Example: a first delta of (5, -12) gives |5| < |12|, so the drag is Vertical; equal
			// magnitudes also count as Vertical.
			m_DragMoveType = (Mathf.Abs(pDragGesture.DeltaMove.x) > Mathf.Abs(pDragGesture.DeltaMove.y) ? DragMoveType.Horizontal : DragMoveType.Vertical);

			if (m_DragMoveType == DragMoveType.Horizontal) {
				m_RotateGuideEnable = false;
				m_CakeRotateGuide.gameObject.SetActive(false);
			}
			
			if (m_DragMoveType == DragMoveType.Vertical)
			{
				m_RotateCameraGuideEnable = false;
				m_CameraRotateGuide.gameObject.SetActive(false);
			}
			break;
		case ContinuousGesturePhase.Updated:
			// isUGUITouched was set in Started and stays set until Ended resets it, so a drag that
			// began on the UI never moves the cake.
			if (isUGUITouched) return;

			if (m_DecorationCollider != null) {
				m_DecorationCollider.OnDrag();
				return;
			}

			if (m_RibbonTag != null) {
				m_RibbonIcon.transform.position = CCTool.GetScreenToUIWorldPos(Input.mousePosition);
				return;
			}

			if (m_DragMoveType == DragMoveType.Horizontal)
			{
				// The turn is -0.3 degrees per unit of horizontal delta, so a delta of 100 turns
				// the cake -30 degrees about its Y axis.
				m_CakeRotate.transform.Rotate(0, pDragGesture.DeltaMove.x * -0.3f, 0);
			}
			else if (m_DragMoveType == DragMoveType.Vertical && !m_InMoveCamera)
			{
				// Example: with the angle at 65 and a max of 70, a delta y of -80 gives r = 8, the
				// clamp yields 70, and the camera orbits the pivot by 5 degrees. An offset of 0
				// means a limit was already reached, so the rotation is skipped.
				float r = pDragGesture.DeltaMove.y * -0.1f;
				float prev = m_CurCameraAngle;
				m_CurCameraAngle = Mathf.Clamp (m_CurCameraAngle + r, 0, m_MaxCameraAngle);
				float offset = (m_CurCameraAngle - prev);
                
				if (offset == 0) break;
				Camera.main.transform.RotateAround (m_CameratRototate.position, Vector3.left, offset);
			}
			break;
		case ContinuousGesturePhase.Ended:
			isUGUITouched = false;
			if (m_DecorationCollider != null) {
				m_DecorationCollider.OnDragEnd();
				m_DecorationCollider = null;
			}

			// Auto-rotation resumes only after a horizontal drag, and only if SetAutoRotateEnable
			// has not turned it off.
			if (m_DragMoveType == DragMoveType.Horizontal && m_RotateEnable)
			{
				m_CakeRotate.enabled = true;
			}
			m_DragMoveType = DragMoveType.None;
           
			break;
		}
    }

	/// <summary>
	/// Only Cream and Topper items are handled; other categories are ignored here.
	/// </summary>
	private void SetItemInfo(CakeItemInfo iteminfo)
	{
		switch(iteminfo.category)
		{
		case CakeCategory.Cream:
			SetTopCream(iteminfo.index);
			break;
		case CakeCategory.Topper:
				SetTopper(iteminfo.index);
			break;
		}
	}

	/// <summary>
	/// Reloads only when the index changes. The prefab path comes from the current scene and
	/// recipe; the index itself is only stored.
	/// </summary>
	public void SetShape(int index)
	{
		if (m_ShapeIndex != index)
		{
			LoadShape (index);
		}
	}

	private void LoadShape(int index)
	{
		m_ShapeIndex = index;
		InitCakeShape = true;

		if (m_CakeObject != null)
		{
			Destroy(m_CakeObject);
			Resources.UnloadUnusedAssets ();
			m_CakeObject = null;
		}

		string path = gameData.GetRecipePath (gameData.CurSceneID, gameData.CurRecipeItemId);
		m_CakeObject = (GameObject)CCLoad.LoadGameObject (path, m_CakeRotate.transform, true);
		// The new cake starts 0.6 above its rest point and tweens down in 0.3 s with easeOutBack,
		// so it drops in with a slight overshoot; the rotator is reset so the cake starts
		// unrotated.
		m_CakeObject.transform.localPosition = new Vector3(0, 0.6f, 0);
		m_CakeRotate.transform.localEulerAngles = Vector3.zero;
		InitCakeInfo ();
		Resources.UnloadUnusedAssets ();
		LeanTween.moveLocalY(m_CakeObject, 0, 0.3f).setEase(LeanTweenType.easeOutBack);
	}

	/// <summary>
	/// The prefab must contain CakeTopTag and CakePiectTag children, since their results are
	/// dereferenced directly. A fresh CakeRibbonControl is added because each load creates a new
	/// cake instance. The top collider starts hidden until SetTopColliderEnable shows it.
	/// </summary>
	private void InitCakeInfo()
	{
		m_PattenControl = m_CakeObject.GetComponentInChildren<CakePattenControl> ();
		CakeTopTag topTag = m_CakeObject.GetComponentInChildren<CakeTopTag>();
		m_TopCollider = topTag.GetComponent<Collider>();
		m_CakePiece = m_CakeObject.GetComponentInChildren<CakePiectTag>().gameObject;
		m_Cake3DControl = m_CakeObject.GetComponentInChildren<Cake3DControl>();
		m_ColorControlList = new List<CakeColorControl>(m_CakeObject.GetComponentsInChildren<CakeColorControl>());
		m_ColorManager = m_CakeObject.GetComponent<CakeColorManager>();
		m_RibbonControl = m_CakeObject.AddComponent<CakeRibbonControl>();
		m_TopCollider.gameObject.SetActive (false);
	}

	[Inject]
	public GamePluginManager pluginManager {  get; set; }
	/// <summary>
	/// For the two birthday-cake recipes, index 1 asks for the Android camera permission and opens
	/// the photo camera only if it is granted. It returns without changing m_TopIndex, so choosing
	/// it again repeats the request.
	/// </summary>
	public void SetTopper(int index)
	{
		if (gameData.CurRecipeItemId == RecipeItemId.BirthdayCake_Chocolate || gameData.CurRecipeItemId == RecipeItemId.BirthdayCake_Normal)
		{
			if (index == 1)
			{
				pluginManager.StartCoroutine (pluginManager.RequestPremission ("android.permission.CAMERA", GameLocalization.Get("txt_permission_rationale_use_camera"), 
                (bool passed)=> {
                    if(passed)
                    {
                        mCameraControl.gameObject.SetActive (true);
                        mCameraControl.Init ();
                    }
                }));
				Resources.UnloadUnusedAssets ();
				return;
			}
		}

		// Index 0 removes the current topper without loading a new one; any other new index loads
		// the topper plus a particle effect under the cake.
		if (m_TopIndex == index)
            return;
        m_TopIndex = index;

		if (m_TopperObject != null) {
            Destroy (m_TopperObject);
        }

		if (m_TopIndex != 0) {
			m_TopperObject = (GameObject)CCLoad.LoadGameObject (gameData.GetTopperName (gameData.CurSceneID, gameData.CurRecipeItemId, index), m_CakeObject.transform, true);
			CCLoad.LoadGameObject ("cake_particle_01", m_CakeObject.transform, true);
		}

		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Tilts the camera straight to the max angle with the same offset logic used for drags (for
	/// example, from 20 to 70 the camera orbits by 50 degrees). It then loads the index 1 topper,
	/// which must carry CakePhotoTopperView to receive the texture.
	/// </summary>
	public void setPhotoTopper(Texture2D pTexture)
	{
		if (m_TopperObject != null)
        {
			Destroy(m_TopperObject);
		}

		float prev = m_CurCameraAngle;
		m_CurCameraAngle = m_MaxCameraAngle;
		float offset = (m_CurCameraAngle - prev);
		if (offset != 0) {
			Camera.main.transform.RotateAround (m_CameratRototate.position, Vector3.left, offset);
		}
		m_TopIndex = 1;
		m_TopperObject = (GameObject)CCLoad.LoadGameObject (gameData.GetTopperName (gameData.CurSceneID, gameData.CurRecipeItemId, m_TopIndex), m_CakeObject.transform, true);
		m_TopperObject.GetComponent<CakePhotoTopperView> ().setCamerPhoto (pTexture);
		CCLoad.LoadGameObject ("cake_particle_01", m_CakeObject.transform, true);
	}

	/// <summary>
	/// The CakePhotoControl lookup runs for every index, but its result is used only when the index
	/// is not 1; index 1 opens the camera instead.
	/// </summary>
	public void SetPhoto(int index)
	{
		m_PhotoIndex = index;
		CakePhotoControl control = FindObjectOfType<CakePhotoControl> ();
		if (m_PhotoIndex == 1) {
			mCameraControl.gameObject.SetActive (true);
			mCameraControl.Init ();
		}
		else
			control.changePhoto(m_PhotoIndex);
	}

	/// <summary>
	/// Follows the same pattern as SetTopper: a repeated index is ignored, 0 only clears, and other
	/// indexes load a new cream object under the cake.
	/// </summary>
	public void SetTopCream(int index)
	{
		if (m_TopCreamIndex == index)
			return;

		m_TopCreamIndex = index;
		
		if (m_TopCreamObject != null)
		{
			Destroy(m_TopCreamObject);
		}

		if (m_TopCreamIndex != 0) {
			m_TopCreamObject = (GameObject)CCLoad.LoadGameObject (gameData.GetTopCreamName (gameData.CurSceneID, gameData.CurRecipeItemId, index), m_CakeObject.transform, true);
		}

		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Delegates to the Cake3DControl found on the loaded cake, so a shape must be loaded first.
	/// </summary>
	public bool IsTouch ()
	{
		return m_Cake3DControl.IsTouch ();
	}

	/// <summary>
	/// The pointer position is shifted by pOffset before the hit test against the top collider.
	/// </summary>
	public bool IsTouchTop (Vector3 pOffset)
	{
		return CCCollider.GetHitEnable (m_TopCollider, Input.mousePosition + pOffset);
	}

	/// <summary>
	/// The flag is stored as well, so that the Ended phase of a drag does not turn the rotator back
	/// on after it was disabled here.
	/// </summary>
	public void SetAutoRotateEnable (bool enable) {
        m_RotateEnable = enable;
		m_CakeRotate.enabled = enable;
	}

	public void SetCameraRotateEnable (bool enable) {
		m_CameraRotateEnable = enable;
	}

	public void RotateCake (DragGesture pDragGesture) {
		m_CakeRotate.transform.Rotate(0, pDragGesture.DeltaMove.x * -0.3f, 0);
	}

	/// <summary>
	/// Range with int bounds excludes the maximum, so the brush is 1, 2 or 3.
	/// </summary>
	public void RandomFrostingBrush ()
	{
		int random = UnityEngine.Random.Range(1, 4);
		m_ColorManager.SetBrush(random);
	}

	public void SetFrostingColor(int index)
	{
		m_ColorManager.SetColorIndex(index);
	}

	/// <summary>
	/// The same index is used both as the pattern and as the color index.
	/// </summary>
	public void SetFrostingTexture(int index)
	{
		m_ColorManager.SetCurrentPattern(index);
		m_ColorManager.SetColorIndex(index);
	}
	bool m_InitPattern = false;

	/// <summary>
	/// Waits for the camera move to finish before initialising the category. The color manager is
	/// unloaded for every category except Frosting, and the guide is shown only when entering
	/// Frosting with pShowGuide set.
	/// </summary>
	public IEnumerator SetCakeCategory(CakeCategory category, bool pShowGuide = false)
	{
		yield return StartCoroutine(MoveCamera(category));

		m_Category = category;
		if (category == CakeCategory.Frosting)
		{
			if (pShowGuide) {
                initGuide();
            }
			m_ColorManager.Init(m_ShapeIndex);
		}
		else if (category == CakeCategory.Patten)
		{
			m_PattenControl.Init();
		}
		if (category != CakeCategory.Frosting) 
			m_ColorManager.UnLoad();
	}
	Texture2D m_MaskTexture;

	/// <summary>
	/// Runs its body once; the mask is Unity's built-in white texture.
	/// </summary>
	public void InitLayerTexture()
	{
		if (m_InitPattern)
			return;
		m_InitPattern = true;
		m_MaskTexture = Texture2D.whiteTexture;
	}

	public Texture2D MaskTexture { get { return m_MaskTexture; } }
	private TallenorMakeupPattern mCurMakeupPattern;

	/// <summary>
	/// Loads the frosting texture for the current scene and recipe, builds a CanvasArea-fill
	/// pattern from it, then unloads the texture asset.
	/// </summary>
	public void SetMakeupPattern (int pIndex)
	{
		Texture2D texture = Resources.Load<Texture2D> (gameData.GetFrostingTexturePath (gameData.CurSceneID, gameData.CurRecipeItemId, pIndex));
		mCurMakeupPattern = new TallenorMakeupPattern (texture, TallenorMakeupPattern.FillMode.CanvasArea);
		Resources.UnloadAsset (texture);
	}
	public TallenorMakeupPattern CurMakeupPattern { get { return mCurMakeupPattern; } }

	bool m_InMoveCamera = false;
	/// <summary>
	/// Selects a camera pose by category group (Topper, Decoration3d, everything else). Within each
	/// group, the Princess recipe is checked before the wedding scene, and the field presets are
	/// the fallback. m_InMoveCamera stays true during the wait, which blocks drag tilt, and the
	/// tilt is reset once the pose is reached.
	/// </summary>
	public IEnumerator MoveCamera(CakeCategory cur){
		if (cur == CakeCategory.Topper) {
			m_InMoveCamera = true;
			if (gameData.CurRecipeItemId == RecipeItemId.BirthdayCake_Princess)
			{
				CCAction.MoveLocal(Camera.main.gameObject, new Vector3(-0.848f, 0.478f, 1.65f), 0.3f);
				CCAction.RotateTo(Camera.main.gameObject, new Vector3(23.7f, -180, 0), 0.3f);
			}
			else if (gameData.CurSceneID == GameSceneID.WeddingCake)
			{
				CCAction.MoveLocal(Camera.main.gameObject, new Vector3(-0.848f, 0.441f, 1.584f), 0.3f);
				CCAction.RotateTo(Camera.main.gameObject, new Vector3(23.7f, -180, 0), 0.3f);
			}
			else
			{
				CCAction.MoveLocal (Camera.main.gameObject, m_CameraTopperPos, 0.3f);
				CCAction.RotateTo (Camera.main.gameObject, m_CameraTopperAngles, 0.3f);
			}
			yield return new WaitForSeconds (0.3f);
			m_CurCameraAngle = 0;
			m_InMoveCamera = false;
		}else if (cur == CakeCategory.Decoration3d){
			m_InMoveCamera = true;
			if (gameData.CurRecipeItemId == RecipeItemId.BirthdayCake_Princess)
			{
				CCAction.MoveLocal(Camera.main.gameObject, new Vector3(-0.848f, 0.437f, 1.628f), 0.3f);
				CCAction.RotateTo(Camera.main.gameObject, new Vector3(23.7f, -180, 0), 0.3f);
			}
			else if (gameData.CurSceneID == GameSceneID.WeddingCake)
			{
				CCAction.MoveLocal(Camera.main.gameObject, new Vector3(-0.848f, 0.355f, 1.493f), 0.3f);
				CCAction.RotateTo(Camera.main.gameObject, new Vector3(23.7f, -180, 0), 0.3f);
			}
			else
			{
				CCAction.MoveLocal(Camera.main.gameObject, m_Camera3DPos, 0.3f);
				CCAction.RotateTo(Camera.main.gameObject, m_Camera3DAngles, 0.3f);
			}
			yield return new WaitForSeconds (0.3f);
			m_CurCameraAngle = 0;
			m_InMoveCamera = false;
		}else{
			m_InMoveCamera = true;
			if (gameData.CurRecipeItemId == RecipeItemId.BirthdayCake_Princess)
			{
				CCAction.MoveLocal(Camera.main.gameObject, new Vector3(-0.848f, 0.361f, 1.53f), 0.3f);
				CCAction.RotateTo(Camera.main.gameObject, new Vector3(23.7f, -180, 0), 0.3f);
			}
			else if (gameData.CurSceneID == GameSceneID.WeddingCake)
			{
				CCAction.MoveLocal(Camera.main.gameObject, new Vector3(-0.848f, 0.37f, 1.584f), 0.3f);
				CCAction.RotateTo(Camera.main.gameObject, new Vector3(23.7f, -180, 0), 0.3f);
			}
			else
			{
				CCAction.MoveLocal (Camera.main.gameObject, m_CameraNormalPos, 0.5f);
				CCAction.RotateTo (Camera.main.gameObject, m_CameraNormalAngles, 0.5f);
			}
			// The wait is 0.5 s for every case in this branch, although the Princess and wedding
			// tweens last only 0.3 s.
			yield return new WaitForSeconds (0.5f);
			m_CurCameraAngle = 0;
			m_InMoveCamera = false;
		}
	}

	/// <summary>
	/// Guarded because m_TopCollider is null until a shape has been loaded.
	/// </summary>
	public void SetTopColliderEnable(bool enable)
	{
		if (m_TopCollider != null)
			m_TopCollider.gameObject.SetActive (enable);
	}

	/// <summary>
	/// Releases frosting assets held by the color manager and drops the current pattern, so
	/// CurMakeupPattern returns null afterwards.
	/// </summary>
	public void CleanAsset()
	{
		if (m_ColorManager != null)
			m_ColorManager.CleanAsset ();

		if (mCurMakeupPattern != null)
			mCurMakeupPattern = null;
	}
}
