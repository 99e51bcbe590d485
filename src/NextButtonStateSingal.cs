/*
 * A StrangeIoC signal whose listeners receive one NextButtonState value per Dispatch.
 */
using strange.extensions.signal.impl;

public class NextButtonStateSingal : Signal<NextButtonState>
{
 
}
