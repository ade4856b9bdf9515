/*
 * Controls cry recognition: asynchronous initialization, Start and Stop. Results arrive through
 * events for recognized cries, per-mood counts, recognition quality state and RMS loudness
 * updates.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VelroZa.Core.MoodRecognition;
using VelroZa.Core.WordRecognition;

namespace VelroZa.Core
{
    internal interface IBabyCryController
    {
        Task InitializeAsync();
        Task Start();
        void Stop();

        bool IsInitialized { get; }
        bool IsRecording { get; }
        bool IsRunning { get; }

        event EventHandler<MoodLikelyhoodContainer> CryRecognized;
        event EventHandler<Dictionary<Mood, int>> MoodsChanged;
        event EventHandler<QualityTracker.QualityState> RecognitionStateChanged;
        event EventHandler<double> RmsUpdated;
    }
}
