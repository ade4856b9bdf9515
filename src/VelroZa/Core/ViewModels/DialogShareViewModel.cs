/*
 * Backs a share dialog with three commands, one for Facebook, one for Twitter and one for the
 * system share route. Each command runs on a thread-pool task: it logs an analytics event naming
 * its route and records in user settings that the share question was asked. It then marshals to
 * the UI thread to show a thank-you message, whose callback performs the share. Services are
 * resolved and the settings are created on first use.
 */
using VelroZa.Core.Data;
using VelroZa.Core.Diagnostics;
using VelroZa.Core.Services;
using VelroZa.Core.Settings;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Threading.Tasks;

using MvvmCross.Core;
using MvvmCross;
using VelroZa.Core.Common;

namespace VelroZa.Core.ViewModels
{
    public class DialogShareViewModel : DialogViewModelBase
    {
        private readonly Lazy<IShareService> shareService = new Lazy<IShareService>(() => Mvx.IoCProvider.Resolve<IShareService>());
        private readonly Lazy<UserSettings> userSettings = new Lazy<UserSettings>(()=> new UserSettings());

        private readonly Lazy<IDialogService> dialogService = new Lazy<IDialogService>(() => Mvx.IoCProvider.Resolve<IDialogService>());
        private readonly Lazy<IFirebaseAnalyticsService> analyticsService = new Lazy<IFirebaseAnalyticsService>(() => Mvx.IoCProvider.Resolve<IFirebaseAnalyticsService>());

        /// <summary>
        /// A new command object is built on every read of this property. The share call is handed
        /// to the thank-you message as its callback rather than run here.
        /// </summary>
        public MvxAsyncCommand OpenShareWithFacebookCommand => new MvxAsyncCommand(() => Task.Run(() =>
        {
            analyticsService.Value.LogShareEvent("opened_facebook_view");
            userSettings.Value.IsAppShareQuestionAsked = true;

            // The dialog is opened through the UI dispatcher because this body runs on a
            // thread-pool thread.
            UiDispatcher.BeginInvokeOnUiThread(() => 
            {
                dialogService.Value.OpenSupportThankYouMessage(() =>
                {
                    shareService.Value.ShareWithFacebook();
                });
            });
        }));

        public MvxAsyncCommand OpenShareWithTwitterCommand => new MvxAsyncCommand(() => Task.Run(() =>
        {
            analyticsService.Value.LogShareEvent("opened_twitter_view");
            userSettings.Value.IsAppShareQuestionAsked = true;

            UiDispatcher.BeginInvokeOnUiThread(() =>
            {
                dialogService.Value.OpenSupportThankYouMessage(() =>
                {
                    shareService.Value.ShareWithTwitter();
                });
            });
        }));

        public MvxAsyncCommand OpenShareOtherWayCommand => new MvxAsyncCommand(() => Task.Run(() =>
        {
            analyticsService.Value.LogShareEvent("opened_os_share_view");
            userSettings.Value.IsAppShareQuestionAsked = true;

            UiDispatcher.BeginInvokeOnUiThread(() =>
            {
                dialogService.Value.OpenSupportThankYouMessage(() =>
                {
                    shareService.Value.ShareOthers();
                });
            });
        }));
    }
}
