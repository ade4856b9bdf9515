/*
 * Keeps the full-version license on Android in step with stored coupons, a stored purchase token
 * and the store's in-app billing records, and announces each change of the trial flag. The store
 * paths (StartPurchase, CheckIfPurchased and the silent check) connect billing, query or buy the
 * product, save its token through the key service, finalize it once, then call CheckLicense to
 * recompute IsTrial, and disconnect in a finally block. A stored coupon code short-circuits these
 * checks and clears the trial flag. The helper services other than the context and key service are
 * resolved from the MvvmCross container on first use, so they must be registered by then rather
 * than at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using VelroZa.Core.Data;
using VelroZa.Core.Diagnostics;
using VelroZa.Core.Services;
using VelroZa.Core.Settings;
using VelroZa.Core.ViewModels;
using VelroZa.Services;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Plugin.InAppBilling;
using Xamarin.Essentials;

namespace PriteBex.Droid.Services
{
    /// <inheritdoc />
    internal class PurchaseService : IPurchaseService
    {
        private readonly Context context;
        private const string payload = "em2yK2r2Opch3mbMY6qyZ5fgVK7XBqfrY9qN0ehzaSyHcdkFrC2kcvebAifV";
        private const string productId = "full_version_2523496b1720";

        /// <summary>
        /// States that count as owning the full version; IsFullVersionState tests against this set
        /// when CheckIfPurchased picks a purchase.
        /// </summary>
        private readonly PurchaseState[] fullVersionStates = new[]
        {
	        PurchaseState.Purchased,
	        PurchaseState.Restored
        };

        private readonly IKeyService keyService;
        /// <summary>
        /// Lazy resolution defers the container lookup until the first Value access, so
        /// constructing this service does not require these registrations yet.
        /// </summary>
        private readonly Lazy<IToastDisplayer> toastDisplayer = new Lazy<IToastDisplayer>(() => Mvx.IoCProvider.Resolve<IToastDisplayer>());
        private readonly Lazy<IDialogService> dialogService = new Lazy<IDialogService>(() => Mvx.IoCProvider.Resolve<IDialogService>());
        private readonly Lazy<IFirebaseAnalyticsService> analyticsService = new Lazy<IFirebaseAnalyticsService>(() => Mvx.IoCProvider.Resolve<IFirebaseAnalyticsService>());
        private readonly Lazy<UserSettings> userSettings = new Lazy<UserSettings>(() => new UserSettings());
        private readonly Lazy<IMvxMessenger> messenger = new Lazy<IMvxMessenger>(() => Mvx.IoCProvider.Resolve<IMvxMessenger>());
        private readonly Lazy<ICouponService> couponService = new Lazy<ICouponService>(() => Mvx.IoCProvider.Resolve<ICouponService>());

        /// <summary>
        /// Starts false, so IsTrial reports a licensed state until Init or CheckLicense first runs.
        /// </summary>
        private bool isTrial;

        public PurchaseService(Context context, IKeyService keyService)
        {
            this.context = context;
            this.keyService = keyService;
        }

        /// <inheritdoc />
        public Task Init()
		{
			// The check is synchronous, so the returned task is already complete.
			CheckLicense();
            return Task.CompletedTask;
		}

        /// <inheritdoc />
        public bool IsTrial
        {
	        get { return isTrial; }
	        private set
	        {
				// Publishing only on an actual change means subscribers see transitions; setting
				// the same value twice sends no message.
				var hasChanged = isTrial != value;
				if (!hasChanged) return;
                isTrial = value;
                messenger.Value.Publish(new IsTrialChangedMessage(this));
	        }
        }

        /// <inheritdoc />
        public void CheckLicense()
        {
	        // A coupon takes priority: HasCouponBeenUsed has already set IsTrial to false, so the
	        // stored key is not consulted.
	        if (HasCouponBeenUsed()) return;
            // Trial exactly when no usable key is stored; after RemovePurchase saves an empty
            // string, this sets IsTrial to true.
            IsTrial = !HasLicenseKey();
        }

        /// <summary>
        /// Has a side effect besides the query: when a coupon code is stored it clears the trial
        /// flag before returning true.
        /// </summary>
        private bool HasCouponBeenUsed()
        {
	        if (!couponService.Value.HasStoredCouponCode()) return false;
	        IsTrial = false;
	        return true;
        }

        /// <inheritdoc />
        public Task CheckLicenseAsync()
        {
	        // Runs on the thread pool, so the IsTrial setter and its message publish happen on
	        // that thread.
	        return Task.Run(() => { CheckLicense(); });
        }

        public async Task EnsureCheckedIfPurchasedWhenInTrial()
        {
	        // The result is discarded; any license change arrives through the CheckLicense call
	        // inside CheckIfPurchased.
	        if (IsTrial) await CheckIfPurchased();
        }

        /// <inheritdoc />
        public void CheckDebugLicense()
        {
	        // Forces trial regardless of coupon or key; any later CheckLicense recomputes and may
	        // reset it.
	        IsTrial = true;
        }

        /// <inheritdoc />
        public async Task StartCheckIfPurchased()
        {
	        // Coupon users get the purchased dialog without contacting the store.
	        if (HasCouponBeenUsed())
	        {
		        ShowPurchasedMessage();
		        return;
	        }

	        var result = await CheckIfPurchased();

	        // Null means billing could not connect or threw; false means the store answered but
	        // had no usable purchase.
	        if (result == null)
	        {
		        var errorMessageToShow = StringResources.Values["PurchaseMessage.DefaultError"];
		        toastDisplayer.Value.ShowToast(string.Empty, errorMessageToShow);
	        }
	        else if (!result.Value)
	        {
		        var errorMessageToShow = StringResources.Values["PurchaseMessage.OldPurchaseNotFound"];
		        toastDisplayer.Value.ShowToast(string.Empty, errorMessageToShow);
	        }
            else ShowPurchasedMessage();
        }

        /// <summary>
        /// Returns a tri-state: true for a coupon or a stored usable token, false when the store is
        /// reachable but has no matching purchase with a token, null when not connected or after a
        /// caught exception. Every path past the coupon check disconnects billing in the finally
        /// block, including the early return when not connected.
        /// </summary>
        private async Task<bool?> CheckIfPurchased()
        {
	        if (HasCouponBeenUsed())
	        {
		        return true;
	        }

            var billing = CrossInAppBilling.Current;
            try
            {
                var connected = await ConnectBilling(billing);
                if (!connected) return null;

                var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);

                if (purchases != null && purchases.Any(p => p.ProductId == productId))
                {
	                // Logged regardless of state, whereas the purchase actually used below must be
	                // Purchased or Restored; a product record in any other state is logged but
	                // yields false.
	                var firstPurchase = purchases
		                .FirstOrDefault(p => p.ProductId == productId);

	                DebugPurchaseState("CheckIfPurchased X: ", firstPurchase?.State);

	                var firstPurchaseFullVersion = purchases
		                .FirstOrDefault(p => p.ProductId == productId && IsFullVersionState(p.State));

	                var purchaseToken = firstPurchaseFullVersion?.PurchaseToken;
	                // A full-version record with a blank token still gives false.
	                var result = !string.IsNullOrWhiteSpace(purchaseToken);

	                if (result) await StorePurchase(billing, firstPurchaseFullVersion.PurchaseToken);
	                // Runs even when result is false, so IsTrial follows whatever key is already
	                // stored; an earlier key keeps the license.
	                CheckLicense();

	                return result;
                }
                DebugPurchaseState("CheckIfPurchased: none", null);
                return false;
            }
            catch (InAppBillingPurchaseException ex)
            {
	            DebugPurchaseState("CheckIfPurchased: InAppBillingPurchaseException", null);
	            Logs.Logger(this).LogInformation($"PurchaseError : {ex?.PurchaseError} | CheckIfPurchased()");
            }
            catch (Exception)
            {
	            DebugPurchaseState("CheckIfPurchased: Exception", null);
            }
            finally
            {
                await billing.DisconnectAsync();
            }
            // Reached only after one of the catch blocks.
            return null;
        }

        /// <inheritdoc />
		public async Task StartSilentCheckIfPurchasedOrNot()
		{
			// Silent: no message is shown when offline, not connected or after an exception.
			if (Connectivity.NetworkAccess != NetworkAccess.Internet) return;
			if (HasCouponBeenUsed())
			{
				// With a coupon the store is not queried; the coupon service revalidates its
				// stored code instead.
				await couponService.Value.ValidateStoredCode();
				return;
			}

            var billing = CrossInAppBilling.Current;
            try
            {
                var connected = await ConnectBilling(billing);
                if (!connected) return;

                var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);

                if (purchases != null && purchases.Any(p => p.ProductId == productId))
                {
					// Preference order is Purchased, then Restored, then any record of the
					// product, so a Purchased record wins even if a Restored one comes first in
					// the list.
					var firstPurchaseRaw = purchases
						.FirstOrDefault(p => p.ProductId == productId && p.State == PurchaseState.Purchased);

					if (firstPurchaseRaw == null)
					{
						firstPurchaseRaw = purchases
							.FirstOrDefault(p => p.ProductId == productId && p.State == PurchaseState.Restored);
					}

					if (firstPurchaseRaw == null)
					{
						firstPurchaseRaw = purchases
							.FirstOrDefault(p => p.ProductId == productId);
					}

					DebugPurchaseState("SilentCheck:", firstPurchaseRaw?.State);

					// Only Purchased or Restored tokens are stored; for other states the license
					// is just recomputed from the existing key.
					if (firstPurchaseRaw != null && firstPurchaseRaw.State == PurchaseState.Purchased
					 || firstPurchaseRaw != null && firstPurchaseRaw.State == PurchaseState.Restored)
					{
						await StorePurchase(billing, firstPurchaseRaw.PurchaseToken);
					}

					CheckLicense();
                }
                else
                {
	                DebugPurchaseState("SilentCheck: none", null);
	                // Also reached when the store returns null purchases. If the product is absent
	                // but a key is stored, the key is cleared, the confirmed flag reset, IsTrial
	                // recomputed, and an invalid-purchase dialog shown.
	                if (HasLicenseKey())
	                {
		                analyticsService.Value.LogPurchaseEvent("REFUNDED + ACCESS REMOVED : App usage after refunded !!!!!! (cheapskate)");
		                RemovePurchase();
		                PurchaseDeclaredInvalid();
	                }
                }
            }
            catch 
            {
	            DebugPurchaseState("SilentCheck: exception", null);
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }


        /// <inheritdoc />
        public async Task StartPurchase()
        {
	        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
	        {
		        ShowErrors(PurchaseError.AppStoreUnavailable);
				return;
			}

			// Declared outside the try so the finally block can disconnect it.
			IInAppBilling billing = CrossInAppBilling.Current;

            try
            {
	            var connected = await ConnectBilling(billing);

	            if (!connected)
	            {
		            ShowErrors(PurchaseError.AppStoreUnavailable);
		            analyticsService.Value.LogPurchaseEvent("AppStore not connected");
		            return;
	            }

                var purchase = await billing.PurchaseAsync(productId, ItemType.InAppPurchase);

                // With no purchase returned, the store is re-queried; the cancelled message
                // appears only if the user is still in trial afterwards.
                if (purchase == null)
                {
	                await CheckIfPurchased();
	                if (IsTrial) ShowErrors(PurchaseError.UserCancelled);
                }
                else
                {

                    // Restored and Purchased are handled the same way apart from the analytics
                    // label.
                    switch (purchase.State)
                    {
                        case PurchaseState.Restored:
                        {
	                        analyticsService.Value.LogPurchaseEvent("purchase restored");
	                        await StorePurchase(billing, purchase.PurchaseToken);
	                        CheckLicense();
	                        ShowPurchasedMessage();
	                        break;
                        }
                        case PurchaseState.Purchased:
                        {
	                        analyticsService.Value.LogPurchaseEvent("purchased");
	                        await StorePurchase(billing, purchase.PurchaseToken);
	                        CheckLicense();
	                        ShowPurchasedMessage();
	                        break;
                        }
                        // Any other state shows the not-finished message and stores no token.
                        default:
                        {
	                        var errorMessageToShow = StringResources.Values["PurchaseMessage.PurchaseNotFinished"];
	                        ShowErrors(null, errorMessageToShow);
	                        break;
                        }
                    }
                }
                
                // Logged after handling; purchase may be null here, which logs an empty state.
                DebugPurchaseState("StartPurchase: ", purchase?.State);
            }
            catch (InAppBillingPurchaseException ex)
            {
	            DebugPurchaseState("StartPurchase: InAppBillingPurchaseException", null);
				// AlreadyOwned is treated as recovery: CheckIfPurchased stores the existing token
				// and no error dialog is shown.
				if (ex.PurchaseError == PurchaseError.AlreadyOwned)
				{
					analyticsService.Value.LogPurchaseEvent("Already Owned");
					Logs.Logger(this).LogInformation($"PurchaseError : {PurchaseError.AlreadyOwned} ");
					await CheckIfPurchased();
					return;
				}

				analyticsService.Value.LogPurchaseEvent($"InAppBillingPurchaseException - {ex?.PurchaseError}");
                // Error codes that ShowErrors does not map produce no dialog, only a log line.
                ShowErrors(ex.PurchaseError);
            }

            catch (Exception ex)
            {
	            DebugPurchaseState("StartPurchase: Exception", null);
                analyticsService.Value.LogPurchaseEvent("InAppBillingPurchaseException");
                analyticsService.Value.LogError(ex, "InAppBillingPurchaseException");
                ShowErrors(null);
            }
            finally
            {
                await billing.DisconnectAsync();
            }

          
        }

        /// <summary>
        /// The key is stored under the product id; an empty or whitespace value counts as missing,
        /// which is how RemovePurchase revokes the license.
        /// </summary>
        private bool HasLicenseKey()
		{
			var keyAlreadyInStorage = keyService.RetrieveKey(productId);
			return !string.IsNullOrWhiteSpace(keyAlreadyInStorage);
		}

		private async Task StorePurchase(IInAppBilling billing, string purchaseToken)
		{
			// A blank token shows the incomplete-data dialog and clears any existing key, so it
			// can move a licensed user back to trial.
			var purchaseTokenKOTrue = string.IsNullOrWhiteSpace(purchaseToken);
			if (purchaseTokenKOTrue)
			{
				var purchaseDataIncomplete = StringResources.Values["PurchaseMessage.PurchaseDataIncomplete"];
				ShowErrors(null, purchaseDataIncomplete);
				RemovePurchase();
				return;
			}

			// The token is saved before finalization, so the license holds even if finalizing
			// fails; IsPurchaseConfirmed then stays false and the next stored purchase tries
			// again.
			keyService.SaveKey(productId, purchaseToken);
			await EnsurePurchaseIsConfirmed(billing);
		}

		private void RemovePurchase()
		{
			// Saves an empty string rather than deleting, which HasLicenseKey treats as no key.
			keyService.SaveKey(productId, string.Empty);
			userSettings.Value.IsPurchaseConfirmed = false;
			CheckLicense();
		}

		private void PurchaseDeclaredInvalid()
		{
			var purchaseInvalid = StringResources.Values["PurchaseMessage.PurchaseInvalid"];
			toastDisplayer.Value.ShowDialog(purchaseInvalid, true);
		}

		/// <summary>
		/// Finalizes at most once: it returns early when no key is stored or the confirmed flag is
		/// already set. The token is read back from the key service, not passed in.
		/// </summary>
		private async Task EnsurePurchaseIsConfirmed(IInAppBilling billing)
		{
			var hasNoLicenseKey = !HasLicenseKey();
			if (hasNoLicenseKey) return;

			var purchaseIsAlreadyConfirmed = userSettings.Value.IsPurchaseConfirmed;
			if (purchaseIsAlreadyConfirmed) return;

			IEnumerable<(string purchaseToken, bool success)> results;

            try
			{
				var purchaseToken = keyService.RetrieveKey(productId);
		
				results = await billing.FinalizePurchaseAsync(purchaseToken);
				
				// Confirmed only when a result entry has the same token and reports success.
				var purchaseConfirmed = results.Any(x => x.purchaseToken == purchaseToken && x.success);

				if (purchaseConfirmed)
				{
					userSettings.Value.IsPurchaseConfirmed = true;
					DebugPurchaseState("PurchaseIsConfirmed : true ", null);
				}
				else
				{
					DebugPurchaseState("PurchaseIsConfirmed : false ", null);
				}
			}
			catch (Exception ex)
			{
				DebugPurchaseState("PurchaseIsConfirmed : Exception ", null);
                analyticsService.Value.LogPurchaseEvent("Exception EnsurePurchaseIsConfirmed");
				analyticsService.Value.LogError(ex, "Exception EnsurePurchaseIsConfirmed");
			}
		}

		private async Task<bool> ConnectBilling(IInAppBilling billing)
		{
			var connected = await billing.ConnectAsync(true);
			return connected;
		}

		public void ShowPurchasedMessage()
		{
			// The final notes dialog opens from the purchased dialog's callback, so it always
			// follows it.
			dialogService.Value.OpenPurchasedMessage(dialogVm => dialogService.Value.OpenFinalNotesMessage());
		}

        /// <summary>
        /// Precedence: a non-blank forcedMessage wins; otherwise a null code gives the default
        /// error, and three codes map to their messages. Any other code, for example AlreadyOwned,
        /// leaves the message empty, so only the log line is written.
        /// </summary>
        private void ShowErrors(PurchaseError? purchaseError, string forcedMessage = null)
        {
	        var errorMessageToShow = string.Empty;

            if (string.IsNullOrWhiteSpace(forcedMessage))
            {
	            if (purchaseError == null)
	            {
		            errorMessageToShow = StringResources.Values["PurchaseMessage.DefaultError"];
                    Logs.Logger(this).LogInformation($"PurchaseError : null | ShowErrors()");
	            }
	            else
	            {
		            Logs.Logger(this).LogInformation($"PurchaseError : {purchaseError} | ShowErrors()");
		            switch (purchaseError)
					{
						case PurchaseError.AppStoreUnavailable:
							errorMessageToShow = StringResources.Values["PurchaseMessage.AppStoreUnavailable"];
							break;
						case PurchaseError.BillingUnavailable:
							errorMessageToShow = StringResources.Values["PurchaseMessage.BillingUnavailable"];
							break;
						case PurchaseError.UserCancelled:
							errorMessageToShow = StringResources.Values["PurchaseMessage.PurchaseNotFinished"];
							break;
					}
				}
            }
            else
            {
	            errorMessageToShow = forcedMessage;
            }

	        if (!string.IsNullOrWhiteSpace(errorMessageToShow))
	        {
		        toastDisplayer.Value.ShowDialog(errorMessageToShow, true);
	        }
        }

        private void DebugPurchaseState(string message, PurchaseState? newState)
        {
	        // A null state adds nothing after the trailing space, since concatenating a null
	        // nullable gives an empty string.
	        var messageToInject = message + " " + newState;
	        Logs.Logger(this).LogInformation(messageToInject);
		}
        private bool IsFullVersionState(PurchaseState? state)
        {
	        // A null state is never a full-version state.
	        return state != null && fullVersionStates.Contains(state.Value);
        }
	}
}
