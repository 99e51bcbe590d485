/*
 * A CCDragButton in a scroll list. A drag across the list (m_DefaultDragType; with Both it becomes
 * the axis the list does not scroll) takes the button out of the list onto the scene's
 * CCScrollDragRoot and OnStartDarg runs; a drag along the list, or any drag while enableMove is
 * off, scrolls the list instead. IsOutFrame tells whether the dragged button is still over the list.
 * Clicks are ignored while the button is dragged or moving back.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CCScrollDragButton : CCDragButton
{
    public bool enableMove = true;

    private ScrollRect m_ScrollRect;

    private ScrollRect scrollRect
    {
        get
        {
            if (m_ScrollRect == null)
            {
                m_ScrollRect = GetComponentInParent<ScrollRect>();
                if (m_ScrollRect != null && m_DefaultDragType == DragMoveType.Both)
                {
                    m_DefaultDragType = m_ScrollRect.vertical ? DragMoveType.Horizontal : DragMoveType.Vertical;
                }
            }
            return m_ScrollRect;
        }
    }

    protected override void OnButtonClick()
    {
        if (InDrag || InMoveBack)
        {
            return;
        }
        base.OnButtonClick();
    }

    /// <summary>
    /// With enableMove off every drag scrolls the list: None never matches m_DefaultDragType.
    /// </summary>
    protected override DragMoveType GetMoveType(PointerEventData eventData)
    {
        // Reading scrollRect first turns Both into the axis across the list.
        if (scrollRect == null || enableMove)
        {
            return base.GetMoveType(eventData);
        }
        return DragMoveType.None;
    }

    protected override void OnCCDragStart(PointerEventData eventData)
    {
        if (!IsButtonDrag)
        {
            // The list scrolls; the button keeps its place for the whole drag.
            if (scrollRect != null)
            {
                scrollRect.OnBeginDrag(eventData);
            }
            return;
        }
        base.OnCCDragStart(eventData);
        CCScrollDragRoot root = FindObjectOfType<CCScrollDragRoot>();
        if (root != null)
        {
            transform.SetParent(root.transform, true);
        }
        OnStartDarg();
    }

    protected virtual void OnStartDarg()
    {
    }

    protected override void OnCCDragMove(PointerEventData eventData)
    {
        if (!IsButtonDrag)
        {
            if (InDrag && scrollRect != null)
            {
                scrollRect.OnDrag(eventData);
            }
            return;
        }
        base.OnCCDragMove(eventData);
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        if (!IsButtonDrag && InDrag && scrollRect != null && eventData != null)
        {
            scrollRect.OnEndDrag(eventData);
        }
        base.OnCCDragEnd(eventData);
    }

    /// <summary>
    /// True while the dragged button's centre is still over the list, outside the scene's frame
    /// where its item applies.
    /// </summary>
    protected bool IsOutFrame()
    {
        if (scrollRect == null)
        {
            return false;
        }
        RectTransform list = scrollRect.GetComponent<RectTransform>();
        Vector3 local = list.InverseTransformPoint(transform.position);
        return list.rect.Contains(new Vector2(local.x, local.y));
    }
}
