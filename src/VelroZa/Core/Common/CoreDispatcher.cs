/*
 * Waits asynchronously for a condition by polling it until it returns true or a time limit passes.
 * Also provides a cancellable half-second pause for callers that wait for more input.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace VelroZa.Core.Common
{
    public static class CoreDispatcher
    {
        public static async Task WaitFor(Func<bool> waitUntilPredicate)
        {
            await WaitFor(waitUntilPredicate, TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(0.1));
        }

        public static async Task WaitFor(Func<bool> waitUntilPredicate, TimeSpan maxWaitTime)
        {
            await WaitFor(waitUntilPredicate, maxWaitTime, TimeSpan.FromSeconds(0.1));
        }

        /// <summary>
        /// The predicate is always checked at least once, even with a zero limit. An exception from
        /// it counts as false, and running out of time returns normally. With the defaults of 2 s
        /// and 0.1 s that comes to about 20 checks.
        /// </summary>
        public static async Task WaitFor(Func<bool> waitUntilPredicate, TimeSpan maxWaitTime, TimeSpan pollingFrequency, string waitingFor = "")
        {
            var maxEndTime = DateTime.Now.Add(maxWaitTime);
            do
            {
                var predicateResult = false;

                try
                {
                    predicateResult = waitUntilPredicate();
                }
                catch
                {
                }

                if (predicateResult == true)
                {
                    break;
                }

                await Task.Delay((int)pollingFrequency.TotalMilliseconds);
            } while (DateTime.Now < maxEndTime); //exmergency break to prevent long hangs
            if (DateTime.Now >= maxEndTime)
            {

            }
        }

        public static async Task WaitForMoreInput(CancellationTokenSource searchTaskTokenSource)
        {
            await Task.Delay(500, searchTaskTokenSource.Token);
        }
    }
}
