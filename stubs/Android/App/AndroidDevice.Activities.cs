// Stands in for Android's activity manager: the activity stack of the device and the lifecycle
// calls it makes (StartActivity, Finish, NoHistory).
using System;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.App
{
    public static partial class AndroidDevice
    {
        internal static readonly IWindowManager WindowManager = new WindowManagerImpl();

        internal static void StartActivity(Intent intent)
        {
            var type = intent.ComponentType;
            if (type == null || !typeof(Activity).IsAssignableFrom(type))
            {
                StartOtherApp(intent);
                return;
            }

            Post(() => LaunchActivity(type, intent));
        }

        private static void LaunchActivity(Type type, Intent intent)
        {
            Log.Info("ActivityTaskManager", $"START u0 {{cmp={PackageName}/{type.FullName}}}");
            var previous = TopActivity;
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;

            if (previous != null && previous.State == ActivityState.Resumed)
            {
                previous.PerformPause();
            }

            Activities.Add(activity);
            // Each launch here passes a null bundle to OnCreate. Android passes the saved state
            // when it recreates an activity.
            activity.PerformCreate(null);
            if (activity.IsFinishing)
            {
                activity.PerformDestroy();
                Activities.Remove(activity);
                if (previous != null && previous.State == ActivityState.Paused)
                {
                    previous.PerformResume();
                }

                return;
            }

            activity.PerformStart();
            activity.PerformResume();

            if (previous != null && !previous.IsFinishing && previous.State == ActivityState.Paused)
            {
                previous.PerformStop();
                if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                {
                    previous.MarkFinishing();
                    DestroyActivity(previous);
                }
            }
        }

        internal static void FinishActivity(Activity activity)
        {
            if (activity.State == ActivityState.Destroyed)
            {
                return;
            }

            var wasTop = Activities.LastOrDefault() == activity || Activities.Where(a => a != activity).All(a => a.IsFinishing);
            if (activity.State == ActivityState.Resumed)
            {
                activity.PerformPause();
            }

            if (wasTop)
            {
                var next = Activities.LastOrDefault(a => a != activity && !a.IsFinishing);
                if (next != null)
                {
                    if (next.State == ActivityState.Stopped)
                    {
                        next.PerformRestart();
                    }

                    if (next.State != ActivityState.Resumed)
                    {
                        next.PerformResume();
                    }
                }
            }

            if (activity.State == ActivityState.Paused || activity.State == ActivityState.Started || activity.State == ActivityState.Created)
            {
                activity.PerformStop();
            }

            DestroyActivity(activity);
        }

        private static void DestroyActivity(Activity activity)
        {
            foreach (var dialog in Dialogs.Where(d => d.OwnerActivity == activity).ToList())
            {
                Log.Error("WindowManager", $"android.view.WindowLeaked: Activity {activity} has leaked window {dialog} that was originally added here");
                dialog.Dismiss();
            }

            activity.PerformDestroy();
            Activities.Remove(activity);
        }

        private sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
        {
            public Display DefaultDisplay { get; } = new Display();
        }
    }
}
