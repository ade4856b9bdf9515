using System;
using System.Threading.Tasks;

namespace VelroZa.Core.Common
{
    public static class TaskExtensions
    {
        /// <summary>
        /// True when the task ran to completion within the timeout; false on timeout or failure. The task is not
        /// cancelled, so a late result still completes it.
        /// </summary>
        public static async Task<bool> TimeoutAfter(this Task task, TimeSpan timeout)
        {
            return await Task.WhenAny(task, Task.Delay(timeout)) == task && task.Status == TaskStatus.RanToCompletion;
        }
    }
}
