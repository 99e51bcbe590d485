/*
 * A parameterless StrangeIoC signal; Dispatch notifies listeners without passing any data.
 */
using strange.extensions.signal.impl;

public class UpdateRvButtonSignal : Signal
{
}
