// Stands in for Xamarin.Essentials' Android platform hooks (Xamarin.Essentials.Platform): the app's
// context and the permission results handed on by the activities.
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        private static Context appContext;

        /// <summary>
        /// The application context: the one of the activity given to Init, else the device's.
        /// </summary>
        public static Context AppContext
        {
            get { return appContext ?? Application.Context; }
        }

        public static void Init(Activity activity, Bundle bundle)
        {
            appContext = activity.ApplicationContext;
        }

        /// <summary>
        /// Completes the permission requests Essentials made itself. The app makes none through
        /// Essentials, so no request is waiting for these results.
        /// </summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
