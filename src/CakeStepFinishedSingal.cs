/*
 * Signal that carries which CakeStep has finished.
 */
using strange.extensions.signal.impl;
using UnityEngine;

public class CakeStepFinishedSingal : Signal<CakeStep> {}
