// Stands in for MvvmCross's Android task base (MvvmCross.Platforms.Android): services that start
// other activities do it from the current top activity.
using Android.Content;
using MvvmCross.Exceptions;

namespace MvvmCross.Platforms.Android
{
    public class MvxAndroidTask
    {
        protected void StartActivityForResult(int requestCode, Intent intent)
        {
            var activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity
                ?? throw new MvxException("No top activity to start an activity from");
            activity.StartActivityForResult(intent, requestCode);
        }
    }
}
