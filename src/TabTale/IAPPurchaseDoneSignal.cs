using UnityEngine;
using strange.extensions.signal.impl;

namespace TabTale {
    /// <summary>
    /// Dispatched when iap purchase process is complete
    /// </summary>
    public class IAPPurchaseDoneSignal : Signal<PurchaseIAPResult> { }
}
