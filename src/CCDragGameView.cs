/*
 * Base of the views that follow the one-finger drag: each phase of the gesture (started, updated,
 * ended) reaches OnDrag while the view is registered. A subclass that calls RemoveListeners
 * early stops receiving drags.
 */
using TabTale;
using TabTale.Zenmenia;

public class CCDragGameView : GameView
{
    [Inject]
    public DragGestureSignal m_dragGestureSignal { get; set; }

    protected override void AddListeners()
    {
        base.AddListeners();
        m_dragGestureSignal.AddListener(OnDrag);
    }

    protected override void RemoveListeners()
    {
        m_dragGestureSignal.RemoveListener(OnDrag);
        base.RemoveListeners();
    }

    protected virtual void OnDrag(DragGesture pDragGesture)
    {
    }
}
