/*
 * Drag-to-paint button for cake patterns. Starting a drag picks the pattern, or erase mode for
 * index 0, on the scene's CakePattenControl. Each drag move shows the tool animation while inside
 * the frame and paints at the button's screen position. Ending the drag closes the stroke on every
 * layer. Some items get a lock or reward overlay, decided from the item index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TabTale;
using TabTale.Zenmenia;


public class CakePattenButtom : CakeItemButton {
	
	public static CakePattenButtom CreateButton(Transform parent, CakeItemInfo _data)
	{
		CakePattenButtom button	= CCLoad.Load<CakePattenButtom>("cakeCategory/cakedesign_button_patten", parent);
		button.InitInfo(_data);

		return button;
	}

	[Inject]
	public	GameMainController	m_MainControl	{get; set;}

	CakePattenControl	m_CakeControl;
	bool	m_TouchedCake;
	bool	m_InDraw;

	protected	override void Awake()
	{
		base.Awake();
		m_CakeControl	= FindObjectOfType<CakePattenControl>();
	}

	protected	override void	AddLockInfo()
	{

		// Reads the index as group*100 + item. Example: 102 gives id 1, so num 1 adds an
		// unlockable overlay. 103 gives id 2, so it is locked forever. 203 gives id 6, num 0, so
		// it stays unlocked. Index 0 gives -5 and returns.
		int	id	= (m_ItemInfo.index / 100 - 1) * 4 + m_ItemInfo.index % 100	- 1;
		if (id < 0)
		{
			return;
		}
		int	num	= id % 3;
		if (num == 0)
		{
			return;
		}

		m_StateControl	= CCLoad.Load<ButtonStateControl>("cake_button_state", transform);
		if (num == 2)
		{
			m_StateControl.foreverLock	= true;
		}
		m_StateControl.InitRVInfo(GameProductID.AllItems, CCFlurry.getFlurrySceneName(GameData.Instance.CurSceneID) + "_" + m_ItemInfo.GetUIName());
		m_StateControl.transform.SetLocal_Y(10);
	}

	public	override	void	InitInfo(CakeItemInfo _data)
	{
		base.InitInfo(_data);
		AddLockInfo();
		if (_data.index == 0)
		{
			m_Icon.sprite	= CCLoad.LoadSprite("cakedesign_decoration_2d_000");
			m_Icon.SetNativeSize();
		}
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
	/// When the state control takes the press (locked item), the drag is ended at once so nothing
	/// is painted.
	/// </summary>
	protected	override	void	OnStartDarg()
	{
		if (m_StateControl != null && m_StateControl.ShowRV())
		{
			base.OnCCDragEnd(null);
			return;
		}

		base.OnStartDarg();

		m_TouchedCake	= false;
		m_Icon.enabled	= false;
		m_InDraw	= false;

		// The eraser (index 0) keeps the previous pattern and only switches erase mode on.
		if (m_ItemInfo.index != 0)
		{
			m_CakeControl.SetPattenIndex(m_ItemInfo.index);
		}
		m_CakeControl.SetEraseEnable(m_ItemInfo.index == 0);

		m_InDraw	= false;
	}

	protected	override	void	OnCCDragMove(PointerEventData eventData)
	{
		if (GameMainController.SceneStaus != SceneStatus.Play)
		{
			return;
		}

		base.OnCCDragMove(eventData);
		if (CurMoveType != m_DefaultDragType)
		{
			return;
		}
		
		if (IsOutFrame() == true)
		{
			m_Icon.enabled	= true;
			m_CakeControl.PattenAnimator.gameObject.SetActive(false);
		}
		else
		{
			m_Icon.enabled	= false;
			m_CakeControl.PattenAnimator.gameObject.SetActive(true);
		}

		// Paint adds its own screen offset to this position before raycasting.
		Vector3	pos	= CCTool.GetUIToScreenPos(transform.position);

		// m_ResultChanged is set on a hit and never cleared here.
		m_InDraw	= m_CakeControl.Paint(pos);
		
		if(m_InDraw)
		{
			m_ResultChanged	= true;
		}

	}

	protected	override	void	OnCCDragEnd(PointerEventData eventData)
	{
		base.OnCCDragEnd(eventData);
		m_CakeControl.PattenAnimator.gameObject.SetActive(false);

		m_CakeControl.PaintEnd();

		CCSound.Stop(this.gameObject);
	}

	public	override	void	MoveBackFinish()
	{
		base.MoveBackFinish();
		m_Icon.enabled	= true;
	}
}
