/*
 * A parameterless signal; Dispatch calls its listeners with no arguments.
 */
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

public class DressResetCharPos : Signal
{}
