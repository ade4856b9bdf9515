using Microsoft.Extensions.Logging;
using VelroZa.Core.Services;

namespace VelroZa.Common.Diagnostics
{
    /// <summary>
    /// Writes categorised diagnostics to the app log, tagged with their category.
    /// </summary>
    internal static class DiagnosticsLogger
    {
        public enum LogType
        {
            LoudnessLimits
        }

        public static void LogEvent(LogType logType, string message)
        {
            Logs.Logger(logType).LogInformation("[{LogType}] {Message}", logType, message);
        }
    }
}
