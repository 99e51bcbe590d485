/*
 * A signal that passes one int to its listeners on each Dispatch.
 */
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

public class PartyPlayAnimSignal : Signal<int>
{}
