/*
 * Declares StrangeIoC signals, one per finger gesture or event type, plus a bool signal that turns
 * finger gestures on and off.
 */
using strange.extensions.signal.impl;

namespace TabTale.Zenmenia
{
	public class TapGestureSignal : Signal<TapGesture>{
	}  
	
	public class PinchGestureSignal : Signal<PinchGesture>{
	}
	
	public class SwipeGestureSignal : Signal<SwipeGesture>{
	}
	
	public class TwoFingerDragGestureSignal : Signal<DragGesture>{
	}

	public class UpEventSignal : Signal<FingerUpEvent>{
	}
	
	public class EnableFingerGestureSignal : Signal<bool>{
	}
}
