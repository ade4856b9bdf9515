/*
 * Adds a Logger extension that returns the container's ILogger<App>, whatever the source object
 * is.
 */
using Microsoft.Extensions.Logging;

namespace VelroZa.Core.Services
{
    using MvvmCross;

    using Microsoft.Extensions.Logging;

    public static class Logs
    {
        internal static ILogger Logger(this object source)
        {
            return Mvx.IoCProvider.Resolve<ILogger<App>>();
        }
    }
}
