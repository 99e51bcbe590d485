/*
 * A signal that passes one int to its listeners on each Dispatch.
 */
using strange.extensions.signal.impl;

public class CakeTopperConfirmSingal : Signal<int>
{
}
