/*
 * Covers the trial limit and its single extension, the startup and detail-page rating prompts, the
 * share prompt, and coupon handling. Tests set persisted values with UserSettings object
 * initializers. Platform services are recording fakes from TestApp. The tests then check which
 * dialog, mail or toast calls were made and which arguments they received.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using VelroZa.Core.Services;
using VelroZa.Core.Settings;
using VelroZa.Core.ViewModels;
using VelroZa.Services;
using Xunit;

namespace VelroZa.Tests
{
    /// <summary>
    /// Trial limit and its one extension, the rating and share prompts, and coupon redemption
    /// against the licence host (which cannot be reached here, so it refuses).
    /// </summary>
    public class ServiceTests
    {
        public ServiceTests()
        {
            TestApp.Reset();
        }

        [Fact]
        public void TrialEndsAfterADayAndOneExtensionGivesEightySeconds()
        {
            // A first-startup tick value of 0 lets EnsureFirstStartupTimeIsSet record the current
            // time, so the trial starts fresh.
            var settings = new UserSettings { FirstStartupUtcTimeInTicks = 0, TrialToolUsageCounter = 300, HasTrialToolUsageCounterBeenReset = false };
            var trial = new TrialService();
            trial.EnsureFirstStartupTimeIsSet();
            Assert.False(trial.IsTrialUsageExceeded());

            // Moving the first startup 25 hours back pushes the trial past its one-day limit.
            settings.FirstStartupUtcTimeInTicks = DateTime.UtcNow.AddHours(-25).Ticks;
            Assert.True(trial.IsTrialUsageExceeded());

            // Only users who used the tool for at most four minutes are offered the extension.
            var dialogs = TestApp.Get<IDialogService>();
            trial.OpenTrialDialog();
            // With 300 seconds used, more than four minutes, argument 3 of the dialog (the
            // extension callback) is null, so no extension is offered.
            Assert.Null(dialogs.Args("OpenTrialMessage")[3]);
            settings.TrialToolUsageCounter = 100;
            trial.OpenTrialDialog();
            // With 100 seconds used, argument 4 is true and the extension is offered.
            Assert.True((bool)dialogs.Args("OpenTrialMessage")[4]);

            var lockChanges = 0;
            // The subscription is disposed when the using block ends, so only the message sent by
            // the extension callback is counted.
            using (Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<HasMicTrialLockChangedMessage>(m => lockChanges++))
            {
                ((Action<DialogViewModelBase>)dialogs.Args("OpenTrialMessage")[3])(null);
            }

            // Taking the extension sends exactly one HasMicTrialLockChangedMessage.
            Assert.Equal(1, lockChanges);
            Assert.False(trial.IsTrialUsageExceeded());
            trial.AddTrialToolUsageSeconds(81);
            // By the test name, the extension allows 80 seconds, so adding 81 seconds exceeds the
            // trial again.
            Assert.True(trial.IsTrialUsageExceeded());
            trial.OpenTrialDialog();
            // The extension can be taken only once, so the second dialog again has no callback.
            Assert.Null(dialogs.Args("OpenTrialMessage")[3]);
        }

        [Fact]
        public void PurchasedStartsBringTheStartupRatingAndSharePrompts()
        {
            // The object is discarded at once. Only its effect on the stored settings matters,
            // because later UserSettings instances read those same values.
            new UserSettings { AppAsPurchasedStartCounter = 0, AppAsTrialStartCounter = 0, HasAppRateQuestionEverBeenAsked = false, IsAppShareQuestionAsked = false, DoNotAskForRatingAgain = false, HasAppRatePageEverBeenOpened = false };
            var requests = new UserRequestService();
            var purchase = TestApp.Get<IPurchaseService>();

            // The fake answers by member name, so a property getter is keyed by its get_ prefix.
            purchase.Answers["get_IsTrial"] = true;
            new MoodOverviewViewModel().Start();
            // A start while IsTrial is true raises only the trial start counter.
            Assert.Equal(1, new UserSettings().AppAsTrialStartCounter);

            purchase.Answers["get_IsTrial"] = false;
            var ratingStarts = new List<int>();
            var shareStarts = new List<int>();
            // Sixteen purchased starts are made, and each one records whether the rating and share
            // prompts would be asked.
            for (var start = 1; start <= 16; start++)
            {
                new MoodOverviewViewModel().Start();
                if (requests.ShouldAppAskRatingRequestAtStartup()) ratingStarts.Add(start);
                if (requests.ShouldAppAskShareRequestAtStartup()) shareStarts.Add(start);
            }

            // The rating prompt is expected on starts 11 through 16, and the share prompt only on
            // start 15.
            Assert.Equal(Enumerable.Range(11, 6), ratingStarts);
            Assert.Equal(new[] { 15 }, shareStarts);
        }

        [Fact]
        public void DetailPageAsksForRatingEveryFourStartsUntilTheUserDislikesTheApp()
        {
            var settings = new UserSettings { AppAsPurchasedStartCounter = 1, HasAppRateQuestionEverBeenAsked = false, DoNotAskForRatingAgain = false, HasAppRatePageEverBeenOpened = false, UserNotLikedApp = false };
            var requests = new UserRequestService();
            var dialogs = TestApp.Get<IDialogService>();
            // One purchased start is too few for the detail-page rating request.
            Assert.False(requests.ShouldAppAskRatingRequest());

            settings.AppAsPurchasedStartCounter = 2;
            Assert.True(requests.ShouldAppAskRatingRequest());
            requests.StartRatingRequest();
            // Once StartRatingRequest has run, no further request is made in the same run.
            Assert.False(requests.ShouldAppAskRatingRequest());

            // The per-instance settings are reset, so the request can be asked again in this test.
            CurrentAppInstanceSettings.Instance.SetDefaultValues();
            settings.AppAsPurchasedStartCounter = 5;
            Assert.False(requests.ShouldAppAskRatingRequest());
            settings.AppAsPurchasedStartCounter = 6;
            // Asking every four starts gives starts 2 and then 6, and start 5 is skipped.
            Assert.True(requests.ShouldAppAskRatingRequest());

            // "No, I don't like it" leads to the feedback mail and ends the rating requests.
            ((Action<DialogViewModelBase>)dialogs.Args("OpenDoYouLikeQuestion")[1])(null);
            ((Action<DialogViewModelBase>)dialogs.Args("OpenFeedbackRequest")[0])(null);
            // The feedback callback opens the feedback mail through the mail fake.
            Assert.Contains(TestApp.Get<IMailService>().Calls, c => c.Name == "OpenFeedbackMail");
            // After the user says they do not like the app, no more rating requests are made.
            Assert.False(requests.ShouldAppAskRatingRequest());
        }

        [Fact]
        public async Task RefusedLicenceRequestTellsTheUserAndStoresNoCode()
        {
            // Both the stored code and the instance id start empty, so any value later found was
            // written during redemption.
            var settings = new UserSettings { CouponCode = string.Empty, AppInstanceId = string.Empty };
            var coupons = new CouponService();
            var toasts = TestApp.Get<IToastDisplayer>();

            // A link without a code fails without any message to the user.
            Assert.False(await coupons.RegisterCouponCode("http://app.example/coupon?nocode"));
            Assert.Empty(toasts.Calls);

            Assert.False(await coupons.RegisterCouponCode("http://app.example/coupon?code=12x9AB"));
            var expected = VelroZa.Core.Data.StringResources.Values["PurchaseMessage.AppStoreUnavailable"];
            // A refused request shows the AppStoreUnavailable text both as a toast (argument 1)
            // and as a dialog.
            Assert.Equal(expected, toasts.Args("ShowToast")[1]);
            Assert.Equal(expected, toasts.Args("ShowDialog")[0]);
            Assert.False(coupons.HasStoredCouponCode());
            // The attempt creates and stores a GUID instance id, even though redemption fails.
            Assert.True(Guid.TryParse(settings.AppInstanceId, out _));
            // The purchase service's licence check is not reached on this path.
            Assert.DoesNotContain(TestApp.Get<IPurchaseService>().Calls, c => c.Name == "CheckLicenseAsync");
        }

        [Fact]
        public async Task StoredCodeIsKeptQuietlyWhenTheLicenceHostCannotBeReached()
        {
            new UserSettings { CouponCode = "12x9AB" };
            var coupons = new CouponService();

            // Validation fails, but the stored code stays in place and no toast or dialog is
            // shown.
            Assert.False(await coupons.ValidateStoredCode());

            Assert.True(coupons.HasStoredCouponCode());
            Assert.Empty(TestApp.Get<IToastDisplayer>().Calls);
        }
    }
}
