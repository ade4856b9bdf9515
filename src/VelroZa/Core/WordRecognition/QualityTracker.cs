/*
 * Classifies how well recognition is going into one QualityState and raises QualityStateChanged
 * whenever that state changes. The state is re-evaluated on Start, on Stop, on each accepted word
 * report and on a one-second timer tick while running. Evaluation checks in order: stopped,
 * loudness regulator not yet calibrated, no accepted word yet, then how old the last accepted word
 * is, comparing ages with GoodQualityTimespanThreshold.
 */
using System;
using System.Threading;
using VelroZa.Core.Settings;
using MvvmCross;

namespace VelroZa.Core.WordRecognition
{
    internal class QualityTracker
    {
        private readonly TimeSpan heartBeatInterval = TimeSpan.FromSeconds(1);
        private readonly TimeSpan calibrationTimeSpan;

        private DateTime? startedRunningOn;
        private DateTime? latestGoodRecognition;
        /// <summary>
        /// Stays WaitingForFirstRun until the tracker has run, so a Stop before any Start doesn't
        /// report Stopped.
        /// </summary>
        private QualityState state = QualityState.WaitingForFirstRun;

        private Timer heartBeatTimer;
        private bool isRunningHeartBeat;
        private readonly object stateLock = new object();

        private readonly Lazy<ILoudnessLimitsRegulator> loudnessLimitsRegulator = new Lazy<ILoudnessLimitsRegulator>(Mvx.IoCProvider.Resolve<ILoudnessLimitsRegulator>);

        public event EventHandler<QualityState> QualityStateChanged;

        public bool IsRunning { get; private set; }

        public QualityState State
        {
            get => state;
            set
            {
                // Setting the same value raises nothing; the event is raised from inside the
                // evaluation lock.
                if (state.Equals(value))
                    return;

                state = value;
                OnQualityStateChanged(state);
            }
        }

        public void Start()
        {
            // Clears both timestamps but not State, so a restart moves on from Stopped.
            Reset();

            startedRunningOn = DateTime.Now;
            IsRunning = true;

            if (heartBeatTimer == null)
            {
                // First tick one second after Start, then every second, on a timer thread; an
                // existing timer is kept.
                heartBeatTimer =
                        new Timer(HeartBeatTimerTick, null, heartBeatInterval, heartBeatInterval);
            }

            DetermineQualityState();
        }

        public void Stop()
        {
            heartBeatTimer?.Dispose();
            heartBeatTimer = null;

            IsRunning = false;

            DetermineQualityState();
        }

        public void ReportRecognizedWordContainer(WordContainer word)
        {
            // Words whose recommended multiplier is above the limit are not counted as good
            // recognitions.
            if (word.MultiplierRecommendedForHypothesizing > RecognitionParameters.MaximumValidNormalizedWord)
                return;

            latestGoodRecognition = DateTime.Now;

            DetermineQualityState();
        }

        private void HeartBeatTimerTick(object state)
        {
            // A tick arriving while the previous one is still evaluating is skipped.
            if (isRunningHeartBeat)
                return;

            isRunningHeartBeat = true;
            DetermineQualityState();
            isRunningHeartBeat = false;
        }

        private void Reset()
        {
            startedRunningOn = null;
            latestGoodRecognition = null;
        }

        private void DetermineQualityState()
        {
            // Ticks run on the thread pool while Stop and word reports run on the caller, so one
            // evaluation runs at a time and Stop's comes last.
            lock (stateLock)
            {
                if (!IsRunning)
                {
                    if (!State.Equals(QualityState.WaitingForFirstRun))
                    {
                        State = QualityState.Stopped;
                    }

                    return;
                }

                // startedRunningOn is always set while running, so this waits for the regulator to
                // calibrate; the regulator is resolved lazily on first use here.
                if (startedRunningOn != null && !loudnessLimitsRegulator.Value.IsCalibrated)
                {
                    State = QualityState.NothingRecognizedYetJustStarted;
                    return;
                }

                var timespan = RecognitionParameters.GoodQualityTimespanThreshold;

                var isLatestGoodRecognitionPresent = latestGoodRecognition.HasValue;
                var isLatestGoodRecognitionTooLongAgo = isLatestGoodRecognitionPresent && latestGoodRecognition.Value.Add(timespan) < DateTime.Now;
                var isRunningLongerThanThreshold = startedRunningOn != null && startedRunningOn.Value.Add(timespan) < DateTime.Now;

                // Example with a 30-second threshold: started 40 s ago with no accepted word gives
                // NothingRecognizedYetForLongWhile; a word 10 s ago gives Recognized, one 40 s ago
                // RecognizedLongWhileAgo.
                if (!isLatestGoodRecognitionPresent)
                {
                    State = isRunningLongerThanThreshold ? QualityState.NothingRecognizedYetForLongWhile : QualityState.NothingRecognizedYet;
                    return;
                }

                if (isLatestGoodRecognitionPresent)
                {
                    State = isLatestGoodRecognitionTooLongAgo ? QualityState.RecognizedLongWhileAgo : QualityState.Recognized;
                    return;
                }
            }
        }

        protected void OnQualityStateChanged(QualityState state)
        {
            QualityStateChanged?.Invoke(this, state);
        }

        public enum QualityState
        {
            WaitingForFirstRun,
            NothingRecognizedYetJustStarted,
            NothingRecognizedYet,
            NothingRecognizedYetForLongWhile,
            Recognized,
            RecognizedLongWhileAgo,
            Stopped
        };
    }
}
