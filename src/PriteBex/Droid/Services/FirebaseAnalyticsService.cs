/*
 * Sends analytics events and error reports to Firebase Analytics and Crashlytics, and mirrors each
 * to the app's logger. The Analytics instance is created lazily by the FirebaseAnalytics property,
 * which calls Init on first use. Init also turns on Crashlytics collection. Crash handlers route
 * through LogCrash(object, EventArgs), which picks a mode label and exception, then through
 * LogCrash(Exception, string), which wraps and records it and asks Crashlytics to send pending
 * reports. The screen, dialog, button, rating, share and purchase helpers each build a string
 * dictionary and funnel into LogEvent, which converts it to a Bundle.
 */
using System;
using System.Collections.Generic;

using AndroidX.AppCompat.App;

using PriteBex.Droid.Helpers;

using VelroZa.Core.Diagnostics;
using VelroZa.Core.Settings;
using VelroZa.Core.ViewModels;

using Firebase.Analytics;
using Firebase.Crashlytics;

using Android.Content;
using Android.OS;
using Android.Runtime;

using JavaThrowable = Java.Lang.Throwable;

using Microsoft.Extensions.Logging;


using VelroZa.Core.Services;

namespace PriteBex.Droid.Services
{
    public class FirebaseAnalyticsService : IFirebaseAnalyticsService
    {
        /// <summary>
        /// Any member that goes through this property triggers Init the first time, so callers need
        /// not call Init themselves.
        /// </summary>
        private FirebaseAnalytics FirebaseAnalytics
        {
            get
            {
                if (this._firebaseAnalytics == null)
                {
                    this.Init();
                }

                return this._firebaseAnalytics;
            }
        }
        private FirebaseAnalytics _firebaseAnalytics;
        /// <summary>
        /// Checked by Init, LogCrash and LogEvent, each of which returns early when it is false.
        /// </summary>
        private bool isEnabled = true;
        /// <summary>
        /// UserSettings is only constructed when a rating or share event first needs its start
        /// counter.
        /// </summary>
        private readonly Lazy<UserSettings> userSettings = new Lazy<UserSettings>(() => new UserSettings());

        public FirebaseAnalyticsService()
        {

        }

        public void Init()
        {
            // Uses the Xamarin.Essentials application context, so it depends on that platform
            // having been initialized.
            this.Init(Xamarin.Essentials.Platform.AppContext);
        }

        public void Init(Context context)
        {
            this.Logger().LogInformation("Analytics Init");
            if (!this.isEnabled)
            {
                return;
            }

            this.Logger().LogInformation("Analytics starting");
            // Obtain the FirebaseAnalytics instance.
            this._firebaseAnalytics = FirebaseAnalytics.GetInstance(context);
            FirebaseCrashlytics.Instance.SetCrashlyticsCollectionEnabled(true);
            this.Logger().LogInformation("Analytics started");
        }

        public void LogCrash(object sender, EventArgs exceptionArgs)
        {
            if (!this.isEnabled)
            {
                return;
            }

            // UnhandledException, UnobservedTaskException and raised throwable args supply an
            // exception; for others a null is passed on and is replaced with "Unknown".
            Exception exceptionToTrace = null;
            // The default label applies when the event args are of an unrecognised type, and the
            // exception then stays null.
            var exceptionMode = "UnhandledException";
            if (exceptionArgs is UnhandledExceptionEventArgs unhandledArgs)
            {
                exceptionMode = "UnhandledException";
                if (unhandledArgs.ExceptionObject is Exception error)
                {
                    exceptionToTrace = error;
                }
            }
            else if (exceptionArgs is System.Threading.Tasks.UnobservedTaskExceptionEventArgs unobservedArgs)
            {
                exceptionMode = "UnobservedTaskException";
                if (unobservedArgs.Exception is Exception error)
                {
                    exceptionToTrace = error;
                }
            }
            else if (exceptionArgs is RaiseThrowableEventArgs raise)
            {
                exceptionMode = "UnhandledThrowableException";
                exceptionToTrace = raise.Exception;
            }

            this.LogCrash(exceptionToTrace, exceptionMode);
        }

        public void LogCrash(Exception exception, string exceptionMode)
        {
            if (!this.isEnabled)
            {
                return;
            }

            // A null exception is replaced so the report always has a type and message. The
            // message has the form "X NullReferenceException - UnhandledException - Object
            // reference not set...".
            var exceptionForTrace = exception ?? new Exception("Unknown");
            var message = $@"X {exceptionForTrace.GetType().Name} - {exceptionMode} - {exceptionForTrace.Message}";
            // The original exception becomes the inner exception of the wrapper, so its stack
            // trace travels with the Java throwable.
            var error = JavaThrowable.FromException(new Exception(message, exceptionForTrace));
            error = AndroidExceptionHelper.TryParseFromSystemExceptionCaused(error, null);

            this.Logger().LogError(exceptionForTrace, message);
            // Pending reports are sent straight away, because after a crash the process may end
            // before a normal upload.
            FirebaseCrashlytics.Instance.RecordException(error);
            FirebaseCrashlytics.Instance.SendUnsentReports();
        }

        public void LogError(Exception exception, string message = null)
        {
            // Nothing is recorded when there is neither an exception nor a non-blank message.
            if (string.IsNullOrWhiteSpace(message) && exception == null)
            {
                return;
            }

            if (exception != null)
            {
                var error = JavaThrowable.FromException(exception);
                error = AndroidExceptionHelper.TryParseFromSystemExceptionCaused(error, message);
                FirebaseCrashlytics.Instance.RecordException(error);
                this.Logger().LogError(exception, string.IsNullOrWhiteSpace(message) ? string.Empty : message);
            }
            else
            {
                // Without an exception, an empty Exception is created so Crashlytics still
                // receives a throwable, with the message passed on through the helper.
                var error = JavaThrowable.FromException(new Exception());
                error = AndroidExceptionHelper.TryParseFromSystemExceptionCaused(error, message);
                FirebaseCrashlytics.Instance.RecordException(error);
                this.Logger().LogError(message);
            }
        }

        public void LogScreenView(string screenName, string className)
        {
            var parameters = new Dictionary<string, string>{
                { "screen_name", screenName },
                { "screen_class", className }
            };

            this.LogEvent(FirebaseEvents.ScreenView, parameters);
        }

        public void LogDialogView(DialogViewModelBase viewModel, string screenName)
        {
            var screenClass = viewModel == null ? "Unknown" : viewModel.GetType().Name;
            var parameters = new Dictionary<string, string>{
                { "dialog_name", screenName },
                { "dialog_class", screenClass }
            };

            this.LogEvent(FirebaseEvents.DialogView, parameters);
        }

        public void LogPlatformDialogView(string screenName)
        {
            var screenClass = "OS/Platform";
            var parameters = new Dictionary<string, string>{
                { "dialog_name", screenName },
                { "dialog_class", screenClass }
            };

            this.LogEvent(FirebaseEvents.PlatformDialogView, parameters);
        }

        public void LogButtonEvent(string buttonName, string actionName)
        {
            var parameters = new Dictionary<string, string>{
                { "view_name", buttonName },
                { "action_name", actionName },
                { "tap_type", "button" }
            };

            this.LogEvent(FirebaseEvents.TapAction, parameters);
        }

        public void LogRatingEvent(string actionName)
        {
            var eventId = FirebaseEvents.RatingAction;
            var parameters = new Dictionary<string, string>() { { "action", actionName } };
            // Rating and share events also carry the settings counter, converted to text.
            parameters.Add(FirebaseParams.UsageAfterPurchaseCounter, userSettings.Value.AppAsPurchasedStartCounter.ToString());

            this.LogEvent(eventId, parameters);
        }

        public void LogShareEvent(string actionName)
        {
            var eventId = FirebaseEvents.ShareAction;
            var parameters = new Dictionary<string, string>() { { "action", actionName } };
            parameters.Add(FirebaseParams.UsageAfterPurchaseCounter, userSettings.Value.AppAsPurchasedStartCounter.ToString());

            this.LogEvent(eventId, parameters);
        }

        public void LogPurchaseEvent(string actionName)
        {
            var eventId = FirebaseEvents.PurchaseAction;
            var parameters = new Dictionary<string, string>() { { "action", actionName } };

            this.LogEvent(eventId, parameters);
        }

        public void LogEvent(string eventId)
        {
            this.LogEvent(eventId, null);
        }

        public void LogEvent(string eventId, string paramName, string paramValue)
        {
            this.LogEvent(eventId, new Dictionary<string, string>() { { paramName, paramValue } });
        }

        /// <summary>
        /// With null parameters, the event is sent with no Bundle. Otherwise every pair is copied
        /// into the Bundle as a string and also into a debug line.
        /// </summary>
        public void LogEvent(string eventId, IDictionary<string, string> parameters)
        {
            if (!this.isEnabled)
            {
                return;
            }

            if (parameters == null)
            {
                this.Logger().LogDebug(eventId);
                this.FirebaseAnalytics.LogEvent(eventId, null);
            }
            else
            {
                var paramsBundle = new Bundle();
                var logParams = "{";
                foreach (var keyPairValue in parameters)
                {
                    paramsBundle.PutString(keyPairValue.Key, keyPairValue.Value);
                    logParams += $"{keyPairValue.Key} : {keyPairValue.Value}, ";
                }

                // The loop leaves a trailing ", ", which TrimEnd removes before the brace is
                // closed. For example, one pair action=x gives "{action : x}". Trailing commas or
                // spaces inside the last value are removed too.
                logParams = logParams.TrimEnd(',', ' ') + "}";
                this.Logger().LogDebug($"{eventId} | {logParams}");
                this.FirebaseAnalytics.LogEvent(eventId, paramsBundle);
            }
        }

        /// <summary>
        /// Going through the property may initialize Analytics. The same id is set on Crashlytics
        /// so reports and events can be matched.
        /// </summary>
        public void SetUserId(string userId)
        {
            this.FirebaseAnalytics.SetUserId(userId);
            FirebaseCrashlytics.Instance.SetUserId(userId);
        }

        /// <summary>
        /// Prefers Build.Serial, and falls back to the secure Android ID when the serial is blank,
        /// "unknown" or "0". If the lookup throws, the warning is logged and the serial value is
        /// returned as it was.
        /// </summary>
        private string GetUniqueAppId()
        {
            var id = Android.OS.Build.Serial;
            if (string.IsNullOrWhiteSpace(id) || id == "unknown" || id == "0")
            {
                try
                {
                    var context = Android.App.Application.Context;
                    id = Android.Provider.Settings.Secure.GetString(context.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
                }
                catch (Exception e)
                {
                    this.Logger().LogWarning("DeviceInfo", $"Unable to get id: {e.ToString()}");
                }
            }

            return id;
        }
    }
}
