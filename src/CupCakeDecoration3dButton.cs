/*
 * Handles a palette button whose item is dropped onto a cupcake as a 3D decoration. OnStartDarg
 * sets m_ItemInDrag only when the ShowRV gate lets the drag begin. On release, OnCCDragEnd casts a
 * ray from the main camera through the pointer. If the object it hits has a CupCakeTopperCollider,
 * that object gets the decoration named from its frosting index and this item's index. A release
 * with CurMoveType equal to m_DefaultDragType also dispatches the item and marks this button
 * selected.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CupCakeDecoration3dButton : CakeItemButton
{
    public static CupCakeDecoration3dButton CreateButton(Transform parent, CakeItemInfo _data)
    {
        CupCakeDecoration3dButton button = CCLoad.Load <CupCakeDecoration3dButton>("cakeCategory/cakedesign_button_cupcakedecoration3d", parent);
        button.InitInfo(_data);
        return button;
    }
    [Inject]
    public CakeItemSingal m_ItemSingal { get; set; }

    [Inject]
    public GameMainController m_MainControl { get; set; }

    [Inject]
    public TabTale.Zenmenia.GameData gameData { get; set; }

    private CakeControl m_CakeControl;

    private bool m_ItemInDrag = false;

    protected override void Awake()
    {
        base.Awake();

        m_CakeControl = FindObjectOfType<CakeControl>();
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void InitInfo(CakeItemInfo _data)
    {
        base.InitInfo(_data);
        AddLockInfo();
    }

    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        if (m_StateControl != null && m_StateControl.ShowRV())
        {
            return;
        }
    }

    protected override void OnStartDarg()
    {
        if (m_StateControl != null && m_StateControl.ShowRV())
        {
            base.OnCCDragEnd(null);
            // Cleared so a later OnCCDragEnd call does not place the item for this refused drag.
            m_ItemInDrag = false;
            return;
        }

        m_ItemInDrag = true;
        base.OnStartDarg();
        SetUnSelected();
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);

        if (!m_ItemInDrag)
        {
            return;
        }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // The cast reaches at most 100 units; when nothing is struck, hit keeps a null collider,
        // which the check below handles.
        Physics.Raycast(ray, out hit, 100f);
        if (hit.collider != null)
        {
            CupCakeTopperCollider topCollider = hit.collider.gameObject.GetComponent<CupCakeTopperCollider> ();
            if (topCollider != null)
            {
                // The decoration name is looked up from both the hit cupcake's current frosting
                // index and this item's index.
                topCollider.setCakeDecoration3d (gameData.GetCupCakeDecorationName(topCollider.getCurFrostingIndex(),m_ItemInfo.index),m_ItemInfo.index);
            }
        }

        if (m_DefaultDragType == CurMoveType)
        {
            m_ItemSingal.Dispatch(m_ItemInfo);
            SetSelectedButton();
        }
    }

    override public void MoveBackFinish()
    {
        base.MoveBackFinish();
        if (Selected_Button == this)
        {
            // Re-highlights this button after its move-back animation if it is still
            // Selected_Button.
            SetSelected();
        }
    }
}
