using System;
using MvvmCross;
using MvvmCross.Base;

namespace VelroZa.Core.Common
{
    /// <summary>
    /// Posts work to the UI thread without waiting for it. Without a registered main-thread
    /// dispatcher (as in tests) the action runs at once on the calling thread.
    /// </summary>
    public static class UiDispatcher
    {
        public static void BeginInvokeOnUiThread(Action action)
        {
            if (Mvx.IoCProvider.TryResolve<IMvxMainThreadAsyncDispatcher>(out var dispatcher))
            {
                dispatcher.ExecuteOnMainThreadAsync(action);
                return;
            }

            action();
        }
    }
}
