// Stands in for MvvmCross's log host (MvvmCross.Logging): the default logger, made by the setup
// from the app's log factory, that the binding stand-in reports its failures to.
using Microsoft.Extensions.Logging;

namespace MvvmCross.Logging
{
    public static class MvxLogHost
    {
        public static ILogger Default { get; set; }
    }
}
