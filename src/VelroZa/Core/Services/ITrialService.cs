/*
 * Trial limits: records the first startup time and tool usage in seconds, and opens trial dialogs.
 */
namespace VelroZa.Core.Services
{
    public interface ITrialService
    {
        bool IsTrialUsageExceeded();
        void OpenTrialDialog();
        void OpenTrialExplanationDialog();
        void EnsureFirstStartupTimeIsSet();
        void AddTrialToolUsageSeconds(int seconds);
    }
}
