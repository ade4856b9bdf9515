/*
 * Writes debug-level lines for the word splitter to the app log: one with an audio block's RMS,
 * peak, normalize multiplier, movement and silence flag, and one with the reason a word boundary
 * was found.
 */
using Microsoft.Extensions.Logging;
using VelroZa.Core.Services;
using VelroZa.Core.WordRecognition;

namespace VelroZa.Common
{
    /// <summary>
    /// Debug trace of the word splitter, written to the app log.
    /// </summary>
    internal static class DebugService
    {
        public static void LogContainerStatus(AudioSampleContainer container)
        {
            Logs.Logger(container).LogDebug("Block Rms:{Rms} Peak:{Peak} Multiplier:{Multiplier} Movement:{Movement} Silent:{IsSilent}",
                container.Rms, container.HighestPeak, container.NormalizeMultiplier, container.Movement, container.IsSilent);
        }

        public static void LogWordContainerFound(string reason)
        {
            Logs.Logger(reason).LogDebug("Word boundary: {Reason}", reason);
        }
    }
}
