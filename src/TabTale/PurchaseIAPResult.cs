/*
 * Carries the outcome of an in-app purchase: the item, a result code and a billing error. Building
 * it with only the item yields PURCHASE_SUCCESS and TABTALE_BILLING_NONE.
 */
using UnityEngine;
using TabTale;

namespace TabTale {
    public class PurchaseIAPResult {
		public InAppPurchasableItem purchasedItem;
        public PurchaseIAPResultCode result;
        public BillerErrors error;

        public PurchaseIAPResult(InAppPurchasableItem purchasedItem, PurchaseIAPResultCode result = PurchaseIAPResultCode.PURCHASE_SUCCESS, BillerErrors error = BillerErrors.TABTALE_BILLING_NONE) {
            this.purchasedItem= purchasedItem;
            this.result = result;
            this.error = error;
        }
    }
}
