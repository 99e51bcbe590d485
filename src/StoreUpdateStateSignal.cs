/*
 * A parameterless signal; Dispatch notifies listeners without passing any data.
 */
using strange.extensions.signal.impl;

public class StoreUpdateStateSignal : Signal
{
    
}
