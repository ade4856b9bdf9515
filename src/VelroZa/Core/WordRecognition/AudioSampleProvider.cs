/*
 * Turns recorder buffers of any length into fixed 3200-byte blocks. Each buffer is appended to a
 * carry-over buffer, every whole block is cut from its front in recording order, and the blocks
 * from one buffer are raised together in a single AudioSampleReady event; bytes short of a block
 * wait for the next buffer. Start and Stop pass straight to the recorder, which is resolved from
 * IoC when the provider is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VelroZa.Core.Recorder;
using MvvmCross;

namespace VelroZa.Core.WordRecognition
{
    public class AudioSampleReadyEventArgs : EventArgs
    {
        public List<byte[]> AudioBlocks { get; private set; }

        public AudioSampleReadyEventArgs(List<byte[]> audioBlocks)
        {
            AudioBlocks = audioBlocks;
        }
    }




    internal class AudioSampleProvider : IAudioSampleProvider
    {
        public bool IsRecording => audioRecorder.IsEnabled();

        public event EventHandler<AudioSampleReadyEventArgs> AudioSampleReady;

        /// <summary>
        /// At the 32000 bytes per second the loudness regulator expects, one block is a tenth of a
        /// second.
        /// </summary>
        private const int BlockSampleSize = 3200;

        private readonly IAudioRecorder audioRecorder = Mvx.IoCProvider.Resolve<IAudioRecorder>();

        private byte[] audioBuffer = new byte[0];

        public AudioSampleProvider()
        {
            audioRecorder.BufferReady += AudioRecorderBufferReady;
        }

        public Task Start()
        {
            return audioRecorder.StartRecording();
        }

        public void Stop()
        {
            audioRecorder.StopRecording();
        }

        private void AudioRecorderBufferReady(object sender, AudioBufferEventArgs e)
        {

            var receivedAudio = e.Data;

            // Empty buffers are dropped before any copying or event.
            if (receivedAudio.Length == 0)
            {                
                return;
            }

            AppendToBuffer(receivedAudio);                        
            var blocksReadyToBeProcessed = GetBlocksFromBuffer();

            // No event is raised while the buffer still holds less than one block.
            if (blocksReadyToBeProcessed.Count > 0)
            {
                OnAudioBlocksReady(blocksReadyToBeProcessed);
            }
        }

        private void AppendToBuffer(byte[] recordedAudio)
        {
            var length = audioBuffer.Length + recordedAudio.Length;

            var byteBuffer = new byte[length];

            // Older bytes go first, so the buffer keeps recording order; each append allocates a
            // new array of the combined length.
            Array.Copy(audioBuffer, byteBuffer, audioBuffer.Length);
            Array.Copy(recordedAudio, 0, byteBuffer, audioBuffer.Length, recordedAudio.Length);

            audioBuffer = byteBuffer;
        }

        private List<byte[]> GetBlocksFromBuffer()
        {
            List<byte[]> blocks = new List<byte[]>();

            // Every full block is taken. For example, 7000 bytes give two blocks and keep 600,
            // while 6400 bytes give two blocks and keep nothing.
            while (audioBuffer.Length >= BlockSampleSize)
            {
                var block = audioBuffer.Take(BlockSampleSize).ToArray();
                blocks.Add(block);

                var length = audioBuffer.Length - BlockSampleSize;

                var buffer = new byte[length];
                Array.Copy(audioBuffer, BlockSampleSize, buffer, 0, length);
                audioBuffer = buffer;
            }

            return blocks;
        }

        private void OnAudioBlocksReady(List<byte[]> audioBlocks)
        {
            AudioSampleReady?.Invoke(this, new AudioSampleReadyEventArgs(audioBlocks));
        }
    }
}
