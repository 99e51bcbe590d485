/*
 * A signal that passes one bool to its listeners on each Dispatch.
 */
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

public class DressColorBarShowSignal : Signal<bool>
{
}
