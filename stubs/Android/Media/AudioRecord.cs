// Stands in for Android.Media.AudioRecord: the device's microphone. With ANDROID_MIC naming a
// 16 kHz mono 16-bit WAV (its header is skipped) or raw PCM file, the microphone hears that file
// playing in real time from the first StartRecording on, then silence; without it, silence.
// Read blocks for the time its samples take.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Android.Util;

namespace Android.Media
{
    /// <summary>
    /// The enums keep only the members the app uses, with Android's numbers. AudioRecord serves one
    /// fixed format, and all its instances share one sample set and one clock, which the first
    /// StartRecording loads and starts and which nothing resets.
    /// </summary>
    public enum AudioSource
    {
        Mic = 1,
    }

    public enum ChannelIn
    {
        Mono = 16,
    }

    public enum ChannelOut
    {
        Mono = 4,
        Stereo = 12,
    }

    public enum Encoding
    {
        Pcm16bit = 2,
    }

    public enum State
    {
        Uninitialized = 0,
        Initialized = 1,
    }

    public enum RecordState
    {
        Stopped = 1,
        Recording = 3,
    }

    public enum TrackStatus
    {
        Error = -1,
        ErrorBadValue = -2,
        ErrorInvalidOperation = -3,
    }

    public class AudioRecord : Java.Lang.Object
    {
        private const int DeviceSampleRate = 16000;
        private static readonly object MicGate = new object();
        private static short[] micSamples;
        private static Stopwatch micClock;

        private readonly object gate = new object();
        private long cursor;
        private int state;

        public AudioRecord(AudioSource audioSource, int sampleRateInHz, ChannelIn channelConfig, Encoding audioFormat, int bufferSizeInBytes)
        {
            if (Android.App.AndroidDevice.CheckPermission(Android.Manifest.Permission.RecordAudio) != Android.Content.PM.Permission.Granted)
            {
                Log.Error("AudioRecord", "Could not get audio input for session: permission RECORD_AUDIO denied");
                return;
            }

            // Android's AudioRecord also takes other rates and channel settings, such as 44100 Hz
            // or stereo; here any other configuration only logs an error and leaves the recorder
            // Uninitialized.
            if (sampleRateInHz != DeviceSampleRate || channelConfig != ChannelIn.Mono || audioFormat != Encoding.Pcm16bit || bufferSizeInBytes <= 0)
            {
                Log.Error("AudioRecord", $"Unsupported configuration: {sampleRateInHz} Hz, {channelConfig}, {audioFormat}, buffer {bufferSizeInBytes}; this microphone records 16000 Hz mono 16-bit PCM");
                return;
            }

            state = (int)State.Initialized;
        }

        public State State => (State)Volatile.Read(ref state);

        public RecordState RecordingState { get; private set; } = RecordState.Stopped;

        /// <summary>
        /// This gives a fixed 40 ms, 16000 / 25 * 2 = 1280 bytes, where Android's minimum depends
        /// on the device.
        /// </summary>
        public static int GetMinBufferSize(int sampleRateInHz, ChannelIn channelConfig, Encoding audioFormat)
        {
            if (sampleRateInHz != DeviceSampleRate || channelConfig != ChannelIn.Mono || audioFormat != Encoding.Pcm16bit)
            {
                return (int)TrackStatus.ErrorBadValue;
            }

            // 40 ms of 16-bit samples.
            return sampleRateInHz / 25 * 2;
        }

        public void StartRecording()
        {
            if (State != State.Initialized)
            {
                throw new InvalidOperationException("startRecording() called on an uninitialized AudioRecord.");
            }

            lock (MicGate)
            {
                if (micClock == null)
                {
                    micSamples = LoadMicFile();
                    micClock = Stopwatch.StartNew();
                }

                lock (gate)
                {
                    // A recorder started later does not begin at the start of the file, unlike a
                    // fresh Android recording. It picks up the shared playback where the clock now
                    // stands, for example at sample 32000 two seconds after the first start.
                    cursor = micClock.ElapsedTicks * DeviceSampleRate / Stopwatch.Frequency;
                    RecordingState = RecordState.Recording;
                }
            }
        }

        public void Stop()
        {
            if (State != State.Initialized)
            {
                throw new InvalidOperationException("stop() called on an uninitialized AudioRecord.");
            }

            lock (gate)
            {
                RecordingState = RecordState.Stopped;
            }
        }

        public void Release()
        {
            lock (gate)
            {
                RecordingState = RecordState.Stopped;
                Volatile.Write(ref state, (int)State.Uninitialized);
            }
        }

        public int Read(byte[] audioData, int offsetInBytes, int sizeInBytes)
        {
            var samples = new short[sizeInBytes / 2];
            var read = Read(samples, 0, samples.Length);
            if (read <= 0)
            {
                return read;
            }

            Buffer.BlockCopy(samples, 0, audioData, offsetInBytes, read * 2);
            return read * 2;
        }

        public int Read(short[] audioData, int offsetInShorts, int sizeInShorts)
        {
            if (State != State.Initialized || RecordingState != RecordState.Recording)
            {
                return (int)TrackStatus.ErrorInvalidOperation;
            }

            if (audioData == null || offsetInShorts < 0 || sizeInShorts < 0 || offsetInShorts + sizeInShorts > audioData.Length)
            {
                return (int)TrackStatus.ErrorBadValue;
            }

            long from;
            lock (gate)
            {
                from = cursor;
            }

            // Wait until the samples [from, from + size) have been "heard".
            var due = (from + sizeInShorts) * Stopwatch.Frequency / DeviceSampleRate;
            while (micClock.ElapsedTicks < due)
            {
                if (RecordingState != RecordState.Recording)
                {
                    return (int)TrackStatus.ErrorInvalidOperation;
                }

                var wait = (due - micClock.ElapsedTicks) * 1000 / Stopwatch.Frequency;
                Thread.Sleep((int)Math.Clamp(wait, 1, 50));
            }

            var sound = micSamples;
            for (var i = 0; i < sizeInShorts; i++)
            {
                var at = from + i;
                audioData[offsetInShorts + i] = sound != null && at < sound.Length ? sound[at] : (short)0;
            }

            lock (gate)
            {
                cursor = from + sizeInShorts;
            }

            return sizeInShorts;
        }

        private static short[] LoadMicFile()
        {
            var path = Environment.GetEnvironmentVariable("ANDROID_MIC");
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            if (!File.Exists(path))
            {
                Log.Error("AudioRecord", $"ANDROID_MIC file {path} not found; the microphone hears silence");
                return null;
            }

            var bytes = File.ReadAllBytes(path);
            var start = 0;
            var length = bytes.Length;
            if (bytes.Length >= 12 && System.Text.Encoding.ASCII.GetString(bytes, 0, 4) == "RIFF" && System.Text.Encoding.ASCII.GetString(bytes, 8, 4) == "WAVE")
            {
                var at = 12;
                while (at + 8 <= bytes.Length)
                {
                    var id = System.Text.Encoding.ASCII.GetString(bytes, at, 4);
                    var size = BitConverter.ToInt32(bytes, at + 4);
                    if (id == "fmt ")
                    {
                        var channels = BitConverter.ToInt16(bytes, at + 10);
                        var rate = BitConverter.ToInt32(bytes, at + 12);
                        var bits = BitConverter.ToInt16(bytes, at + 22);
                        if (channels != 1 || rate != DeviceSampleRate || bits != 16)
                        {
                            Log.Warn("AudioRecord", $"ANDROID_MIC {path} is {rate} Hz, {channels} channel(s), {bits}-bit; the microphone plays it as 16000 Hz mono 16-bit");
                        }
                    }

                    if (id == "data")
                    {
                        start = at + 8;
                        length = Math.Min(size < 0 ? int.MaxValue : size, bytes.Length - start);
                        break;
                    }

                    at += 8 + size + (size & 1);
                }
            }

            var samples = new short[length / 2];
            Buffer.BlockCopy(bytes, start, samples, 0, samples.Length * 2);
            Log.Info("AudioRecord", $"The microphone hears {path}: {samples.Length / (double)DeviceSampleRate:0.##} s, then silence");
            return samples;
        }
    }
}
