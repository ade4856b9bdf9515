// Stands in for Plugin.InAppBilling's store billing (Plugin.InAppBilling.CrossInAppBilling, IInAppBilling):
// a store where this user has paid for nothing; purchases end as cancelled by the user.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Util;

namespace Plugin.InAppBilling
{
    public interface IInAppBilling
    {
        Task<bool> ConnectAsync(bool enablePendingPurchases = true);

        Task DisconnectAsync();

        Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType);

        Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType);

        Task<IEnumerable<(string purchaseToken, bool success)>> FinalizePurchaseAsync(string purchaseToken);
    }

    public static class CrossInAppBilling
    {
        private static readonly StoreBilling store = new StoreBilling();

        public static IInAppBilling Current
        {
            get { return store; }
        }

        /// <summary>
        /// For tests only: the store answers from now on that the user owns productId (a purchase
        /// in state Purchased with its own token). No setting or environment variable reaches this.
        /// </summary>
        public static void AddOwnedProductForTest(string productId)
        {
            store.AddOwnedProduct(productId);
        }

        /// <summary>
        /// The store's answers: it connects, owns what a test gave it (nothing otherwise), and the
        /// user cancels every purchase sheet.
        /// </summary>
        private class StoreBilling : IInAppBilling
        {
            private const string Tag = "InAppBilling";
            private readonly object gate = new object();
            private readonly List<InAppBillingPurchase> ownedPurchases = new List<InAppBillingPurchase>();
            private int connections;

            public void AddOwnedProduct(string productId)
            {
                lock (gate)
                {
                    if (ownedPurchases.All(p => p.ProductId != productId))
                    {
                        ownedPurchases.Add(new InAppBillingPurchase
                        {
                            ProductId = productId,
                            State = PurchaseState.Purchased,
                            PurchaseToken = Guid.NewGuid().ToString("N")
                        });
                    }
                }
            }

            /// <summary>
            /// Each caller connects and disconnects for itself, so one caller's disconnect does not
            /// cut another one off.
            /// </summary>
            public Task<bool> ConnectAsync(bool enablePendingPurchases = true)
            {
                lock (gate)
                {
                    connections++;
                }

                return Task.FromResult(true);
            }

            public Task DisconnectAsync()
            {
                lock (gate)
                {
                    connections = Math.Max(0, connections - 1);
                }

                return Task.CompletedTask;
            }

            public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
            {
                EnsureConnected();
                lock (gate)
                {
                    IEnumerable<InAppBillingPurchase> purchases = ownedPurchases.ToList();
                    return Task.FromResult(purchases);
                }
            }

            public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType)
            {
                EnsureConnected();
                lock (gate)
                {
                    if (ownedPurchases.Any(p => p.ProductId == productId))
                    {
                        return Task.FromException<InAppBillingPurchase>(
                            new InAppBillingPurchaseException(PurchaseError.AlreadyOwned, "Item already owned: " + productId));
                    }
                }

                Log.Info(Tag, "purchase of " + productId + " cancelled by the user");
                return Task.FromException<InAppBillingPurchase>(
                    new InAppBillingPurchaseException(PurchaseError.UserCancelled, "The user cancelled the purchase of " + productId));
            }

            /// <summary>
            /// Acknowledges the purchase of the token; a token of no owned purchase fails.
            /// </summary>
            public Task<IEnumerable<(string purchaseToken, bool success)>> FinalizePurchaseAsync(string purchaseToken)
            {
                EnsureConnected();
                lock (gate)
                {
                    var success = ownedPurchases.Any(p => p.PurchaseToken == purchaseToken);
                    IEnumerable<(string purchaseToken, bool success)> results = new[] { (purchaseToken, success) };
                    return Task.FromResult(results);
                }
            }

            private void EnsureConnected()
            {
                if (connections == 0)
                {
                    throw new InvalidOperationException("Not connected to the store's billing.");
                }
            }
        }
    }
}
