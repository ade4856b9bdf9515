// Stands in for Android.App.Application: the device's application context, and the listeners of
// activity lifecycle events registered on it.
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.App
{
    public class Application : Android.Content.Context
    {
        internal readonly List<IActivityLifecycleCallbacks> ActivityLifecycleCallbacks = new List<IActivityLifecycleCallbacks>();

        internal Application()
        {
        }

        /// <summary>The device's application context.</summary>
        public static Android.Content.Context Context => AndroidDevice.Application;

        public override Android.Content.Context ApplicationContext => this;

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            ActivityLifecycleCallbacks.Add(callback);
        }

        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            ActivityLifecycleCallbacks.Remove(callback);
        }

        internal static void DispatchActivityLifecycle(Action<IActivityLifecycleCallbacks> call)
        {
            foreach (var callbacks in AndroidDevice.Application.ActivityLifecycleCallbacks.ToArray())
            {
                call(callbacks);
            }
        }

        public interface IActivityLifecycleCallbacks : Android.Runtime.IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);

            void OnActivityStarted(Activity activity);

            void OnActivityResumed(Activity activity);

            void OnActivityPaused(Activity activity);

            void OnActivityStopped(Activity activity);

            void OnActivitySaveInstanceState(Activity activity, Bundle outState);

            void OnActivityDestroyed(Activity activity);
        }
    }
}
