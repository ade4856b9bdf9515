// Stands in for Android.Media.MediaPlayer and AudioTrack: players without a speaker; they keep
// their state and log what they would play.
using System;
using Android.Util;

namespace Android.Media
{
    /// <summary>
    /// Unlike Android, IsPlaying stays true after Start until Release, since no playback ever
    /// completes.
    /// </summary>
    public enum Stream
    {
        Music = 3,
    }

    public enum AudioTrackMode
    {
        Stream = 1,
    }

    public class MediaPlayer : Java.Lang.Object
    {
        private bool hasSource;
        private bool prepared;
        private bool released;

        public MediaPlayer()
        {
        }

        public bool IsPlaying { get; private set; }

        public void SetDataSource(Java.IO.FileDescriptor fd, long offset, long length)
        {
            CheckNotReleased();
            hasSource = true;
            Log.Debug("MediaPlayer", $"setDataSource(fd, {offset}, {length})");
        }

        public void Prepare()
        {
            CheckNotReleased();
            if (!hasSource)
            {
                throw new InvalidOperationException("prepare called in state 1 (no data source)");
            }

            prepared = true;
        }

        public void Start()
        {
            CheckNotReleased();
            if (!prepared)
            {
                throw new InvalidOperationException("start called in an unprepared state");
            }

            IsPlaying = true;
            Log.Debug("MediaPlayer", "start (no speaker on this device)");
        }

        public void Release()
        {
            IsPlaying = false;
            released = true;
        }

        private void CheckNotReleased()
        {
            if (released)
            {
                throw new InvalidOperationException("MediaPlayer was released");
            }
        }
    }

    public class AudioTrack : Java.Lang.Object
    {
        public AudioTrack(Stream streamType, int sampleRateInHz, ChannelOut channelConfig, Encoding audioFormat, int bufferSizeInBytes, AudioTrackMode mode)
        {
        }

        public static int GetMinBufferSize(int sampleRateInHz, ChannelOut channelConfig, Encoding audioFormat)
        {
            return sampleRateInHz / 25 * 2 * (channelConfig == ChannelOut.Stereo ? 2 : 1);
        }

        public void Play()
        {
        }

        /// <summary>
        /// This returns the full count at once, unlike Android's AudioTrack, which in stream mode
        /// blocks while its buffer is full.
        /// </summary>
        public int Write(short[] audioData, int offsetInShorts, int sizeInShorts)
        {
            return sizeInShorts;
        }

        public void Release()
        {
        }
    }
}
