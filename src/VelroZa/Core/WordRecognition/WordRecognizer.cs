/*
 * Splits a stream of audio blocks into words by loudness. Each block is wrapped in an
 * AudioSampleContainer that receives the previous block's RMS and multiplier, and is registered
 * with the loudness regulator. Once the regulator is calibrated, each block starts, extends or
 * ends the current WordContainer. A finished word is raised as WordRecognized, and every block's
 * RMS is raised as RmsUpdated. The last three blocks are kept so a word can begin up to three
 * blocks before the one where the rise is noticed.
 */
using VelroZa.Common;
using VelroZa.Core.Common;
using VelroZa.Core.Settings;
using Microsoft.Extensions.Logging;
using MvvmCross;
using System;
using System.Collections.Generic;

namespace VelroZa.Core.WordRecognition
{
    internal class WordRecognizer
    {
        private bool isDebugEnabled = false;

        public event EventHandler<WordContainerEventArgs> WordRecognized;
        public event EventHandler<double> RmsUpdated;

        private readonly Lazy<ILoudnessLimitsRegulator> loudnessLimitsRegulator = new Lazy<ILoudnessLimitsRegulator>(Mvx.IoCProvider.Resolve<ILoudnessLimitsRegulator>);

        /// <summary>
        /// Holds the last three blocks. A block is added only after it has been processed, so
        /// during processing LastItem is the block before it.
        /// </summary>
        private readonly FixedQueueCollection<AudioSampleContainer> previousContainers = new FixedQueueCollection<AudioSampleContainer>(3);
        private WordContainer currentWordContainer;

        /// <summary>
        /// Counts blocks since the last word ended; each new WordContainer is given the count at
        /// its start.
        /// </summary>
        private readonly Counter samplesBetweenWordsCounter = new Counter(0);

        public void ReportAudioBlocks(List<byte[]> audioBlocks)
        {
            for (int i = 0; i < audioBlocks.Count; i++)
            {
                // The first block has no predecessor, so it is built from an RMS of 0 and the
                // regulator's current multiplier.
                double previousRms = 0;
                double previousNormalizeMultiplier = loudnessLimitsRegulator.Value.RecommendedNormalizeMultiplier;

                if (previousContainers.LastItem != null)
                {
                    previousRms = previousContainers.LastItem.Rms;
                    previousNormalizeMultiplier = previousContainers.LastItem.NormalizeMultiplier;
                }

                var newAudioSampleContainer = new AudioSampleContainer(audioBlocks[i], previousRms, previousNormalizeMultiplier);

                if (isDebugEnabled) DebugService.LogContainerStatus(newAudioSampleContainer);
                loudnessLimitsRegulator.Value.RegisterAudioBlockContainer(newAudioSampleContainer);
                // Until the regulator is calibrated, blocks are only measured and remembered,
                // never added to a word. After calibration, the latest multiplier is applied to
                // the word in progress as well as to the new block, so all of the word's samples
                // share one multiplier.
                if (loudnessLimitsRegulator.Value.IsCalibrated)
                {
                    var multiplier = loudnessLimitsRegulator.Value.RecommendedNormalizeMultiplier;
                    currentWordContainer?.SetMultipliersForAllSamples(multiplier);
                    newAudioSampleContainer.SetNormalizeMultiplier(multiplier);
                    ProcessContainerForWordRecognition(newAudioSampleContainer);
                }

                if (isDebugEnabled) DebugService.LogContainerStatus(newAudioSampleContainer);

                OnRmsUpdated(newAudioSampleContainer.Rms);

                previousContainers.Enqueue(newAudioSampleContainer);
                samplesBetweenWordsCounter.Encrease();
            }
        }

        private void ProcessContainerForWordRecognition(AudioSampleContainer newAudioSampleContainer)
        {
            if (currentWordContainer == null)
            {
                DetectWordBeginning(newAudioSampleContainer);
                return;
            }

            // When a word ends, the same block may open the next word at once, since
            // DetectWordBeginning is not reached for it.
            if (currentWordContainer != null && IsWordEndRecognized(newAudioSampleContainer))
            {
                samplesBetweenWordsCounter.Reset();
                OnWordRecognized(new WordContainerEventArgs(currentWordContainer));
                currentWordContainer = null;
                DetectWordBeginningDirectlyAfterWordEnd(newAudioSampleContainer);
                return;
            }

            currentWordContainer.AddAudioContainer(newAudioSampleContainer);
        }

        private void DetectWordBeginning(AudioSampleContainer newAudioSampleContainer)
        {
            // A word can only start on a non-silent, rising block with at least one block of
            // history.
            if (newAudioSampleContainer.IsSilent || newAudioSampleContainer.Movement != AudioSampleContainer.LoudnessMovement.Increasing || previousContainers.LastItem == null)
            {
                return;
            }

            // The nearest earlier block that the new RMS exceeds by the threshold factor decides
            // the lead-in: one, two or three earlier blocks. With a factor of 1.5 and a new RMS of
            // 300, a last block at 250 (limit 375) fails. A second-last block at 180 (limit 270)
            // passes, so the word starts with the second-last, last and new blocks.
            if (IsWordBeginningThresholdExceeded(newAudioSampleContainer, previousContainers.LastItem))
            {
                if (isDebugEnabled) DebugService.LogWordContainerFound("preLastItem");
                currentWordContainer = new WordContainer(samplesBetweenWordsCounter.GetCount());

                currentWordContainer.AddAudioContainer(previousContainers.LastItem);
                currentWordContainer.AddAudioContainer(newAudioSampleContainer);
            }
            else if (IsWordBeginningThresholdExceeded(newAudioSampleContainer, previousContainers.SecondlyLastItem))
            {
                if (isDebugEnabled) DebugService.LogWordContainerFound("secondlyLastItem");
                currentWordContainer = new WordContainer(samplesBetweenWordsCounter.GetCount());

                currentWordContainer.AddAudioContainer(previousContainers.SecondlyLastItem);
                currentWordContainer.AddAudioContainer(previousContainers.LastItem);
                currentWordContainer.AddAudioContainer(newAudioSampleContainer);
            }
            else if (IsWordBeginningThresholdExceeded(newAudioSampleContainer, previousContainers.ThirdLastItem))
            {
                if (isDebugEnabled) DebugService.LogWordContainerFound("thirdLastItem");
                currentWordContainer = new WordContainer(samplesBetweenWordsCounter.GetCount());

                currentWordContainer.AddAudioContainer(previousContainers.ThirdLastItem);
                currentWordContainer.AddAudioContainer(previousContainers.SecondlyLastItem);
                currentWordContainer.AddAudioContainer(previousContainers.LastItem);
                currentWordContainer.AddAudioContainer(newAudioSampleContainer);
            }
        }

        private static bool IsWordBeginningThresholdExceeded(AudioSampleContainer newAudioSampleContainer, AudioSampleContainer relativeAudioSampleContainer)
        {
            // Missing history counts as not exceeded, so with fewer than three remembered blocks
            // the deeper checks fail.
            if (relativeAudioSampleContainer == null)
            {
                return false;
            }

            return newAudioSampleContainer.Rms > (relativeAudioSampleContainer.Rms * RecognitionParameters.WordBeginningThresholdFactor);
        }

        private void DetectWordBeginningDirectlyAfterWordEnd(AudioSampleContainer newAudioSampleContainer)
        {
            // Only a dip followed by a rise counts here: the previous block must be falling, and
            // the new one rising and non-silent.
            if (newAudioSampleContainer.IsSilent || newAudioSampleContainer.Movement != AudioSampleContainer.LoudnessMovement.Increasing || previousContainers.LastItem.Movement != AudioSampleContainer.LoudnessMovement.Decreasing)
            {
                return;
            }

            // The new block must beat the dip block by this factor. On success, the dip block,
            // already part of the ended word, also opens the new one.
            var thresholdToExceed = previousContainers.LastItem.Rms * RecognitionParameters.WordBeginningThresholdFactorFirstSampleAfterWordEnd;

            if (newAudioSampleContainer.Rms > thresholdToExceed)
            {
                if (isDebugEnabled) DebugService.LogWordContainerFound("DetectWordBeginningDirectlyAfterWordEnd");
                currentWordContainer = new WordContainer(samplesBetweenWordsCounter.GetCount());
                currentWordContainer.AddAudioContainer(previousContainers.LastItem);
                currentWordContainer.AddAudioContainer(newAudioSampleContainer);
            }
        }

        /// <summary>
        /// Checks the end conditions in order and stops at the first that holds. The silent and
        /// decreasing endings add the new block to the word first; the length and dip-and-rise
        /// endings do not.
        /// </summary>
        private bool IsWordEndRecognized(AudioSampleContainer newAudioSampleContainer)
        {
            if (newAudioSampleContainer.IsSilent)
            {
                if (isDebugEnabled) DebugService.LogWordContainerFound("isSilent");

                currentWordContainer.AddAudioContainer(newAudioSampleContainer);
                return true;
            }

            // A word whose stored size exceeds MaximumSampleCount ends regardless of loudness.
            if (currentWordContainer.MemmorySize > RecognitionParameters.MaximumSampleCount)
            {
                if (isDebugEnabled) DebugService.LogWordContainerFound("MaximumSampleCount");
                return true;
            }

            if (newAudioSampleContainer.Movement == AudioSampleContainer.LoudnessMovement.Decreasing)
            {
                // A falling block ends the word once it drops below the start RMS plus a share of
                // the rise. With a start of 100, a highest of 500 and a factor of 0.3, the limit
                // is 100 + 400 × 0.3 = 220, so a falling block at 200 ends the word.
                var totalAudioProgress = currentWordContainer.HighestRms - currentWordContainer.StartRms;
                var acceptedLoudnessRange = currentWordContainer.StartRms + (totalAudioProgress * RecognitionParameters.WordEndingMajorPeakDecreaseThresholdFactor);

                if (newAudioSampleContainer.Rms < acceptedLoudnessRange)
                {
                    if (isDebugEnabled) DebugService.LogWordContainerFound("Movement == Decreasing");
                    currentWordContainer.AddAudioContainer(newAudioSampleContainer);
                    return true;
                }
            }

            if (previousContainers.LastItem != null)
            {
                // A dip followed by a rise ends the word only when both hold: the dip fell below
                // the lower share of the rise, and the new block beats the dip by the after-end
                // factor. DetectWordBeginningDirectlyAfterWordEnd then applies that same test to
                // open the next word.
                if (previousContainers.LastItem.Movement == AudioSampleContainer.LoudnessMovement.Decreasing &&
                    newAudioSampleContainer.Movement == AudioSampleContainer.LoudnessMovement.Increasing)
                {
                    var totalAudioProgress = currentWordContainer.HighestRms - currentWordContainer.StartRms;
                    var lowerLoudnessRange = currentWordContainer.StartRms + (totalAudioProgress * RecognitionParameters.WordEndingMajorPeakDecreaseBeforeIncreasingThresholdFactor);
                    var isLowerLoudnessEndSearch = previousContainers.LastItem.Rms < lowerLoudnessRange;

                    var presentNeededLoudnessThreshold = previousContainers.LastItem.Rms * RecognitionParameters.WordBeginningThresholdFactorFirstSampleAfterWordEnd;
                    var isEndDetectableWithCurrentLoudness = newAudioSampleContainer.Rms > presentNeededLoudnessThreshold;

                    if (isDebugEnabled) DebugService.LogWordContainerFound("PreviousContainer == Decreasing, current increasing");

                    if (isLowerLoudnessEndSearch && isEndDetectableWithCurrentLoudness)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private void OnWordRecognized(WordContainerEventArgs e)
        {
            if (isDebugEnabled) DebugService.LogWordContainerFound("RECOGNIZED!!!!!!!!!!!!!!!!!!!!");
            WordRecognized?.Invoke(this, e);
        }

        private void OnRmsUpdated(double rms)
        {
            RmsUpdated?.Invoke(this, rms);
        }
    }
}
