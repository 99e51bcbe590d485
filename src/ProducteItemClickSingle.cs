/*
 * A signal that passes one string to its listeners on each Dispatch.
 */
using strange.extensions.signal.impl;

public class ProducteItemClickSingle : Signal<string>
{
}
