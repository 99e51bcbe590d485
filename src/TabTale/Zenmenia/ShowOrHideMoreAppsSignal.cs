/*
 * A signal carrying one bool, declared inside a namespace rather than at global scope.
 */
using strange.extensions.signal.impl;

namespace TabTale.Zenmenia
{
    public class ShowOrHideMoreAppsSignal : Signal<bool>
    {
    }
}
