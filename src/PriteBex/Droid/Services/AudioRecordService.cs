/*
 * Captures microphone audio as 16 kHz mono 16-bit PCM and hands it to listeners in chunks.
 * StartRecording sizes and opens an AudioRecord, starts it, and launches a dedicated reader
 * thread. That thread keeps appending reads and raises BufferReady through OnBufferReady about
 * every 0.3 s. StopRecording or Dispose stops and releases the recorder. The reader thread holds
 * its own reference and leaves its loop once the released recorder's State is no longer
 * Initialized. The isEnabled flag gates StopRecording, while IsEnabled() reports the recorder's
 * actual state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Android.Media;
using Android.Util;

using PriteBex.Droid.Helpers;

using VelroZa.Core.Data;
using VelroZa.Core.Diagnostics;
using VelroZa.Core.Recorder;
using VelroZa.Services;

using Mvx = MvvmCross.Mvx;

namespace PriteBex.Droid.Services
{
    public class AudioRecordService : IAudioRecorder, IDisposable
    {
        /// <summary>
        /// Both services are resolved from the MvvmCross container on first use, not at
        /// construction, so only the failure paths that use them need them registered.
        /// </summary>
        Lazy<IToastDisplayer> toastDisplayer
            = new Lazy<IToastDisplayer>(() => Mvx.IoCProvider.Resolve<IToastDisplayer>());
        Lazy<IFirebaseAnalyticsService> analytics
            = new Lazy<IFirebaseAnalyticsService>(() => Mvx.IoCProvider.Resolve<IFirebaseAnalyticsService>());

        public event EventHandler<AudioBufferEventArgs> BufferReady;

        private readonly AudioSource audioSource = AudioSource.Mic;
        private readonly Encoding encoding = Encoding.Pcm16bit;
        private readonly ChannelIn channelConfig = ChannelIn.Mono;

        /// <summary>
        /// At 16000 samples per second and 2 bytes per mono sample, the stream runs at 32000 bytes
        /// per second.
        /// </summary>
        private readonly int sampleRate = 16000;
        private AudioRecord recorder;
        private Thread readAudioDataThread;
        private bool isEnabled;

        /// <summary>
        /// Used when GetMinBufferSize returns zero or a negative error code. At 32000 bytes per
        /// second, 2560 bytes holds 80 ms of audio.
        /// </summary>
        private const int FallbackBufferSize = 2560;
        private const string LogTag = nameof(AudioRecordService);

        /// <summary>
        /// Reads the recorder's real state rather than the isEnabled flag, so it is false both
        /// before any start and after a failed initialization.
        /// </summary>
        public bool IsEnabled()
        {
            return recorder != null && recorder.State == State.Initialized;
        }

        /// <summary>
        /// The interface version runs the synchronous start on the thread pool, so the caller does
        /// not block while the recorder is created.
        /// </summary>
        Task IAudioRecorder.StartRecording()
        {
            return Task.Run(() => this.StartRecording());
        }

        public void StartRecording()
        {
            // A second start on an initialized recorder is refused and only logged, so a running
            // session is never replaced.
            if (this.IsEnabled())
            {
                Log.WriteLine(LogPriority.Error, LogTag, "Audio recording service already started");
                return;
            }

            if (this.readAudioDataThread != null && this.readAudioDataThread.IsAlive)
            {
                Log.WriteLine(LogPriority.Error, LogTag, "Audio backgroundThread already running");
                return;
            }

            // The flag is set before the recorder exists and is cleared again if initialization
            // fails.
            this.isEnabled = true;
            var bufferSize = AudioRecordService.FallbackBufferSize;
            var minBufferSize = Android.Media.AudioRecord.GetMinBufferSize(this.sampleRate, this.channelConfig, this.encoding);
            // A positive minimum is quadrupled for headroom. For example, a minimum of 1280 gives
            // a 5120-byte buffer.
            if (minBufferSize > 0)
            {
                bufferSize = minBufferSize * 4;
            }
            this.recorder = new AudioRecord(this.audioSource, this.sampleRate, this.channelConfig, this.encoding, bufferSize);

            // A constructed AudioRecord can still fail to initialize, for example without
            // microphone access. It is released at once, the field is cleared so IsEnabled stays
            // false, and a toast reports the error.
            if (this.recorder.State != State.Initialized)
            {
                this.isEnabled = false;
                this.recorder.Release();
                this.recorder = null;
                this.toastDisplayer.Value.ShowToast(string.Empty, StringResources.Values["ErrorPocketsphinxLoading"]);

                Log.WriteLine(LogPriority.Error, LogTag, "AudioRecord can't initialize!");
            }
            else
            {
                // The thread gets this recorder, not the field, which a quick StopRecording clears.
                var recorder = this.recorder;
                this.readAudioDataThread = new Thread(() => AudioRecordService.ReadAudioData(recorder, bufferSize, this.OnBufferReady));
                // Recording begins before the reader thread starts, so the thread's first Read
                // calls go to a started recorder.
                this.recorder.StartRecording();
                this.readAudioDataThread.Start();
            }
        }

        public void StopRecording()
        {
            // Calling stop twice, or after a failed start, only logs an error.
            if (!this.isEnabled)
            {
                Log.WriteLine(LogPriority.Error, LogTag, "AudioRecorder already stopped");
                return;
            }

            this.isEnabled = false;
            // Stop and Release are wrapped separately, so an exception from Stop is reported and
            // Release still runs.
            try
            {
                this.recorder.Stop();
            }
            catch (Exception ex)
            {
                this.analytics.Value.LogError(ex, "StopRecording() exception on recorder.Stop()");
            }

            try
            {
                this.recorder.Release();
            }
            catch (Exception ex)
            {
                this.analytics.Value.LogError(ex, "StopRecording() exception on recorder.Release()");
            }

            // Clearing the field lets a later StartRecording create a fresh recorder.
            this.recorder = null;
        }

        /// <summary>
        /// Runs on the reader thread until the recorder is released or Read reports an invalid
        /// operation. It grows a byte array with each successful read and flushes it to the
        /// callback on a timer.
        /// </summary>
        private static void ReadAudioData(AudioRecord record, int bufferSize, Action<byte[]> onBufferReady)
        {
            byte[] buffer = new byte[bufferSize];
            byte[] allAudio = new byte[0];
            DateTime start = DateTime.Now;
            // This flush interval is about 9600 bytes of audio at the configured rate, though the
            // actual chunk depends on how reads line up with the timer.
            var timeout = TimeSpan.FromSeconds(0.3);

            while (record.State == State.Initialized)
            {
                var read = record.Read(buffer, 0, buffer.Length);

                if (read > 0)
                {
                    // Each read copies everything gathered so far into a larger array. For
                    // example, 3200 gathered bytes plus a 5120-byte read give an 8320-byte array.
                    var newAudio = new byte[allAudio.Length + read];
                    Array.Copy(allAudio, newAudio, allAudio.Length);
                    Array.Copy(buffer, 0, newAudio, allAudio.Length, read);

                    allAudio = newAudio;
                }
                else if (read == (int)TrackStatus.ErrorInvalidOperation)
                {
                    break;
                }

                // The time check runs after every read, even a failed one, so an empty array can
                // be passed on when no audio arrived in the interval.
                if (DateTime.Now > start + timeout)
                {
                    onBufferReady(allAudio);
                    allAudio = new byte[0];
                    start = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// The event is raised on the reader thread, so handlers that touch UI must switch threads
        /// themselves.
        /// </summary>
        private void OnBufferReady(byte[] audio)
        {
            this.BufferReady?.Invoke(this, new AudioBufferEventArgs(audio));
        }

        /// <summary>
        /// Stop is only called on an initialized recorder, since stopping an uninitialized one
        /// throws. Release always follows.
        /// </summary>
        public void Dispose()
        {
            if (this.recorder == null)
            {
                return;
            }

            if (this.recorder.State == State.Initialized)
            {
                this.recorder.Stop();
            }

            this.recorder.Release();
            this.recorder = null;
        }
    }
}
