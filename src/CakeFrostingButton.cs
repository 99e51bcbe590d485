/*
 * Paints frosting on the cake with a dragged tool. Drag start picks this item's frosting texture
 * and a random brush, and moves the icon into the m_HandTran pose. Each move raycasts from the
 * m_DrawTran screen point for CakeColorControl colliders. A hit dispatches the color signal with
 * the item index, layer number and texture coordinate, adds frosting score and starts a looping
 * sound. A miss dispatches the end signal and stops the sound. Drag end dispatches the end signal
 * and restores the icon.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.signal.impl;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine.EventSystems;

public class CakeFrostingButton : CakeItemButton
{
	[SerializeField]
	Transform m_HandTran;

	[SerializeField]
	Transform m_DrawTran;

	/// <summary>
	/// The icon's rest position, captured in Awake and restored at drag end.
	/// </summary>
	private Vector3 m_IconPos;

	[HideInInspector]
	public CakePattenPointTag m_PattenPoint;

	Vector3 m_PattenOffset;

	private CakeControl m_CakeControl;

	/// <summary>
	/// True while the looping frosting sound plays, so it isn't restarted every frame.
	/// </summary>
	private bool InDraw;

	public static CakeFrostingButton CreateButton(Transform parent,CakeItemInfo _data)
	{
		CakeFrostingButton _object = CCLoad.Load<CakeFrostingButton>("cakeCategory/cakedesign_button_frosting" , parent);
		_object.InitInfo(_data);
		return _object;
	}

	[Inject]public CakeColorSingal m_ColorSignal{get;set;}
	[Inject]public CakeColorEndSingal m_ColorEndSignal{get;set;}

	[Inject]
	public GameData gameData { get; set; }

	protected override void Awake ()
	{
		base.Awake ();
		m_CakeControl = FindObjectOfType<CakeControl>();
		m_IconPos = m_Icon.transform.localPosition;
	}
	
	public override void InitInfo (CakeItemInfo _data)
	{
		base.InitInfo (_data);
		AddLockInfo();
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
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
			// The drag ends through the base handler, so no frosting texture or brush is set.
			base.OnCCDragEnd(null);
			return;
		}

		base.OnStartDarg ();

		m_CakeControl.SetFrostingTexture(m_ItemInfo.index);

		m_CakeControl.RandomFrostingBrush();

		m_Icon.transform.localPosition = m_HandTran.localPosition;

		m_Icon.transform.localEulerAngles = m_HandTran.localEulerAngles;

		InDraw = false;

		// Cleared so only strokes from this drag set it to true.
		m_ResultChanged = false;
	}

	Sprite mSprite;

	void switchCakeKnife()
	{
		mSprite = CCLoad.LoadSprite("birthday_cake_knife");
		m_Icon.sprite = mSprite;
		m_Icon.SetNativeSize();
	}

	void switchNormalIcon()
	{
		m_Icon.SetNativeSize();
		if (mSprite != null)
		{
			Resources.UnloadAsset(mSprite);
			mSprite = null;
		}
	}

	protected override void OnCCDragMove (PointerEventData eventData)
	{
		if(GameMainController.SceneStaus != SceneStatus.Play)return;

		base.OnCCDragMove (eventData);

		if(CurMoveType!=m_DefaultDragType)return;

		// Paint is sampled at m_DrawTran's screen position, not at the raw pointer.
		Vector3 _screenPos = CCTool.GetUIToScreenPos(m_DrawTran.position);

		List<RaycastHit> _hitList = CCCollider.GetHitList<CakeColorControl>(_screenPos);

		if(_hitList.Count == 0)
		{
			m_ColorEndSignal.Dispatch();
			if(InDraw)
			{
				CCSound.Stop(gameObject);
				InDraw = false;
			}
			return;
		}

		// Only the first hit in the list is painted.
		RaycastHit _hitInfo = _hitList[0];

		CakeColorControl _colorControl = _hitInfo.collider.GetComponent<CakeColorControl>();

		m_ColorSignal.Dispatch(m_ItemInfo.index, _colorControl.LayerNumber, _hitInfo.textureCoord);

		// Score is added on every move that hits the cake, not once per stroke.
		gameData.AddFinishedScore(CakeCategory.Frosting);

		m_ResultChanged = true;

		if(!InDraw)
		{
			InDraw = true;
			CCSound.Play(gameObject, GameAudioType.Cake_Frosting, true);
		}
	}

	protected override void OnCCDragEnd (PointerEventData eventData)
	{
		base.OnCCDragEnd (eventData);
		
		m_ColorEndSignal.Dispatch();

		m_Icon.transform.localPosition = m_IconPos;

		// Rotation goes back to zero, not to a saved angle.
		m_Icon.transform.localEulerAngles = Vector3.zero;

		CCSound.Stop(gameObject);
	}

	public override void MoveBackFinish ()
	{
		base.MoveBackFinish ();
		m_Icon.enabled = true;
	}
}
