/*
 * Decides when to ask the user for a rating or a share, and runs those dialog flows. Each check
 * reads counters and flags from userSettings, mainly AppAsPurchasedStartCounter. The non-startup
 * checks also read CurrentAppInstanceSettings.Instance, where a rating or share request already
 * marked there blocks both. Starting a request sets the flags these checks read, which is what
 * throttles repeated prompts.
 */
using VelroZa.Core.Common;
using VelroZa.Core.Diagnostics;
using VelroZa.Core.Settings;
using VelroZa.Core.ViewModels;
using VelroZa.Services;
using System;
using Xamarin.Essentials;
using MvvmCross;

namespace VelroZa.Core.Services
{
    public class UserRequestService : IUserRequestService
    {
        private readonly TimeSpan bufferTimeAfterMicrophoneUsage = TimeSpan.FromSeconds(0);

        private const int ShowRateRequestAtStartupWhenNeverAskedBefore = 11;
        private const int ShowRateRequestAtAppStartCount = 2;
        private const int ShowRateRequestInterval = 4;
        private const int ShowShareRequestAtStartupWhenNeverAskedBefore = 15;
        private const int ShowShareRequestAtAppStartCount = 4;

        private readonly UserSettings userSettings = new UserSettings();
        private readonly Lazy<IRateService> rateService = new Lazy<IRateService>(() => Mvx.IoCProvider.Resolve<IRateService>());
        private readonly Lazy<IMailService> mailService = new Lazy<IMailService>(() => Mvx.IoCProvider.Resolve<IMailService>());
        private readonly Lazy<IDialogService> dialogService = new Lazy<IDialogService>(() => Mvx.IoCProvider.Resolve<IDialogService>());
        private readonly Lazy<IFirebaseAnalyticsService> analyticsService = new Lazy<IFirebaseAnalyticsService>(() => Mvx.IoCProvider.Resolve<IFirebaseAnalyticsService>());
        private string ratingQuestionOrigin;

        public bool ShouldAppAskRatingRequestAtStartup()
        {
            if (userSettings.DoNotAskForRatingAgain || userSettings.HasAppRatePageEverBeenOpened)
                return false;

            if (userSettings.HasAppRateQuestionEverBeenAsked)
            {
                return false;
            }

            var appAsPurchasedStartCounter = userSettings.AppAsPurchasedStartCounter;
            // Example: the startup prompt first qualifies on the 11th counted start, and stops
            // once any rating question has been asked.
            if (appAsPurchasedStartCounter < ShowRateRequestAtStartupWhenNeverAskedBefore)
            {
                return false;
            }

            this.ratingQuestionOrigin = "Startup";

            return true;
        }

        public bool ShouldAppAskRatingRequest()
        {
            var settings = CurrentAppInstanceSettings.Instance;
            if (settings.HasRequestedRating || settings.HasRequestedSharing)
            {
                return false;
            }

            if (userSettings.DoNotAskForRatingAgain || userSettings.HasAppRatePageEverBeenOpened || userSettings.UserNotLikedApp)
                return false;

            var lastStartCountWhenDetailPageAskedReview = userSettings.LastStartCountWhenDetailPageAskedReview;

            var appAsPurchasedStartCounter = userSettings.AppAsPurchasedStartCounter;
            if (appAsPurchasedStartCounter < ShowRateRequestAtAppStartCount)
            {
                return false;
            }

            // After an earlier ask, at least four more starts must pass. A last ask at start 5
            // blocks starts 6 to 8 and allows start 9.
            if (userSettings.HasAppRateQuestionEverBeenAsked && appAsPurchasedStartCounter - lastStartCountWhenDetailPageAskedReview < ShowRateRequestInterval)
            {
                return false;
            }

            this.ratingQuestionOrigin = "detailview";

            return true;
        }

        public bool ShouldAppAskShareRequest()
        {
            var settings = CurrentAppInstanceSettings.Instance;
            if (settings.HasRequestedRating || settings.HasRequestedSharing)
            {
                return false;
            }

            if (userSettings.IsAppShareQuestionAsked)
            {
                return false;
            }

            // Example: a share question may be offered from the 4th counted start onward, until
            // StartShareRequest marks it as asked.
            if (userSettings.AppAsPurchasedStartCounter < ShowShareRequestAtAppStartCount)
            {
                return false;
            }

            return true;
        }

        public bool ShouldAppAskShareRequestAtStartup()
        {
            if (userSettings.IsAppShareQuestionAsked)
            {
                return false;
            }

            var appAsPurchasedStartCounter = userSettings.AppAsPurchasedStartCounter;
            // Only the exact 15th start qualifies, so if the question is not asked then, this
            // startup check never passes again.
            if (appAsPurchasedStartCounter != ShowShareRequestAtStartupWhenNeverAskedBefore)
            {
                return false;
            }

            return true;
        }

        public void StartShareRequest()
        {
            // Setting the instance flag blocks ShouldAppAskRatingRequest and
            // ShouldAppAskShareRequest for as long as that shared instance keeps it.
            CurrentAppInstanceSettings.Instance.HasRequestedSharing = true;
            userSettings.IsAppShareQuestionAsked = true;
            dialogService.Value.OpenShareRequest();
        }

        public void StartRatingPopup()
        {
            // Runs on the UI thread, and the flags are written after the await inside that
            // callback.
            UiDispatcher.BeginInvokeOnUiThread(async () =>
            {
                // Flags are set only when the rate service reports it could show the popup, so a
                // failed attempt leaves the rating checks open.
                var canRateNow = await rateService.Value.OpenRatePopup();
                if (canRateNow)
                {
                    CurrentAppInstanceSettings.Instance.HasRequestedRating = true;
                    this.userSettings.HasAppRateQuestionEverBeenAsked = true;
                }
            });
        }

        public void StartRatingRequest()
        {
            // Recorded before any branch so the interval in ShouldAppAskRatingRequest counts from
            // this attempt, even on iOS, where the flags wait for the popup result.
            userSettings.LastStartCountWhenDetailPageAskedReview = userSettings.AppAsPurchasedStartCounter;
            analyticsService.Value.LogRatingEvent("Trying to start Rating Request");
            // On iOS the do-you-like dialog is skipped and the rate popup is requested directly.
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                this.StartRatingPopup();
                return;
            }

            // On other platforms the flags are set before the first dialog opens, so declining or
            // closing it still counts as having been asked.
            CurrentAppInstanceSettings.Instance.HasRequestedRating = true;
            userSettings.HasAppRateQuestionEverBeenAsked = true;

            dialogService.Value.OpenDoYouLikeQuestion(
                doYouLikeModel =>
                {
                    this.analyticsService.Value.LogRatingEvent("liked app");
                    this.userSettings.UserLikedApp = true;

                    dialogService.Value.OpenRateRequest(
                        rateRequestModel =>
                        {
                            UiDispatcher.BeginInvokeOnUiThread(() =>
                            {
                                analyticsService.Value.LogRatingEvent("wants to rate");
                                this.StartRatingPopup();
                                // Marking the rate page as opened stops every later rating check,
                                // both at startup and in the detail view.
                                userSettings.HasAppRatePageEverBeenOpened = true;
                            });
                        },
                        rateRequestModel =>
                        {
                            analyticsService.Value.LogRatingEvent("not wants to rate");
                        },
                        this.OnCloseRateRequestDialog);
                },
                doYouLikeModel =>
                {
                    this.analyticsService.Value.LogRatingEvent("not liked app");
                    this.userSettings.UserLikedApp = false;
                    // UserNotLikedApp blocks ShouldAppAskRatingRequest from now on; the startup
                    // check does not read it.
                    this.userSettings.UserNotLikedApp = true;

                    dialogService.Value.OpenFeedbackRequest(
                        feedbackRequestModel =>
                        {
                            this.analyticsService.Value.LogRatingEvent("not liked app sends feedback");
                            mailService.Value.OpenFeedbackMail();
                        });
                },
                this.OnCloseRateRequestDialog);
        }

        private void OnCloseRateRequestDialog(DialogViewModelBase dialogViewModel)
        {
            // The same close handler serves both the do-you-like dialog and the rate-request
            // dialog, and a ticked box stops all later rating checks.
            if (dialogViewModel != null && dialogViewModel.IsChecked)
            {
                userSettings.DoNotAskForRatingAgain = true;
                analyticsService.Value.LogRatingEvent("do not ask again checked");
            }
        }

        private bool HasUsedMicrophoneRecently()
        {
            var now = DateTime.UtcNow;
            var timeSpanMicrophone = now - userSettings.LastMicrophoneUsageUtcTime;
            // With the zero buffer, this is true only when the stored usage time lies after the
            // current UTC time.
            return timeSpanMicrophone < this.bufferTimeAfterMicrophoneUsage;
        }
    }
}
