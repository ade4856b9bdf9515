/*
 * Turns queued word recordings into recognition hypotheses, one word at a time. Enqueue adds a
 * word and, if no timer exists, starts one that fires first after 20 ms and then every 100 ms.
 * Each tick dequeues at most one word when none is in progress, runs the recognizer on a
 * loudness-adjusted copy of its audio with a 0.9 s bound and one retry, then raises
 * WordHypothesized. The queue and timer are shared with the timer callback under queueLock. The
 * timer is disposed when the tick that finished the latest word finds the queue empty, so the next
 * Enqueue creates a fresh timer.
 */
using VelroZa.Core.Common;
using VelroZa.Core.Diagnostics;
using VelroZa.Core.Services;
using VelroZa.Core.Settings;
using VelroZa.Core.SpeechRecognition;
using VelroZa.Core.Data;
using VelroZa.Core.RawAudio;
using VelroZa.Services;
using Microsoft.Extensions.Logging;
using MvvmCross;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VelroZa.Core;

namespace VelroZa.Core.WordRecognition
{
    internal class WordHypothesizer
    {
        private static readonly bool IsDebugging = true;
        private readonly TimeSpan hypothesizerHeartbeatIntervalTime = TimeSpan.FromSeconds(0.1);
        private readonly TimeSpan hypothesizerHeartbeatIntervalFirstCall = TimeSpan.FromSeconds(0.02);
        /// <summary>
        /// Guards against overlapping ticks, since the timer keeps firing while an awaited
        /// hypothesis is still running.
        /// </summary>
        private bool isHypothesizing;
        private DateTime previousDequeueTime = DateTime.MinValue;
        /// <summary>
        /// If a tick finds the flag still set more than 2000 ms after the last dequeue, it clears
        /// the flag so that a later tick can dequeue again.
        /// </summary>
        private readonly TimeSpan dequeueTimeout = TimeSpan.FromMilliseconds(2000);

        private readonly TimeSpan nbestTimeout = TimeSpan.FromSeconds(0.9);

        private readonly ISpeechRecognizerWrapper speechRecognizer;
        private readonly IFirebaseAnalyticsService analytics;

        /// <summary>
        /// Holds the word most recently dequeued. A tick that finishes a different word leaves
        /// clearing the flag and stopping the timer to the tick that owns this one.
        /// </summary>
        private WordContainer currentHypothesizingWord;
        private readonly Queue<WordContainer> wordContainerQueue = new Queue<WordContainer>();
        private readonly object queueLock = new object();
        private Timer dequeueTimer;

        public event EventHandler<WordContainerEventArgs> WordHypothesized;

        public bool IsInitialized => speechRecognizer.IsInitialized;

        public WordHypothesizer()
        {
            Log("WordHypothesizer constructed");
            speechRecognizer = Mvx.IoCProvider.Resolve<ISpeechRecognizerWrapper>();
            analytics = Mvx.IoCProvider.Resolve<IFirebaseAnalyticsService>();
        }

        public Task InitializeAsync()
        {
            speechRecognizer.Initialize();
            return Task.CompletedTask;
        }

        public void Enqueue(WordContainer word)
        {
            // Starting under the lock keeps a tick that finds the queue empty from stopping the
            // timer between the two.
            lock (queueLock) 
            {
                wordContainerQueue.Enqueue(word);
                StartHypothesizing();
            }
        }

        private void StartHypothesizing()
        {
            // An existing timer already drains the queue, so repeated Enqueue calls create only
            // one timer.
            if (dequeueTimer != null)
            {
                return;
            }

            Log("StartHypothesizing: creating new dequeueTimer");

            isHypothesizing = false;
            dequeueTimer = new Timer(HypothesizerHeartbeat, null, hypothesizerHeartbeatIntervalFirstCall, hypothesizerHeartbeatIntervalTime);
        }

        private void StopHypothesizing()
        {
            Log("StopHypothesizing: dequeueTimer disposed");
            if (dequeueTimer == null)
            {
                return;
            }

            // The field is cleared before disposal, so StartHypothesizing sees null and builds a
            // new timer for the next word.
            var timer = dequeueTimer;
            dequeueTimer = null;
            timer?.Dispose();
        }

        private async void HypothesizerHeartbeat(object state)
        {
            if (isHypothesizing)
            {
                Log("HypothesizerHeartbeat: skipped, because is already Hypothesizing");
                if (DateTime.UtcNow - previousDequeueTime > dequeueTimeout)
                {
                    Log("HypothesizerHeartbeat: isHypothesizing reset because of timeout");
                    isHypothesizing = false;
                }
                return;
            }

            // The flag and timestamp are set before the queue check, so the 2000 ms timeout above
            // is measured from this tick.
            isHypothesizing = true;
            previousDequeueTime = DateTime.UtcNow;
            Log("HypothesizerHeartbeat: Hypothesizing started");

            if (IsQueueEmpty())
            {
                return;
            }
            WordContainer word;
            lock (queueLock)
            {
                Log(String.Format("WordContainerQueue size is {0}", wordContainerQueue.Count));
                word = wordContainerQueue.Dequeue();
                currentHypothesizingWord = word;
            }

            var startTime = DateTime.Now;
            Log("CalculateHypothesisAsync first start");
            // A false result from this 0.9 s bounded attempt leads to exactly one retry on the
            // same word. The retry's outcome is logged to analytics, and a failed retry shows an
            // error toast.
            var isWordHypothesized = await CalculateHypothesisAsync(word).TimeoutAfter(nbestTimeout);
            Log(String.Format("CalculateHypothesisAsync first finished in {0} ms", (DateTime.Now - startTime).TotalMilliseconds));
            if (!isWordHypothesized)
            {
                Log("CalculateHypothesisAsync retry start");
                var isWordHypothesizedOnRetry = await CalculateHypothesisAsync(word).TimeoutAfter(nbestTimeout);
                Log(String.Format("CalculateHypothesisAsync retry finished in {0} ms", (DateTime.Now - startTime).TotalMilliseconds));

                analytics.LogEvent(FirebaseEvents.MicRecognitionAction, new Dictionary<string, string> { { "nbest-retry", isWordHypothesizedOnRetry ? "successful" : "failed" } });
                Log(String.Format("CalculateHypothesisAsync retry suceeded : {0}", isWordHypothesizedOnRetry));
                if (!isWordHypothesizedOnRetry)
                {
                    Mvx.IoCProvider.Resolve<IToastDisplayer>().ShowToast(string.Empty, StringResources.Values["ErrorSphinxDecodingSound"]);
                }
            }

            // Raised whether or not hypotheses were produced; WordProvider forwards only words
            // whose Hypotheses is set.
            OnWordHypothesized(word);

            if (currentHypothesizingWord != word)
            {
                Log("Skipping stop Hypothesizer because other word in progress");
                return;
            }

            isHypothesizing = false;
            // The empty check and the timer disposal happen under the lock. An Enqueue therefore
            // either lands before the check, keeping the timer, or after the disposal, creating a
            // new one.
            lock (queueLock)
            {
                if (IsQueueEmpty())
                {
                    StopHypothesizing();
                }
            }
        }

        private Task CalculateHypothesisAsync(WordContainer word)
        {
            return Task.Factory.StartNew(() =>
            {
                Log(String.Format("GetNbest running on task: {0}", Environment.CurrentManagedThreadId));
                // Works on a copy, so loudness changes affect only what the recognizer hears, not
                // the word's stored audio.
                byte[] bytesCopy = word.GetAudioBytesCopy();

                word.AverageRms = SampleService.GetRms(bytesCopy);
                // Quiet words are scaled toward the reference RMS, capped by the highest
                // multiplier NormalizerService allows for this audio. With a reference of 1000 and
                // an average of 250, the ratio is 4; if the cap is 3, the multiplier is 3. With a
                // positive reference, an average of 0 gives an infinite ratio, so the cap is
                // taken.
                if (word.AverageRms < RecognitionParameters.NormalizeReferenceRms)
                {
                    double rmsMultiplier = RecognitionParameters.NormalizeReferenceRms / word.AverageRms;
                    float highestPossibleMultiplier = NormalizerService.CalculateHighestPosibleMultiplier(bytesCopy);
                    word.MultiplierRecommendedForHypothesizing = rmsMultiplier < highestPossibleMultiplier ? rmsMultiplier : highestPossibleMultiplier;

                    // The multiplier is always recorded on the word, but the copy is rescaled only
                    // when this setting is on.
                    if (RecognitionParameters.UseNormalizerMultiplierOnAudioToNormalizeDecibel)
                    {
                        NormalizerService.AdjustAudioLoudness(ref bytesCopy, word.MultiplierRecommendedForHypothesizing);
                    }
                }

                // Covers a recognizer that InitializeAsync has not set up yet.
                if (!speechRecognizer.IsInitialized) speechRecognizer.Initialize();

                word.Hypotheses = speechRecognizer.GetNbest(bytesCopy, 10);
            });
        }

        private bool IsQueueEmpty()
        {
            lock (queueLock) 
            {
                return wordContainerQueue.Count == 0;
            }
        }

        private void OnWordHypothesized(WordContainer word)
        {
            WordHypothesized?.Invoke(this, new WordContainerEventArgs(word));
        }

        private void Log(string value)
        {
            if (!IsDebugging) return;

            Logs.Logger(this).LogInformation(value);
        }
    }
}
