using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using VelroZa.Core.Common;
using VelroZa.Core.MoodRecognition;
using Newtonsoft.Json;

namespace VelroZa.Core.Diagnostics
{
    /// <summary>
    /// Buffers recognition results and uploads them one at a time from a one-second timer until the
    /// buffer is empty; reporting does nothing while isEnabled is false.
    /// </summary>
    internal class DiagnosticsReporter
    {
        private bool isEnabled;
        /// <summary>
        /// Holds at most 50 items; when full, enqueuing drops the oldest unsent result.
        /// </summary>
        private readonly FixedSizedQueue<MoodLikelyhoodContainer> moodLikelyhoodContainers;
        private readonly IAzureBlobConnection diagnosticsConnection;
        private Timer heartBeatTimer;
        private bool isRunning;
        private bool isRunningHeartBeat;
        /// <summary>
        /// Held while a report is queued and syncing started, and while a tick finds the queue
        /// empty and stops, so a report cannot fall between the two and stay queued with no timer.
        /// </summary>
        private readonly object syncLock = new object();

        public DiagnosticsReporter()
        {
            diagnosticsConnection = MvvmCross.Mvx.IoCProvider.Resolve<IAzureBlobConnection>();
            moodLikelyhoodContainers = new FixedSizedQueue<MoodLikelyhoodContainer>(50);
        }

        public void Report(MoodLikelyhoodContainer moodLikelyhoodContainer)
        {
            if (!isEnabled)
            {
                return;
            }

            // The item is queued before syncing starts so the first tick already finds it.
            lock (syncLock)
            {
                moodLikelyhoodContainers.Enqueue(moodLikelyhoodContainer);

                StartSyncing();
            }
        }

        private void StartSyncing()
        {
            // Only one timer runs at a time; later reports just add to the queue.
            if (isRunning == true)
            {
                return;
            }

            isRunning = true;

            UiDispatcher.BeginInvokeOnUiThread(() =>
            {
                // First tick after one second, then every second until StopSyncing disposes the
                // timer.
                heartBeatTimer ??= new Timer(HeartBeatTimerTick, null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            });
        }

        private void StopSyncing()
        {
            if (isRunning == false)
            {
                return;
            }

            isRunning = false;

            heartBeatTimer?.Dispose();
            heartBeatTimer = null;

        }

        private async void HeartBeatTimerTick(object state)
        {
            // Timer ticks can overlap while an upload is awaited; this flag lets only one send run
            // at a time.
            if (isRunningHeartBeat == true)
            {
                return;
            }
            isRunningHeartBeat = true;

            lock (syncLock)
            {
                if (moodLikelyhoodContainers.Count() == 0)
                {
                    // An empty queue stops the timer; the next Report starts it again.
                    StopSyncing();
                    isRunningHeartBeat = false;
                    return;
                }
            }

            // The item is only peeked, not removed, so a failed send leaves it at the front to be
            // retried on a later tick.
            await TrySendMoodContainerAsync(moodLikelyhoodContainers.Peek());

            isRunningHeartBeat = false;
        }

        private async Task TrySendMoodContainerAsync(MoodLikelyhoodContainer moodContainer)
        {
            if (this.diagnosticsConnection.IsSending)
            {
                //try again
                // if some internet is restored or upload finished the heartbeat tick will send this item
                return;
            }

            var jsonBlob = GetJsonBlob(moodContainer);

            // Removed only after a successful send, so a result is never dropped because of a failed
            // upload, and only while it is still first: a full queue may have dropped it meanwhile.
            if (await this.diagnosticsConnection.TrySendAsync(jsonBlob, moodContainer.BatchId)
                && ReferenceEquals(moodLikelyhoodContainers.Peek(), moodContainer))
            {
                moodLikelyhoodContainers.Dequeue();
            }
        }

        private static string GetJsonBlob(MoodLikelyhoodContainer moodLikelyhoodContainer)
        {
            string jsonString;
            using (var stringWriter = new StringWriter())
            using (var jsonWriter = new JsonTextWriter(stringWriter))
            {
                JsonSerializer.Create().Serialize(jsonWriter, moodLikelyhoodContainer);
                jsonString = stringWriter.ToString();
            }

            return jsonString;
        }
    }
}
