/*
 * Drag button for photo toppers. While dragging, the icon is shifted by (-50,50). Once that point
 * touches the cake top, and the top does not already show this item, the item goes out through
 * CakeItemSingal, the button is selected and the drag ends. Releasing a normal drag also sends the
 * item. When the button returns to its place it re-selects itself if it is still the selected one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TabTale;
using TabTale.Zenmenia;

public class CakePhotoButton : CakeItemButton {

	public static CakePhotoButton CreateButton(Transform parent, CakeItemInfo _data)
	{
		CakePhotoButton button	= CCLoad.Load<CakePhotoButton>("cakeCategory/cakedesign_button_photo", parent);
		button.InitInfo(_data);

		return button;
	}

	[Inject]
	public	CakeItemSingal	m_ItemSingal	{get; set;}

	[Inject]
	public	GameMainController	m_MainControl	{get; set;}

	CakeControl	m_CakeControl;
	Vector3	mOffset	= new Vector3(-50, 50, 0);

	protected	override void Awake()
	{
		base.Awake();
		m_CakeControl	= FindObjectOfType<CakeControl>();
	}

	[Inject]
	public	GameData	gameData	{get; set;}

	protected	override void Start()
	{
		base.Start();
	}


	public	override	void	InitInfo(CakeItemInfo _data)
	{
		base.InitInfo(_data);
		AddLockInfo();
	}

	protected	override void	OnButtonClick()
	{
		base.OnButtonClick();

		if (m_StateControl != null && m_StateControl.ShowRV())
		{
			return;
		}
	}

	/// <summary>
	/// A locked item ends the drag before it starts.
	/// </summary>
	protected	override	void	OnStartDarg()
	{
		if (m_StateControl != null && m_StateControl.ShowRV())
		{
			base.OnCCDragEnd(null);
			return;
		}

		base.OnStartDarg();
		SetUnSelected();
	}

	protected	override	void	OnCCDragMove(PointerEventData eventData)
	{
		if (InMoveBack)
		{
			return;
		}

		if (!InDrag)
		{
			return;
		}

		if (GameMainController.SceneStaus != SceneStatus.Play)
		{
			return;
		}
		
		base.OnCCDragMove(eventData);
		if (CurMoveType != m_DefaultDragType)
		{
			return;
		}

		m_Icon.transform.localPosition	= mOffset;

		// No second dispatch while this item is already on top.
		if (m_CakeControl.TopIndex == m_ItemInfo.index)
		{
			return;
		}

		if (m_CakeControl.IsTouchTop(mOffset))
		{
			m_ItemSingal.Dispatch(m_ItemInfo);
			SetSelectedButton();
			SetUnSelected();
			// Calls the base end directly, skipping this class's override, so the item is not
			// dispatched twice.
			base.OnCCDragEnd(eventData);
		}
	}

	protected	override	void	OnCCDragEnd(PointerEventData eventData)
	{

		// Releasing a default-type drag dispatches even if the top was never touched.
		if (m_DefaultDragType == CurMoveType)
		{
			m_ItemSingal.Dispatch(m_ItemInfo);
			SetSelectedButton();
		}

		m_Icon.transform.localPosition	= Vector3.zero;
		base.OnCCDragEnd(eventData);
	}

	public	override	void	MoveBackFinish()
	{
		base.MoveBackFinish();

		if (CakeItemButton.Selected_Button == this)
		{
			SetSelected();
		}
	}
}
