// Stand-in for FingerGestures' gesture and finger-event types (namespace Gesture, imported everywhere by the
// global using below so that `using Gesture;`, `Gesture.DragGesture` and bare `DragGesture` all compile).
global using Gesture;
using UnityEngine;

namespace Gesture
{
	// Finished is the older name of Ended; both mean the gesture is over.
	public enum ContinuousGesturePhase
	{
		None = 0,
		Started,
		Updated,
		Ended,
		Finished = Ended
	}

	public abstract class GestureBase
	{
		public Vector2 Position;
		public Vector2 StartPosition;
		public float StartTime;
	}

	public class ContinuousGesture : GestureBase
	{
		public ContinuousGesturePhase Phase;
	}

	public class DragGesture : ContinuousGesture
	{
		public Vector2 DeltaMove;

		public Vector2 TotalMove
		{
			get
			{
				return Position - StartPosition;
			}
		}
	}

	// Delta: change of the gap between the two fingers since the last update, in pixels (positive spreads apart).
	public class PinchGesture : ContinuousGesture
	{
		public float Delta;
	}

	public class TapGesture : GestureBase
	{
	}

	public class SwipeGesture : GestureBase
	{
	}

	public class FingerEvent
	{
		public Vector2 Position;
	}

	public class FingerDownEvent : FingerEvent
	{
	}

	public class FingerUpEvent : FingerEvent
	{
	}
}
