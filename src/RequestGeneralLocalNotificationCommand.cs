/*
 * A command whose Execute retains and then at once releases itself, doing nothing else.
 */
using strange.extensions.command.impl;

public class RequestGeneralLocalNotificationCommand : Command
{
    public override void Execute()
    {
		Retain();
		Release();
    }
}
