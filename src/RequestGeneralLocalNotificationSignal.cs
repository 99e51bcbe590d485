/*
 * A parameterless signal; Dispatch calls its listeners with no arguments.
 */
using strange.extensions.signal.impl;

public class RequestGeneralLocalNotificationSignal : Signal
{

}
