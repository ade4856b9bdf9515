/*
 * Sends unhandled exceptions to crash reporting. Install places a handler in front of Java's
 * default uncaught-exception handler and subscribes to the AppDomain, unobserved task and Android
 * raiser events. All three events go to LogCrash, which resolves the analytics service from the
 * MvvmCross IoC container. The Java handler records the exception to Crashlytics, sends pending
 * reports, then passes it on to the previous handler or exits with status 1.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Runtime;
using Java.Interop;
using Java.Lang;
using Firebase.Crashlytics;

namespace PriteBex.Droid.Helpers
{

    public class UnhandledExceptionHook
    {
        /// <summary>
        /// If the default handler is already this wrapper, the method returns before subscribing,
        /// so a repeat call neither wraps twice nor adds duplicate event handlers.
        /// </summary>
        public void Install()
        {
            Thread.IUncaughtExceptionHandler currentHandler = Thread.DefaultUncaughtExceptionHandler;
            if (currentHandler is CustomUncaughtExceptionEventHandler)
                return; 

            Thread.DefaultUncaughtExceptionHandler = new CustomUncaughtExceptionEventHandler(currentHandler);
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledCurrentDomainException;
            TaskScheduler.UnobservedTaskException += OnUnobservedTaskSchedulerTaskException;
            AndroidEnvironment.UnhandledExceptionRaiser += OnUnhandledException;
        }

        private void OnUnhandledException(object sender, RaiseThrowableEventArgs e)
        {
            LogCrash(sender, e);
        }

        void OnUnobservedTaskSchedulerTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            LogCrash(sender, e);
        }

        void OnUnhandledCurrentDomainException(object sender, UnhandledExceptionEventArgs e)
        {
            LogCrash(sender, e);
        }

        /// <summary>
        /// Any failure while resolving the service or logging is swallowed, so reporting never
        /// throws from inside a crash path.
        /// </summary>
        public void LogCrash(object sender, EventArgs exceptionArgs)
        {
            try
            {
                var analytics = MvvmCross.Mvx.IoCProvider.Resolve<VelroZa.Core.Diagnostics.IFirebaseAnalyticsService>();
                analytics.LogCrash(sender, exceptionArgs);
            }
            catch
            {
                //  Do not retrow or try loggin incase a crash Happened due Logging Exception itself.
            }
        }

        class CustomUncaughtExceptionEventHandler : Java.Lang.Object, Thread.IUncaughtExceptionHandler
        {
            private readonly Thread.IUncaughtExceptionHandler oldHandler;
            private readonly Context context;

            public CustomUncaughtExceptionEventHandler(Java.Lang.Thread.IUncaughtExceptionHandler oldHandler)
            {
                this.oldHandler = oldHandler;
            }

            public void UncaughtException(Thread thread, Throwable exception)
            {
                // Recording and sending come first because the previous handler or Exit(1) may end
                // the process. The previous handler receives the converted exception, not the
                // original.
                var finalException = AndroidExceptionHelper.TryParseFromSystemExceptionCaused(exception);
                // Log the exception to Firebase Crashlytics
                FirebaseCrashlytics.Instance.RecordException(finalException);
                FirebaseCrashlytics.Instance.SendUnsentReports();

                // handle the unhandled exception
                if (oldHandler != null)
                    oldHandler.UncaughtException(thread, finalException);
                else
                    JavaSystem.Exit(1);
            }
        }

    }
}
