/*
 * Turns the FingerGestures messages sent to this object into the game's gesture signals, so views
 * listen to touches through injection, and switches the FingerGestures component on or off when
 * EnableFingerGestureSignal says so. The FingerGestures component is added here when the object
 * has none.
 */
using UnityEngine;

namespace TabTale.Zenmenia
{
	public class GestureSignalDispatcher : GameView
	{
		[Inject]
		public DownEventSignal downEventSignal { get; set; }
		[Inject]
		public UpEventSignal upEventSignal { get; set; }
		[Inject]
		public DragGestureSignal dragGestureSignal { get; set; }
		[Inject]
		public TapGestureSignal tapGestureSignal { get; set; }
		[Inject]
		public PinchGestureSignal pinchGestureSignal { get; set; }
		[Inject]
		public SwipeGestureSignal swipeGestureSignal { get; set; }
		[Inject]
		public TwoFingerDragGestureSignal twoFingerDragGestureSignal { get; set; }
		[Inject]
		public EnableFingerGestureSignal enableFingerGestureSignal { get; set; }

		private FingerGestures m_FingerGestures;

		protected override void Awake()
		{
			m_FingerGestures = GetComponent<FingerGestures>();
			if (m_FingerGestures == null)
			{
				m_FingerGestures = gameObject.AddComponent<FingerGestures>();
			}
			base.Awake();
		}

		protected override void AddListeners()
		{
			base.AddListeners();
			enableFingerGestureSignal.AddListener(OnEnableFingerGesture);
		}

		protected override void RemoveListeners()
		{
			enableFingerGestureSignal.RemoveListener(OnEnableFingerGesture);
			base.RemoveListeners();
		}

		private void OnEnableFingerGesture(bool enable)
		{
			m_FingerGestures.enabled = enable;
		}

		private void OnFingerDown(FingerDownEvent e)
		{
			downEventSignal.Dispatch(e);
		}

		private void OnFingerUp(FingerUpEvent e)
		{
			upEventSignal.Dispatch(e);
		}

		private void OnDrag(DragGesture gesture)
		{
			dragGestureSignal.Dispatch(gesture);
		}

		private void OnTap(TapGesture gesture)
		{
			tapGestureSignal.Dispatch(gesture);
		}

		private void OnPinch(PinchGesture gesture)
		{
			pinchGestureSignal.Dispatch(gesture);
		}

		private void OnSwipe(SwipeGesture gesture)
		{
			swipeGestureSignal.Dispatch(gesture);
		}

		private void OnTwoFingerDrag(DragGesture gesture)
		{
			twoFingerDragGestureSignal.Dispatch(gesture);
		}
	}
}
