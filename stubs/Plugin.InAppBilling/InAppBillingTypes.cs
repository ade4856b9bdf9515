// Stands in for Plugin.InAppBilling's purchase data (Plugin.InAppBilling): the purchase record, its
// state, the item type, the billing errors and the verifier contract.
using System;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
    public enum ItemType
    {
        InAppPurchase
    }

    public enum PurchaseState
    {
        Purchased,
        Restored
    }

    public enum PurchaseError
    {
        AppStoreUnavailable,
        BillingUnavailable,
        UserCancelled,
        AlreadyOwned
    }

    public class InAppBillingPurchase
    {
        public string ProductId { get; set; }

        public PurchaseState State { get; set; }

        public string PurchaseToken { get; set; }
    }

    public class InAppBillingPurchaseException : Exception
    {
        public InAppBillingPurchaseException(PurchaseError error, string message) : base(message)
        {
            PurchaseError = error;
        }

        public PurchaseError PurchaseError { get; }
    }

    public interface IInAppBillingVerifyPurchase
    {
    }
}
