/*
 * Records audio asynchronously and raises BufferReady with captured buffers; IsEnabled reports
 * availability.
 */
using System;
using System.Threading.Tasks;

namespace VelroZa.Core.Recorder
{
    public interface IAudioRecorder
    {
        Task StartRecording();
        void StopRecording();
        bool IsEnabled();

        event EventHandler<AudioBufferEventArgs> BufferReady;
    }
}
