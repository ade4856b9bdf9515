/*
 * Handles the app rating prompts. One path shows a thank-you dialog whose action opens the store
 * review page for this package. The other requests the in-app review directly. Services are
 * resolved lazily from the IoC container on first use. Failures are recorded as analytics rating
 * events instead of being thrown.
 */
using MvvmCross;
using Plugin.StoreReview;
using System;
using VelroZa.Services;
using Xamarin.Essentials;
using VelroZa.Core.Services;
using VelroZa.Core.Diagnostics;

namespace PriteBex.Droid.Services
{
    internal class RateService : IRateService
    {
        /// <summary>
        /// The lazy wrappers delay resolving until the service is first used.
        /// </summary>
        private readonly Lazy<IDialogService> dialogService = new Lazy<IDialogService>(() => Mvx.IoCProvider.Resolve<IDialogService>());
        private readonly Lazy<IFirebaseAnalyticsService> analyticsService = new Lazy<IFirebaseAnalyticsService>(() => Mvx.IoCProvider.Resolve<IFirebaseAnalyticsService>());

        /// <summary>
        /// Because this is async void, exceptions cannot reach the caller, so both the dialog and
        /// the store call are wrapped in handlers.
        /// </summary>
        public async void OpenRatePage()
        {
            analyticsService.Value.LogPlatformDialogView("Rating Page");
            try
            {
                await dialogService.Value.OpenSupportThankYouMessage(() =>
                {
                    try
                    {
                        // The store page is opened only when the dialog runs this callback. A
                        // failure here is caught inside the callback, separately from a failure to
                        // show the dialog.
                        CrossStoreReview.Current.OpenStoreReviewPage(Platform.AppContext.PackageName);
                    }
                    catch (Exception)
                    {
                        analyticsService.Value.LogRatingEvent("Could not open Rate store In-App Review");
                    }
                });
            }
            catch (Exception)
            {
                analyticsService.Value.LogRatingEvent("Could not open ThankYou dialog");
            }
        }

        /// <summary>
        /// Returns true only when the review request completes without throwing, and false after
        /// logging any exception.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> OpenRatePopup()
        {
            analyticsService.Value.LogPlatformDialogView("Rating Popup");
            bool requestSucceeded = false;
            try
            {
                // With ConfigureAwait(false), the code after this line may run off the calling
                // thread.
                await CrossStoreReview.Current.RequestReview(false).ConfigureAwait(false);
                requestSucceeded = true;
            }
            catch (Exception)
            {
                analyticsService.Value.LogRatingEvent("Could not open Rate store In-App Review");
            }
            return requestSucceeded;
        }
    }
}
