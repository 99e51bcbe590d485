/*
 * Places a 3D decoration on the cake by dragging. Drag start loads the model for the current
 * scene, recipe and item index, scales it down and adds a CakeDecorationCollider to its mesh. Each
 * move raycasts the cake through Cake3DControl. On a hit, the model sits on the surface, is
 * oriented by the hit normal and is parented to the cake piece or the hit object; on a miss, it
 * floats near the pointer with no parent. The Added flag carries the last move's outcome into drag
 * end, which keeps and scores a placed model and destroys an unplaced one.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine.EventSystems;

public class CakeDecorationButton : CakeItemButton
{
	private CakeControl m_CakeControl;

	/// <summary>
	/// The model being dragged. It is null between drags.
	/// </summary>
	GameObject m_MoveObject;

	/// <summary>
	/// True when the latest move put the model on the cake surface.
	/// </summary>
	bool Added;

	CakeDecorationCollider m_Collider;

	[Inject]
	public GameData gameData { get; set; }

	public static CakeDecorationButton CreateButton(Transform parent,CakeItemInfo _data)
	{
		CakeDecorationButton _object = CCLoad.Load<CakeDecorationButton>("cakeCategory/cakedesign_button_decoration" , parent);
		_object.InitInfo(_data);
		return _object;
	}
	[Inject]public CakeItemSingal m_ItemSingal{get;set;}
	[Inject]public GameMainController m_MainControl{get;set;}

	protected override void Awake ()
	{
		base.Awake ();
		m_CakeControl = FindObjectOfType<CakeControl>();
	}

	public override void InitInfo (CakeItemInfo _data)
	{
		base.InitInfo (_data);

		AddLockInfo();
	}
	
	protected override void OnButtonClick ()
	{
		base.OnButtonClick ();

		if(m_StateControl != null && m_StateControl.ShowRV())
		{
			return;
		}
	}

	protected override void OnStartDarg ()
	{
		if (m_StateControl != null && m_StateControl.ShowRV())
		{
			// The drag ends through the base handler, so no model is loaded.
			base.OnCCDragEnd(null);
			return;
		}

		base.OnStartDarg ();

		m_MoveObject = CCLoad.LoadGameObject( gameData.GetDecorationName( gameData.CurSceneID , gameData.CurRecipeItemId , m_ItemInfo.index ) , null , true );

		m_MoveObject.transform.localScale = Vector3.one * 0.35f;
		
		Added = false;

		MeshRenderer _meshRenderer = m_MoveObject.GetComponentInChildren<MeshRenderer> ();

		m_Collider = _meshRenderer.gameObject.AddComponent<CakeDecorationCollider>();
		
		m_Collider.SetMoveTarget(m_MoveObject);
	}

	protected override void OnCCDragMove (PointerEventData eventData)
	{
		if(GameMainController.SceneStaus != SceneStatus.Play)return;
		
		base.OnCCDragMove (eventData);

		if(CurMoveType!=m_DefaultDragType)return;

		// When IsOutFrame() is true, the flat icon shows and the model hides; otherwise the model
		// replaces the icon.
		if(IsOutFrame())
		{
			m_Icon.enabled = true;
			if(m_MoveObject != null)
				m_MoveObject.SetActive(false);
		}
		else
		{

			m_Icon.enabled = false;
			if(m_MoveObject != null)
				m_MoveObject.SetActive(true);
		}

		if(m_MoveObject == null) return;

		RaycastHit _info = m_CakeControl.Cake3DContorl.GetRaycastHit();

		// A miss floats the model near the pointer and marks it as not placed.
		if(_info.collider == null)
		{
			SetDisablState();
			Added = false;
			return;
		}


		
		m_MoveObject.transform.position = _info.point;
		
		Vector3 _outNormal = _info.normal;
		
		// The tangent points from the hit toward the hit object's origin, with y forced to 3.
		// OrthoNormalize makes the normal unit length and the tangent perpendicular to it. For
		// example, normal (1,0,0) with tangent (-1,3,0) gives up (0,1,0).
		Vector3 _outTangent = _info.transform.position - _info.point;
		
		_outTangent.y = 3;
		
		Vector3.OrthoNormalize (ref _outNormal , ref _outTangent );
		
		m_MoveObject.transform.rotation = Quaternion.LookRotation(_outNormal,_outTangent);
		
		m_MoveObject.transform.Rotate(new Vector3(-90,0,0));

		if(m_CakeControl.Cake3DContorl.IsTouchPiece())
		{
			// Parenting makes the model follow whichever object it was dropped on.
			m_MoveObject.transform.parent = m_CakeControl.CakePiect.transform;
		}
		else
		{
			m_MoveObject.transform.parent = _info.collider.gameObject.transform;
		}

		Added = true;
		
	}
	

	protected override void OnCCDragEnd (PointerEventData eventData)
	{
		base.OnCCDragEnd (eventData);

		// A model that wasn't on the cake at release is removed.
		if(!Added && m_MoveObject != null)
		{
			Destroy(m_MoveObject);
		}

		if(Added)
		{
			CCSound.Play(GameAudioType.Cake_Decorate_Ribbon);
			m_CakeControl.Cake3DContorl.AddCount();
            // SetEnable(false) turns the decoration's collider into a trigger and makes its
            // rigidbody kinematic.
            m_Collider.SetEnable(false);
			gameData.AddFinishedScore(CakeCategory.Decoration3d);
		}
		// Cleared so the next drag starts without a model.
		m_MoveObject = null;
	}

	public override void MoveBackFinish ()
	{
		base.MoveBackFinish ();
		// Restores the icon, which may have been hidden while the model was shown.
		m_Icon.enabled = true;
	}

	/// <summary>
	/// Floats the model 0.6 units in front of the main camera at the same pointer offset the cake
	/// raycast uses. It sets local Euler angles to (-90,0,0), then detaches the model.
	/// </summary>
	private void SetDisablState()
	{
		Vector3 _point = Input.mousePosition + new Vector3(-30 , 40 , 0);

		_point.z = 0.6f;
		
		m_MoveObject.transform.position = Camera.main.ScreenToWorldPoint(_point);
		
		m_MoveObject.transform.localEulerAngles = Vector3.left * 90;

		m_MoveObject.transform.parent = null;

		Added = false;
	}
	
	private void SetDisablStateRepeat()
	{
		Vector3 _point = Input.mousePosition + new Vector3(-30 , 40 , 0);

		_point.z = 0.6f;
		
		m_MoveObject.transform.position = Camera.main.ScreenToWorldPoint(_point);
		
		m_MoveObject.transform.localEulerAngles = Vector3.left * 90;
		
		m_MoveObject.transform.parent = null;
		
		Added = false;
	}
}
