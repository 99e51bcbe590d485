/*
 * Drag-and-drop button for cream toppings. While dragging, the icon is held at a fixed offset, and
 * the same offset is passed to the cake-top touch test, so the test point matches the icon. The
 * item is applied when the icon reaches the cake top, or when a plain drag is released. Applying
 * it plays the topping sound, dispatches the item signal with this button's item and marks the
 * button selected. When m_StateControl.ShowRV() returns true, clicks and drags stop before any of
 * this happens.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine.EventSystems;

public class CakeCreamButton : CakeItemButton
{
	private CakeControl m_CakeControl;

	public static CakeCreamButton CreateButton(Transform parent,CakeItemInfo _data)
	{
		CakeCreamButton _object = CCLoad.Load<CakeCreamButton>("cakeCategory/cakedesign_button_cream" , parent);
		_object.InitInfo(_data);
		return _object;
	}

	[Inject]public CakeItemSingal m_ItemSingal{get;set;}
	[Inject]public GameMainController m_MainControl{get;set;}

	[Inject]
	public GameData gameData { get; set; }
	
	protected override void Awake ()
	{
		base.Awake ();
		m_CakeControl = FindObjectOfType<CakeControl>();
	}

	protected override void Start ()
	{
		base.Start ();
	}

	public override void InitInfo (CakeItemInfo _data)
	{
		base.InitInfo (_data);
		AddLockInfo();
	}
	
	Vector3 mOffset = new Vector3(-50,50,0);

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
			// The drag ends through the base handler, not this class's override, so nothing is
			// dispatched.
			base.OnCCDragEnd(null);
			return;
		}
		
		base.OnStartDarg ();
		SetUnSelected();
	}

	protected override void OnCCDragMove (PointerEventData eventData)
	{
		if(InMoveBack)return;

		if(!InDrag)return;
			
		if(GameMainController.SceneStaus != SceneStatus.Play)return;

		base.OnCCDragMove (eventData);

		if(CurMoveType!=m_DefaultDragType)return;

		m_Icon.transform.localPosition = mOffset;

		// The topping already on top is not applied again, so staying over the cake doesn't
		// re-dispatch the signal every frame.
		if(m_CakeControl.TopIndex == m_ItemInfo.index)return;

		if(m_CakeControl.IsTouchTop(mOffset))
		{
			CCSound.Play(GameAudioType.Cake_Decorate_Top);
			m_ItemSingal.Dispatch(m_ItemInfo);
			SetSelectedButton();
			SetUnSelected();
			// The base end handler is called directly, so the override's own dispatch doesn't fire
			// a second time.
			base.OnCCDragEnd(eventData);
		}
	}

	protected override void OnCCDragEnd (PointerEventData eventData)
	{
		if(m_DefaultDragType == CurMoveType)
		{
			CCSound.Play(GameAudioType.Cake_Decorate_Top);
			m_ItemSingal.Dispatch(m_ItemInfo);
			SetSelectedButton();
		}
		// Undoes the drag offset set during the move.
		m_Icon.transform.localPosition = Vector3.zero;
		base.OnCCDragEnd (eventData);
	}

	public override void MoveBackFinish ()
	{
		base.MoveBackFinish ();
		// Once the icon has returned home, the button is highlighted again only if it is still the
		// current Selected_Button.
		if(Selected_Button == this)
		{
			SetSelected();
		}
	}
}
