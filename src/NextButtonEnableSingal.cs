/*
 * A StrangeIoC signal whose listeners each receive one bool per Dispatch.
 */
using strange.extensions.signal.impl;

public class NextButtonEnableSingal : Signal<bool>
{
}
