/*
 * A signal that passes one int to every listener on each Dispatch.
 */
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

public class PartyNextCharSignal : Signal<int>
{}
