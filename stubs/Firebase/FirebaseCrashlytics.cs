// Stands in for Firebase Crashlytics (Firebase.Crashlytics.FirebaseCrashlytics): recorded exceptions
// are kept while collection is on and go to the device log when the reports are sent.
using System.Collections.Generic;
using Android.Util;
using Java.Lang;

namespace Firebase.Crashlytics
{
    public class FirebaseCrashlytics
    {
        private const string Tag = "FirebaseCrashlytics";
        private readonly object gate = new object();
        private readonly List<string> unsentReports = new List<string>();
        private bool isCollectionEnabled = true;
        private string userId;

        private FirebaseCrashlytics()
        {
        }

        public static FirebaseCrashlytics Instance { get; } = new FirebaseCrashlytics();

        public void SetCrashlyticsCollectionEnabled(bool enabled)
        {
            lock (gate)
            {
                isCollectionEnabled = enabled;
            }

            Log.Info(Tag, "collection " + (enabled ? "enabled" : "disabled"));
        }

        public void SetUserId(string identifier)
        {
            lock (gate)
            {
                userId = identifier;
            }

            Log.Info(Tag, "user id " + identifier);
        }

        /// <summary>
        /// Keeps a non-fatal report of the exception to send; nothing is kept while collection is
        /// off.
        /// </summary>
        public void RecordException(Throwable throwable)
        {
            lock (gate)
            {
                if (!isCollectionEnabled || throwable == null)
                {
                    return;
                }

                unsentReports.Add((userId == null ? string.Empty : "user " + userId + ": ") + throwable);
            }

            Log.Warn(Tag, "recorded " + throwable);
        }

        /// <summary>
        /// Sends the kept reports: each goes to the device log.
        /// </summary>
        public void SendUnsentReports()
        {
            string[] reports;
            lock (gate)
            {
                reports = unsentReports.ToArray();
                unsentReports.Clear();
            }

            foreach (var report in reports)
            {
                Log.Error(Tag, "report " + report);
            }
        }
    }
}
