/*
 * A signal that passes one bool to its listeners on each Dispatch.
 */
using strange.extensions.signal.impl;
using TabTale;
using UnityEngine;

public class GameKeepTransitionSignal : Signal<bool>
{
}
