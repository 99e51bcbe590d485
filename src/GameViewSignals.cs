/*
 * Signals the game's views inject: the finger drag gesture, named button presses, the scene's
 * save point and popup closing.
 */
using strange.extensions.signal.impl;

namespace TabTale.Zenmenia
{
	// Every one-finger drag phase (started, updated, ended) from the gesture dispatcher.
	public class DragGestureSignal : Signal<DragGesture>
	{
	}

	// The name of the TallenorNameButtonView that was pressed.
	public class GameCommonNameButtonSignal : Signal<string>
	{
	}
}

// Sent when a scene ends, so its parts save what the player made.
public class SceneProcessSaveSignal : Signal
{
}

// Sent when a scene ends, so popups still open close themselves.
public class CCPopupViewCloseSignal : Signal
{
}

// The key of the popup that has just closed.
public class OnPopupClosedSingnal : Signal<string>
{
}
