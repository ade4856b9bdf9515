// Stands in for Mono.Android's Android.Runtime.AndroidEnvironment: the UnhandledExceptionRaiser event,
// raised for an exception that leaves a callback on a thread the runtime runs (the device's main
// looper calls UnhandledException); not handled there, it goes on to Java's default uncaught
// exception handler, as on a phone.
using System;

namespace Android.Runtime
{
    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        internal static void UnhandledException(Exception e)
        {
            var args = new RaiseThrowableEventArgs(e);
            UnhandledExceptionRaiser?.Invoke(null, args);
            if (args.Handled)
                return;

            Java.Lang.Thread.IUncaughtExceptionHandler handler = Java.Lang.Thread.DefaultUncaughtExceptionHandler;
            handler?.UncaughtException(Java.Lang.Thread.CurrentThread(), Java.Lang.Throwable.FromException(e));
        }
    }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception ex)
        {
            Exception = ex;
        }

        public Exception Exception { get; }

        public bool Handled { get; set; }
    }
}
