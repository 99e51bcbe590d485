/*
 * A signal whose listeners receive an AssetCategoryType and a bool on each Dispatch.
 */
using strange.extensions.signal.impl;

public class ShowOrHideToolTipSignal : Signal<AssetCategoryType,bool>
{
}
