// Stands in for MvvmCross's main-thread dispatcher interface (MvvmCross.Base); the Android platform
// stand-in implements it on the main looper.
using System;
using System.Threading.Tasks;

namespace MvvmCross.Base
{
    public interface IMvxMainThreadAsyncDispatcher
    {
        bool IsOnMainThread { get; }

        Task ExecuteOnMainThreadAsync(Action action, bool maskExceptions = true);
    }
}
