/*
 * A CCButton that can be dragged. The first movement picks CurMoveType (Horizontal or Vertical,
 * or Both when the button drags every way); when it is m_DefaultDragType the button follows the
 * pointer on the UI canvas. On release, or StopDrag, it goes back to where it started, tweened when
 * BackAnimation is set, and MoveBackFinish puts it back in place. Drag events after the drag has
 * ended (InDrag false) reach no hook, so a subclass ending the drag early ends it once.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CCDragButton : CCButton, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private const float BACK_TIME = 0.3f;

    [SerializeField]
    protected DragMoveType m_DefaultDragType = DragMoveType.Both;

    public bool BackAnimation = true;

    private DragMoveType m_CurMoveType = DragMoveType.None;
    private bool m_InDrag;
    private bool m_InMoveBack;
    private Transform m_StartParent;
    private Vector3 m_StartLocalPos;
    private int m_StartSibling;

    public DragMoveType CurMoveType
    {
        get { return m_CurMoveType; }
    }

    public bool InDrag
    {
        get { return m_InDrag; }
    }

    public bool InMoveBack
    {
        get { return m_InMoveBack; }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!m_Enable || m_InDrag || m_InMoveBack)
        {
            return;
        }
        m_CurMoveType = GetMoveType(eventData);
        m_InDrag = true;
        m_StartParent = transform.parent;
        m_StartLocalPos = transform.localPosition;
        m_StartSibling = transform.GetSiblingIndex();
        OnCCDragStart(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (m_InDrag)
        {
            OnCCDragMove(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (m_InDrag)
        {
            OnCCDragEnd(eventData);
        }
    }

    protected virtual DragMoveType GetMoveType(PointerEventData eventData)
    {
        if (m_DefaultDragType == DragMoveType.Both)
        {
            return DragMoveType.Both;
        }
        Vector2 move = eventData.position - eventData.pressPosition;
        if (move == Vector2.zero)
        {
            move = eventData.delta;
        }
        return Mathf.Abs(move.x) > Mathf.Abs(move.y) ? DragMoveType.Horizontal : DragMoveType.Vertical;
    }

    protected bool IsButtonDrag
    {
        get { return m_CurMoveType == m_DefaultDragType; }
    }

    protected virtual void OnCCDragStart(PointerEventData eventData)
    {
    }

    protected virtual void OnCCDragMove(PointerEventData eventData)
    {
        if (m_InDrag && IsButtonDrag)
        {
            transform.position = CCTool.GetScreenToUIWorldPos(eventData.position);
        }
    }

    /// <summary>
    /// eventData may be null when a subclass ends the drag itself.
    /// </summary>
    protected virtual void OnCCDragEnd(PointerEventData eventData)
    {
        StopDrag();
    }

    public void StopDrag()
    {
        if (!m_InDrag)
        {
            return;
        }
        m_InDrag = false;
        if (!IsButtonDrag)
        {
            return;
        }
        m_InMoveBack = true;
        if (BackAnimation && m_StartParent != null)
        {
            LeanTween.move(gameObject, m_StartParent.TransformPoint(m_StartLocalPos), BACK_TIME).setOnComplete(MoveBackFinish);
        }
        else
        {
            MoveBackFinish();
        }
    }

    public virtual void MoveBackFinish()
    {
        m_InMoveBack = false;
        transform.SetParent(m_StartParent, true);
        transform.SetSiblingIndex(m_StartSibling);
        transform.localPosition = m_StartLocalPos;
    }
}
