// Stands in for AndroidX.Core.Content.ContextCompat and AndroidX.Core.App.ActivityCompat: colours,
// drawables and runtime permissions through the device.
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id)
        {
            return context.Resources.GetColor(id);
        }

        public static Permission CheckSelfPermission(Context context, string permission)
        {
            return AndroidDevice.CheckPermission(permission);
        }
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        /// <summary>True once the user has refused the permission (and may be told why before asking again).</summary>
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission)
        {
            return AndroidDevice.ShouldShowRationale(permission);
        }

        /// <summary>Asks the user; the answer comes back through OnRequestPermissionsResult on the looper.</summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            AndroidDevice.RequestPermissions(activity, permissions, requestCode);
        }
    }
}
