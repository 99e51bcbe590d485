/*
 * Drag button for ribbons. During a default-type drag the icon is shifted by (-50,50) and that
 * point is checked against the cake's ribbon control. When it lands on a layer whose pattern and
 * colour colliders agree, the ribbon is applied to that layer on every move. A lock overlay is
 * decided from the item index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TabTale;
using TabTale.Zenmenia;

public class CakeRibbonButton : CakeItemButton {

	public static CakeRibbonButton CreateButton(Transform parent, CakeItemInfo _data)
	{
		CakeRibbonButton button	= CCLoad.Load<CakeRibbonButton>("cakeCategory/cakedesign_button_ribbon", parent);
		button.InitInfo(_data);

		// Set after InitInfo, so it applies to the button once it is initialised.
		button.enableMove	= true;
		return button;
	}

	[Inject]
	public	CakeItemSingal	m_ItemSingal	{get; set;}

	CakeControl	m_CakeControl;
	Vector3	mOffset	= new Vector3(-50, 50, 0);

	protected	override void Awake()
	{
		base.Awake();
		m_CakeControl	= FindObjectOfType<CakeControl>();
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

	protected	override	void	OnStartDarg()
	{
		if (m_StateControl != null && m_StateControl.ShowRV())
		{
			base.OnCCDragEnd(null);
			return;
		}

		base.OnStartDarg();
		// Cleared per drag and set once a ribbon is placed.
		m_ResultChanged	= false;
	}

	protected	override	void	OnCCDragMove(PointerEventData eventData)
	{
		base.OnCCDragMove(eventData);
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
		if (CurMoveType != m_DefaultDragType)
		{
			return;
		}

		m_Icon.transform.localPosition	= mOffset;

		// GetTouchLayer returns -1 when no layer qualifies.
		int	layer	= m_CakeControl.RibbonControl.GetTouchLayer(mOffset);
		if (layer == -1)
		{
			return;
		}

		// Runs on each qualifying move. AddRibbon only reactivates a ribbon already on that layer,
		// so repeats do not reload it.
		m_CakeControl.RibbonControl.AddRibbon(layer, m_ItemInfo.index);

		m_ResultChanged	= true;
	}

	protected	override	void	OnCCDragEnd(PointerEventData eventData)
	{
		m_Icon.transform.localPosition	= Vector3.zero;
		base.OnCCDragEnd(eventData);
	}

	protected	override void	AddLockInfo()
	{

		// Indices 5 and 6 map to ids 5 and 4, and the rest to index-1. An id of 0 or less, or id%3
		// == 1, means no overlay, 0 means forever locked and 2 means unlockable. Example: index 3
		// gives id 2 (unlockable), 4 gives 3 (forever), 5 gives 5 (unlockable), 6 gives 4 (none).
		int	id	= m_ItemInfo.index - 1;
		if (m_ItemInfo.index == 5)
		{
			id	= 5;
		}
		else if (m_ItemInfo.index == 6)
		{
			id	= 4;
		}

		if (id <= 0)
		{
			return;
		}

		int	num	= id % 3;
		if (num == 1)
		{
			return;
		}

		m_StateControl	= CCLoad.Load<ButtonStateControl>("cake_button_state", transform);
		if (num == 0)
		{
			m_StateControl.foreverLock	= true;
		}
		m_StateControl.InitRVInfo(GameProductID.AllItems, CCFlurry.getFlurrySceneName(GameData.Instance.CurSceneID) + "_" + m_ItemInfo.GetUIName());
		// The overlay height depends on category: 12 for ribbons, -15 for toppers.
		if (m_ItemInfo.category == CakeCategory.Ribbon)
		{
			m_StateControl.transform.SetLocal_Y(12);
		}
		else if (m_ItemInfo.category == CakeCategory.Topper)
		{
			m_StateControl.transform.SetLocal_Y(-15);
		}

	}
}
