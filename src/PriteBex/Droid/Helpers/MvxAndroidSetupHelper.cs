/*
 * Runs the MvvmCross Android setup once per process, using a double-checked lock. The unlocked
 * flag check skips the lock after success, and the check inside the lock stops a second thread
 * from repeating setup. On failure the error is logged and rethrown, and the flag stays false, so
 * a later call tries again.
 */
using System;
using Android.Content;
using Android.Util;
using MvvmCross.Platforms.Android.Core;

namespace PriteBex.Droid.Helpers
{
    public static class MvxAndroidSetupHelper
    {
        private static readonly object SetupLock = new object();

        private static bool isMvxInitialized = false;

        public static void EnsureMvxLoaded(Context applicationContext)
        {
            if (isMvxInitialized)
            {
                return;
            }

            lock (SetupLock)
            {
                try
                {
                    if (!isMvxInitialized)
                    {
                        var setup = MvxAndroidSetupSingleton.EnsureSingletonAvailable(applicationContext);
                        setup.EnsureInitialized();
                    }
                    // Reached only after setup returns without throwing.
                    isMvxInitialized = true;
                }
                catch (Exception ex)
                {
                    Log.WriteLine(LogPriority.Error, "PriteBex", "Crash in MvxAndroidSetupSingleton.EnsureSingletonAvailable()");

                    // A MissingMethodException gets its message, source, target site and stack
                    // logged between marker lines before it is rethrown.
                    if (ex is MissingMethodException missingMethodException)
                    {

                        Log.WriteLine(LogPriority.Error, "PriteBex", "++++++++++++++++ MissingMethodException ++++++++++++++++");
                        Log.WriteLine(LogPriority.Error, "PriteBex", "Message: " + missingMethodException.Message);
                        Log.WriteLine(LogPriority.Error, "PriteBex", "Source: " + missingMethodException.Source);
                        Log.WriteLine(LogPriority.Error, "PriteBex", $"TargetSite: {missingMethodException.TargetSite}");
                        Log.WriteLine(LogPriority.Error, "PriteBex", "Stack: " + missingMethodException.StackTrace);
                        Log.WriteLine(LogPriority.Error, "PriteBex", "++++++++++++++++ MissingMethodException ++++++++++++++++");
                    }

                    throw;
                }
            }
        }

    }
}
