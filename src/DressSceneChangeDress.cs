/*
 * A signal that passes one DressCategory value to its listeners on each Dispatch.
 */
using strange.extensions.signal.impl;

public class DressSceneChangeDress : Signal<DressCategory>
{
}
