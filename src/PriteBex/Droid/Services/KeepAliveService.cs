/*
 * Turns the keep-screen-on window flag on for the current top activity and clears it again later.
 */
using Android.App;

using AndroidX.AppCompat.App;

using VelroZa.Core.Services;

namespace PriteBex.Droid.Services
{
    public class KeepAliveService : IKeepAliveService
    {
        private AppCompatActivity activity;

        public void EnableKeepAliveScreen()
        {
            // The activity is remembered so Disable clears the flag on the same window, even if
            // another activity is on top by then.
            activity = AndroidApp.GetTopActivity();
            activity?.Window?.AddFlags(Android.Views.WindowManagerFlags.KeepScreenOn);
        }

        public void DisableKeepAliveScreen()
        {
            // Falls back to the current top activity when Enable was not called first.
            var activityToStop = activity ?? AndroidApp.GetTopActivity();
            activityToStop?.Window?.ClearFlags(Android.Views.WindowManagerFlags.KeepScreenOn);
            activity = null;
        }
    }
}
