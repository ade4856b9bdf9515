/*
 * Opens the device's mail composer so the user can send feedback to the support address. The
 * subject is the localized feedback subject with " Android" added. If no mail client is available,
 * a toast is shown, and any other failure is logged. Callers get no result and no exception either
 * way.
 */
using VelroZa.Core.Data;
using VelroZa.Core.Diagnostics;
using VelroZa.Core.Services;
using VelroZa.Core.Settings;
using VelroZa.Services;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Platforms.Android;
using System;

namespace PriteBex.Droid.Services
{
    internal class MailService : MvxAndroidTask, IMailService
    {
        private readonly Android.Content.Context context;

        public MailService(Android.Content.Context context)
        {
            this.context = context;
        }

        /// <summary>
        /// Because this is async void, callers cannot await it, so every failure has to be handled
        /// inside the method.
        /// </summary>
        public async void OpenFeedbackMail()
        {
            // The dialog view is recorded in analytics before the composer is tried, so it is
            // logged even when composing fails.
            Mvx.IoCProvider.Resolve<IFirebaseAnalyticsService>().LogPlatformDialogView("FeedbackMail");
            string recipient = AppSettings.SupportMailAdress;
            // For example, a localized subject of "Feedback" becomes "Feedback Android".
            string subject = $"{StringResources.Values["FeedbackMailSubject"]} Android";

            try
            {
                var message = new Xamarin.Essentials.EmailMessage
                {
                    Subject = subject,
                    To = new System.Collections.Generic.List<string> { recipient  }
                };
                await Xamarin.Essentials.Email.ComposeAsync(message);
                return;
            }
            catch (Xamarin.Essentials.FeatureNotSupportedException)
            {
                // Email is not supported on this device
                var toastDisplayer = Mvx.IoCProvider.Resolve<IToastDisplayer>();
                // The toast has an empty title and only a fixed message.
                toastDisplayer.ShowToast(string.Empty, "email clients not found");
            }
            catch(Exception ex)
            {
                // Errors other than a missing mail feature are logged and nothing is shown to the
                // user.
                this.Logger().LogError(ex, "Error during Mail feedback");
            }
        }
    }
}
