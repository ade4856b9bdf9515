// Stands in for Mono.Android's Java.Lang.Thread: the current thread and the default uncaught
// exception handler, which at start is the device's: it logs the crash (AndroidRuntime, to the
// device log on standard error) and ends the process.
using System;

namespace Java.Lang
{
    public class Thread : Object
    {
        readonly System.Threading.Thread thread;

        Thread(System.Threading.Thread thread)
        {
            this.thread = thread;
        }

        public static IUncaughtExceptionHandler DefaultUncaughtExceptionHandler { get; set; } = new KillApplicationHandler();

        public string Name => thread.Name ?? "Thread-" + thread.ManagedThreadId;

        public static Thread CurrentThread()
        {
            return new Thread(System.Threading.Thread.CurrentThread);
        }

        public interface IUncaughtExceptionHandler : Android.Runtime.IJavaObject
        {
            void UncaughtException(Thread t, Throwable e);
        }

        sealed class KillApplicationHandler : Object, IUncaughtExceptionHandler
        {
            public void UncaughtException(Thread t, Throwable e)
            {
                Console.Error.WriteLine($"E AndroidRuntime: FATAL EXCEPTION: {t.Name}");
                Console.Error.WriteLine($"E AndroidRuntime: {e}");
                JavaSystem.Exit(1);
            }
        }
    }

    public static class JavaSystem
    {
        public static void Exit(int status)
        {
            Environment.Exit(status);
        }
    }

    /// <summary>
    /// The memory figures of the managed heap, which plays the Java heap.
    /// </summary>
    public class Runtime : Object
    {
        static readonly Runtime runtime = new Runtime();

        Runtime()
        {
        }

        public static Runtime GetRuntime()
        {
            return runtime;
        }

        public long TotalMemory()
        {
            return System.Math.Max(GC.GetGCMemoryInfo().TotalCommittedBytes, GC.GetTotalMemory(false));
        }

        public long FreeMemory()
        {
            return TotalMemory() - GC.GetTotalMemory(false);
        }

        public long MaxMemory()
        {
            return GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
        }
    }
}
