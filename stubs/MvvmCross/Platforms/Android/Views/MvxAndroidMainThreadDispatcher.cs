// Stands in for MvvmCross's Android main-thread dispatcher (MvvmCross.Platforms.Android.Views):
// runs actions on the device's main looper.
using System;
using System.Threading.Tasks;
using Android.OS;
using MvvmCross.Base;
using MvvmCross.Logging;
using Microsoft.Extensions.Logging;

namespace MvvmCross.Platforms.Android.Views
{
    public class MvxAndroidMainThreadDispatcher : IMvxMainThreadAsyncDispatcher
    {
        public bool IsOnMainThread => Looper.MyLooper() == Looper.MainLooper;

        /// <summary>
        /// On the main thread the action runs at once; otherwise it is posted to the looper and the
        /// task completes when it has run. A masked exception is logged, an unmasked one faults the
        /// task.
        /// </summary>
        public Task ExecuteOnMainThreadAsync(Action action, bool maskExceptions = true)
        {
            if (IsOnMainThread)
            {
                Run(action, maskExceptions);
                return Task.CompletedTask;
            }

            var completion = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            new Handler(Looper.MainLooper).Post(() =>
            {
                try
                {
                    Run(action, maskExceptions);
                    completion.SetResult(true);
                }
                catch (Exception exception)
                {
                    completion.SetException(exception);
                }
            });
            return completion.Task;
        }

        private static void Run(Action action, bool maskExceptions)
        {
            try
            {
                action();
            }
            catch (Exception exception) when (maskExceptions)
            {
                MvxLogHost.Default?.LogError(exception, "Exception masked on the main thread");
            }
        }
    }
}
