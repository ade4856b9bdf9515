using AndroidX.AppCompat.App;
using MvvmCross;
using MvvmCross.Platforms.Android;

namespace PriteBex.Droid
{
    /// <summary>
    /// The core app as Setup starts it on Android, with access to the activity currently on top.
    /// </summary>
    public class AndroidApp : VelroZa.Core.App
    {
        /// <summary>
        /// Returns null before the first activity is created or when the top activity is not an
        /// AppCompatActivity, so callers must check for null.
        /// </summary>
        public static AppCompatActivity GetTopActivity()
        {
            IMvxAndroidCurrentTopActivity topActivity = null;
            Mvx.IoCProvider?.TryResolve(out topActivity);
            return topActivity?.Activity as AppCompatActivity;
        }
    }
}
