/*
 * Starts and stops audio capture and raises AudioSampleReady with samples; IsRecording reports the
 * capture state.
 */
using System;
using System.Threading.Tasks;

namespace VelroZa.Core.WordRecognition
{
    public interface IAudioSampleProvider
    {
        Task Start();
        void Stop();

        bool IsRecording { get; }

        event EventHandler<AudioSampleReadyEventArgs> AudioSampleReady;
    }
}
