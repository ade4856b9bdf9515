// Stands in for MvvmCross's top activity tracking (MvvmCross.Platforms.Android): the activity the
// user sees, kept current by the MvvmCross activity base classes.
using Android.App;

namespace MvvmCross.Platforms.Android
{
    public interface IMvxAndroidCurrentTopActivity
    {
        Activity Activity { get; }
    }

    public class MvxAndroidCurrentTopActivity : IMvxAndroidCurrentTopActivity
    {
        private Activity activity;

        public Activity Activity => activity;

        /// <summary>
        /// Called at the start of OnCreate (before the layout is inflated) and on every resume.
        /// </summary>
        public void OnActivityCreatedOrResumed(Activity created)
        {
            activity = created;
        }

        public void OnActivityDestroyed(Activity destroyed)
        {
            if (ReferenceEquals(activity, destroyed))
            {
                activity = null;
            }
        }
    }
}
