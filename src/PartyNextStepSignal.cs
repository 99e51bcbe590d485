/*
 * A parameterless signal; Dispatch notifies its listeners without any data.
 */
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

public class PartyNextStepSignal : Signal
{}
