/*
 * Connects the word provider to the mood controller and republishes their results as its own
 * events: recognized words go into the mood controller, whose new likelihood containers are
 * reported to diagnostics and raised as CryRecognized, while mood changes, recognition state and
 * RMS pass straight through. InitializeAsync must complete before Start, Stop, IsInitialized or
 * IsRecording are used, since those read the provider it creates. The controller and provider are
 * built and subscribed only once, so repeated initialization adds no duplicate handlers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VelroZa.Core.Diagnostics;
using VelroZa.Core.MoodRecognition;
using VelroZa.Core.WordRecognition;
using static VelroZa.Core.WordRecognition.QualityTracker;

namespace VelroZa.Core
{
    internal class BabyCryController : IBabyCryController
    {
        private WordProvider wordProvider;
        private MoodController moodController;
        private DiagnosticsReporter diagnosticsReporter;

        public event EventHandler<MoodLikelyhoodContainer> CryRecognized;
        public event EventHandler<Dictionary<Mood, int>> MoodsChanged;
        public event EventHandler<QualityState> RecognitionStateChanged;
        public event EventHandler<double> RmsUpdated;

        public bool IsRunning { get; private set; }

        public bool IsInitialized => wordProvider.IsInitialized;

        public bool IsRecording => wordProvider.IsRecording;

        public async Task InitializeAsync()
        {
            // The reporter is replaced on every call, unlike the controller and provider below.
            diagnosticsReporter = new DiagnosticsReporter();

            if (moodController == null)
            {
                moodController = new MoodController();
                moodController.MoodLikelyhoodContainerCreated += MoodLikelyhoodContainerCreated;
                moodController.MoodsChanged += OnMoodsChanged;
            }

            if (wordProvider == null)
            {
                wordProvider = new WordProvider();
                wordProvider.WordRecognized += WordReady;
                wordProvider.WordRecognitionStateChanged += WordProviderRecognitionStateChanged;
                wordProvider.RmsUpdated += WordProviderRmsUpdated;
                moodController.Reset();
            }

            await wordProvider.InitializeAsync();
        }

        public async Task Start()
        {
            if (IsRunning)
                return;

            // Set before the await, so a second Start made while the first is still starting
            // returns at the guard.
            IsRunning = true;
            moodController.Reset();
            try
            {
                await wordProvider.Start();
            }
            catch
            {
                // A start that failed leaves it stopped, so a later Start tries again.
                IsRunning = false;
                throw;
            }
        }

        public void Stop()
        {
            // Unlike Start, this has no guard; calling it while stopped still stops the provider.
            IsRunning = false;
            wordProvider.Stop();
        }

        private void WordReady(object sender, WordContainerEventArgs e)
        {
            moodController.AddWord(e.WordContainer);
        }


        private void WordProviderRecognitionStateChanged(object sender, QualityState e)
        {
            RecognitionStateChanged?.Invoke(this, e);
        }

        private void WordProviderRmsUpdated(object sender, double e)
        {
            // Passes on the provider's sender rather than this controller, unlike the other
            // events.
            RmsUpdated?.Invoke(sender, e);
        }

        private void MoodLikelyhoodContainerCreated(object sender, MoodLikelyhoodContainer e)
        {
            // Diagnostics see each container before CryRecognized subscribers do.
            diagnosticsReporter.Report(e);
            OnCryRecognized(e);
        }

        private void OnCryRecognized(MoodLikelyhoodContainer container)
        {
            CryRecognized?.Invoke(this, container);
        }

        private void OnMoodsChanged(object sender, Dictionary<Mood, int> e)
        {
            MoodsChanged?.Invoke(this, e);
        }
    }
}
