/*
 * Wires the word recognition pipeline together. Audio blocks from the sample provider go to
 * WordRecognizer, and each word it cuts out is queued on WordHypothesizer. Each hypothesized word
 * is reported to QualityTracker and, when it has hypotheses, raised as WordRecognized. RMS updates
 * and quality state changes are passed through as events. Handlers are attached in the
 * constructor, so events flow as soon as Start has started the sample provider.
 */
using VelroZa.Core.SpeechRecognition;
using MvvmCross;
using System;
using System.Threading.Tasks;
using static VelroZa.Core.WordRecognition.QualityTracker;

namespace VelroZa.Core.WordRecognition
{
    internal class WordProvider : IDisposable
    {
        private readonly IAudioSampleProvider sampleProvider;
        private readonly WordRecognizer wordRecognizer;
        private readonly WordHypothesizer wordHypothesizer;
        private readonly QualityTracker qualityTracker;

        private bool qualityTrackerInitialized = false;

        public event EventHandler<WordContainerEventArgs> WordRecognized;
        public event EventHandler<QualityState> WordRecognitionStateChanged;
        public event EventHandler<double> RmsUpdated;

        public bool IsInitialized => wordHypothesizer.IsInitialized;
        public bool IsRecording => sampleProvider.IsRecording;

        public WordProvider()
        {
            sampleProvider = Mvx.IoCProvider.Resolve<IAudioSampleProvider>();
            sampleProvider.AudioSampleReady += OnAudioReady;

            wordRecognizer = new WordRecognizer();
            wordRecognizer.WordRecognized += WordRecognizerWordRecognized;
            wordRecognizer.RmsUpdated += WordRecognizerRmsUpdated;

            wordHypothesizer = new WordHypothesizer();
            wordHypothesizer.WordHypothesized += WordHypothesizerWordHypothesized;

            qualityTracker = new QualityTracker();
            qualityTracker.QualityStateChanged += QualityTrackerStateChanged;
        }

        /// <summary>
        /// On the first call only, the tracker's current state is pushed to subscribers, so they
        /// start with a known state before any change.
        /// </summary>
        public Task InitializeAsync()
        {
            if (!qualityTrackerInitialized)
            {
                qualityTrackerInitialized = true;
                QualityTrackerStateChanged(this, qualityTracker.State);
            }

            return wordHypothesizer.InitializeAsync();
        }

        /// <summary>
        /// The quality tracker starts only after the sample provider has finished starting.
        /// </summary>
        public async Task Start()
        {
            await sampleProvider.Start();
            qualityTracker.Start();
        }

        public void Stop()
        {
            sampleProvider.Stop();
            qualityTracker.Stop();
        }

        private void OnAudioReady(object sender, AudioSampleReadyEventArgs e)
        {
            wordRecognizer.ReportAudioBlocks(e.AudioBlocks);
        }

        private void WordRecognizerWordRecognized(object sender, WordContainerEventArgs e)
        {
            wordHypothesizer.Enqueue(e.WordContainer);
        }

        private void WordRecognizerRmsUpdated(object sender, double e)
        {
            // Passes on the original sender, which is the WordRecognizer, not this provider.
            RmsUpdated?.Invoke(sender, e);
        }

        private void WordHypothesizerWordHypothesized(object sender, WordContainerEventArgs e)
        {
            OnWordRecognized(e.WordContainer);
        }

        /// <summary>
        /// Runs on the thread that raised WordHypothesized, which is the hypothesizer's timer
        /// callback. Every word counts toward quality, including words whose hypothesizing produced
        /// nothing.
        /// </summary>
        private void OnWordRecognized(WordContainer word)
        {
            qualityTracker.ReportRecognizedWordContainer(word);

            if (word.Hypotheses != null)
            {
                WordRecognized?.Invoke(this, new WordContainerEventArgs(word));
            }
        }

        public void QualityTrackerStateChanged(object sender, QualityState state)
        {
            WordRecognitionStateChanged?.Invoke(this, state);
        }

        public void Dispose()
        {
            sampleProvider?.Stop();
        }
    }
}
