/*
 * Shares the app link through Android intents launched by the MvvmCross task base. The tweet path
 * and the web fallback for the other service open a web share URL built from UrlEncode. The other
 * service first tries a direct send to its installed app through SharingToSocialMedia and
 * CheckAppIsInstalled. ShareOthers hands a subject and body to the system chooser. Every path
 * reports its outcome with a toast from the IoC-resolved IToastDisplayer, using a localized
 * opening message on success or the default error message when launching fails.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using VelroZa.Core.Data;
using VelroZa.Core.Services;
using VelroZa.Services;
using Java.Net;
using MvvmCross;
using MvvmCross.Platforms.Android;

namespace PriteBex.Droid.Services
{
    public class ShareService : MvxAndroidTask, IShareService
    {
        private const string appUrl = "https://www.app-site.example";
        private const string appUrlShort = "https://www.app-site.example";

        private const string appTweetPicUrl = "https://pbs.twimg.com/media/E1p16-gWUAESfx7?format=jpg";

        public string FacebookApplicationName { get; } = "com.facebook.katana";

        public string TwitterApplicationName { get; } = "com.twitter.android";

        public string InstagramApplicationName { get; } = "com.instagram.android";

        public string PinterestApplicationName { get; } = "com.pinterest";
        /// <summary>
        /// The post text is the localized message, an arrow and the short app url joined by spaces.
        /// </summary>
        public void ShareWithTwitter()
        {
            var messageKey = "ShareUs.PostMessage";
            var postMessage = new[] { StringResources.Values[messageKey], "->", appUrlShort };
            var messageToPost = string.Join(" ", postMessage);

            try
            {
                // Both query values are URL-encoded. If encoding fails, UrlEncode yields an empty
                // value, so the URL is still built.
                var url = "https://twitter.com/intent/tweet?url=" + UrlEncode(appTweetPicUrl) + "&text=" + UrlEncode(messageToPost);
                var intent = new Intent(Intent.ActionView);
                intent.SetData(Android.Net.Uri.Parse(url));
                // The request code 0 is not inspected anywhere shown, so no result is handled.
                StartActivityForResult(0, intent);

                var toastDisplayer = Mvx.IoCProvider.Resolve<IToastDisplayer>();
                toastDisplayer.ShowToast(string.Empty, StringResources.Values["ShareUs.TwitterOpeningMessage"]);
            }
            catch
            {
                var toastDisplayer = Mvx.IoCProvider.Resolve<IToastDisplayer>();
                toastDisplayer.ShowToast(string.Empty, StringResources.Values["DefaultErrorMessage"]);
            }
        }

        public void ShareWithFacebook()
        {
            // Returns true only when the app is installed and the send intent started, in which
            // case the web sharer is skipped.
            var shared = SharingToSocialMedia(FacebookApplicationName, appUrl);
            if (shared)
            {
                var toastDisplayer = Mvx.IoCProvider.Resolve<IToastDisplayer>();
                toastDisplayer.ShowToast(string.Empty, StringResources.Values["ShareUs.FacebookOpeningMessage"]);
                return;
            }
            try
            {
                var url = "https://www.facebook.com/sharer/sharer.php?u=" + UrlEncode(appUrl);
                var intent = new Intent(Intent.ActionView);
                intent.SetData(Android.Net.Uri.Parse(url));
                StartActivityForResult(0, intent);

                var toastDisplayer = Mvx.IoCProvider.Resolve<IToastDisplayer>();
                toastDisplayer.ShowToast(string.Empty, StringResources.Values["ShareUs.FacebookOpeningMessage"]);
            }
            catch
            {
                var toastDisplayer = Mvx.IoCProvider.Resolve<IToastDisplayer>();
                toastDisplayer.ShowToast(string.Empty, StringResources.Values["DefaultErrorMessage"]);
            }
        }

        public void ShareOthers()
        {
            var intent = new Intent(Intent.ActionSend);
            intent.SetType("text/plain");
            intent.PutExtra(Intent.ExtraSubject, StringResources.Values["ShareUs.MailSubject"]);
            // The localized mail message, a space, a newline and the app url form the shared text.
            var shareBody = StringResources.Values["ShareUs.MailMessage"] + " " + Environment.NewLine + appUrl;
            intent.PutExtra(Intent.ExtraText, shareBody);
            try
            {
                // An empty chooser title leaves the chooser with no custom heading.
                StartActivityForResult(0, Intent.CreateChooser(intent, string.Empty));
            }
            catch
            {
                var toastDisplayer = Mvx.IoCProvider.Resolve<IToastDisplayer>();
                toastDisplayer.ShowToast(string.Empty, StringResources.Values["DefaultErrorMessage"]);
                return;
            }
        }

        public void ShareWithInstagram()
        {
        }

        /// <summary>
        /// Sends the given text as ExtraText to the named package. It returns false when the
        /// package is missing or no activity handles the intent, so the caller can fall back.
        /// </summary>
        private bool SharingToSocialMedia(string applicationName, string fullMessage)
        {
            try
            {
                var appIsInstalled = CheckAppIsInstalled(applicationName);
                if (appIsInstalled)
                {
                    var sendIntent = new Intent();
                    sendIntent.SetAction(Intent.ActionSend);
                    sendIntent.SetType("text/plain");
                    sendIntent.PutExtra(Intent.ExtraText, fullMessage);
                    sendIntent.SetPackage(applicationName);

                    StartActivityForResult(0, sendIntent);
                }
                else
                {
                    return false;
                }
            }
            catch (ActivityNotFoundException)
            {
                return false;
            }

            return true;
        }

        private string UrlEncode(string s)
        {
            try
            {
                return URLEncoder.Encode(s, "UTF-8");
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// GetPackageInfo throws when the package is not installed, which is turned into false.
        /// False is also returned when there is no top activity to get a PackageManager from.
        /// </summary>
        private bool CheckAppIsInstalled(string packageName)
        {
            var baseActivity = AndroidApp.GetTopActivity();

            if (baseActivity == null) return false;
            try
            {
                baseActivity.PackageManager.GetPackageInfo(packageName, Android.Content.PM.PackageInfoFlags.Activities);
                return true;
            }
            catch
            {
            }
            return false;

        }
    }
}
