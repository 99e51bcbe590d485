/*
 * A signal that passes one SceneStatus value to every listener on each Dispatch.
 */
using strange.extensions.signal.impl;

public class SceneStatusChangedSingal : Signal<SceneStatus>
{
}
