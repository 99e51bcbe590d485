/*
 * A signal that passes one CCDressItemData object to its listeners on each Dispatch.
 */
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

public class DressColorInitSignal : Signal<CCDressItemData>
{
}
