/*
 * A parameterless signal; MapGiftCountTimeView dispatches it when its countdown ends and rechecks
 * the scene lock whenever it arrives.
 */
using strange.extensions.signal.impl;

public class StoreUpdatePriceSignal : Signal
{
}
