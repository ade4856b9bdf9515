// Stands in for Firebase Analytics (Firebase.Analytics.FirebaseAnalytics): each event and the user id
// go to the device log.
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Util;

namespace Firebase.Analytics
{
    public class FirebaseAnalytics
    {
        private const string Tag = "FirebaseAnalytics";
        private static readonly object gate = new object();
        private static FirebaseAnalytics instance;

        private FirebaseAnalytics()
        {
        }

        /// <summary>
        /// The one instance of the app.
        /// </summary>
        public static FirebaseAnalytics GetInstance(Context context)
        {
            lock (gate)
            {
                return instance ?? (instance = new FirebaseAnalytics());
            }
        }

        /// <summary>
        /// Logs "event name {key: value, ...}"; the parameters may be null.
        /// </summary>
        public void LogEvent(string name, Bundle parameters)
        {
            var text = parameters == null
                ? name
                : name + " {" + string.Join(", ", parameters.KeySet().Select(key => key + ": " + parameters.GetString(key))) + "}";
            Log.Info(Tag, "event " + text);
        }

        public void SetUserId(string id)
        {
            Log.Info(Tag, "user id " + id);
        }
    }
}
