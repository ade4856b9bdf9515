/*
 * Turns each recognized word into mood scores and folds recent ones into running per-mood totals
 * held in MoodMemmory. AddWord scores the word with MoodAnalyzer and drops it if its multiplier is
 * over the limit. It then stamps a batch id, created by the first accepted word after construction
 * or Reset, raises MoodLikelyhoodContainerCreated, enqueues the container in a ten-entry queue and
 * recomputes. CalculateAverageMood replays the recent containers over the stored totals and raises
 * MoodsChanged unless the controller is warming up. Reset clears the queue, totals, start time and
 * batch id and always raises MoodsChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelroZa.Core;
using VelroZa.Core.Common;
using VelroZa.Core.Diagnostics;
using VelroZa.Core.Settings;
using VelroZa.Core.WordRecognition;

namespace VelroZa.Core.MoodRecognition
{
    internal class MoodController
    {
        private readonly object syncRoot = new object();

        private bool isDebugEnabled;

        private readonly FixedSizedQueue<MoodLikelyhoodContainer> likelyhoodContainers;
        private readonly MoodMemmory moodMemmory;
        /// <summary>
        /// Set by the first accepted word and used to measure the warm-up period.
        /// </summary>
        private DateTime? firstAddedWordDateTime = null;
        private Guid batchId;

        public MoodController()
        {
            // Holds at most the ten most recent containers.
            this.likelyhoodContainers = new FixedSizedQueue<MoodLikelyhoodContainer>(10);
            this.moodMemmory = new MoodMemmory();
        }

        public void AddWord(WordContainer word)
        {
            MoodLikelyhoodContainer moodLikelyhoodContainer = MoodAnalyzer.CalculateMoodLikelyhood(word);

            if (!IsLikelyhoodContainerValid(moodLikelyhoodContainer))
            {
                return;
            }

            if (!this.firstAddedWordDateTime.HasValue)
            {
                this.firstAddedWordDateTime = DateTime.Now;
            }

            if (this.batchId == Guid.Empty)
            {
                this.batchId = Guid.NewGuid();
            }

            moodLikelyhoodContainer.BatchId = this.batchId.ToString();

            this.OnMoodLikelyhoodContainerCreated(moodLikelyhoodContainer);

            this.likelyhoodContainers.Enqueue(moodLikelyhoodContainer);

            this.CalculateAverageMood();
        }

        public event EventHandler<MoodLikelyhoodContainer> MoodLikelyhoodContainerCreated;

        public event EventHandler<Dictionary<Mood, int>> MoodsChanged;

        public void Reset()
        {
            this.likelyhoodContainers.Reset();
            this.moodMemmory.Reset();

            this.firstAddedWordDateTime = null;
            this.batchId = Guid.Empty;

            this.OnMoodsChanged();
        }

        /// <summary>
        /// A container is rejected when its word needed a multiplier above the configured maximum.
        /// </summary>
        public bool IsLikelyhoodContainerValid(MoodLikelyhoodContainer likelyhoodContainer)
        {
            if (likelyhoodContainer.Word.MultiplierRecommendedForHypothesizing > RecognitionParameters.MaximumValidNormalizedWord)
            {
                return false;
            }

            return true;
        }

        #region Private Methods

        private void CalculateAverageMood()
        {
            Queue<MoodLikelyhoodContainer> queuedContainers = this.likelyhoodContainers.GetCopyOfCurrentQueue();
            // baseScore below is read from this snapshot, not from values written earlier in the
            // same loop.
            Dictionary<Mood, int> currentMoodValues = this.moodMemmory.GetCopyOfCurrentMoods();

            // Keeps only containers young enough, thins out Burpy ones, then orders oldest first
            // so the newest is applied last.
            var currentContainers = FilterOldContainers(queuedContainers.ToArray());
            currentContainers = FilterOverflowingBurpyContainers(currentContainers);

            currentContainers = currentContainers.OrderBy(x => x.CreatedAt).ToArray();

            foreach (MoodLikelyhoodContainer container in currentContainers)
            {
                Mood likeliest = container.HighestMood;
                int scoreHighestMood = container.Likelyhoods[likeliest];

                scoreHighestMood = DetermineValueOfScoreByMood(likeliest, scoreHighestMood);

                if (RecognitionParameters.UseNormalizerMultiplierWhenCalculatingScore)
                {
                    scoreHighestMood = TakeLoudnessMultiplierIntoAccount(scoreHighestMood, container.Word.MultiplierRecommendedForHypothesizing);
                }

                // Half of the top mood's adjusted score, at least 1, is subtracted from every
                // mood. Example: Hungry 90 adjusts to 45, giving a baseValue of 22, so Hungry
                // gains 23 and a mood scored 0 loses 22.
                int baseValue = Math.Max(2, scoreHighestMood) / 2;

                foreach (KeyValuePair<Mood, int> entry in container.Likelyhoods)
                {
                    Mood mood = entry.Key;

                    int score = entry.Value;

                    score = DetermineValueOfScoreByMood(mood, score);

                    if (RecognitionParameters.UseNormalizerMultiplierWhenCalculatingScore)
                    {
                        score = TakeLoudnessMultiplierIntoAccount(score, container.Word.MultiplierRecommendedForHypothesizing);
                    }

                    int baseScore = currentMoodValues[mood];
                    // SetMoodScore clamps the result to 0–100.
                    int calculatedScore = baseScore + score - baseValue;

                    this.moodMemmory.SetMoodScore(mood, calculatedScore);
                }
            }

            if (!this.IsWarmingUp())
            {
                this.OnMoodsChanged();
            }
        }

        /// <summary>
        /// Publishing starts once exactly four containers have Burpy on top, exactly two have
        /// Irritated on top, or any has Hungry, Windy or Sleepy on top. Otherwise it waits until
        /// the warm-up time has passed since the first word.
        /// </summary>
        private bool IsWarmingUp()
        {
            Queue<MoodLikelyhoodContainer> actualMoodLikelihoodContainers = this.likelyhoodContainers.GetCopyOfCurrentQueue();

            //Queue is processed every time word is recognized, and does not clear. - this means queue counts are incremented. If all the items in queue are the same, they wont update UI.

            int numberOfBurpyContainers = actualMoodLikelihoodContainers.Count(container => container.HighestMood == Mood.Burpy);
            if (numberOfBurpyContainers == 4)
            {
                return false;
            }

            int numberOfIrritatedContainers = actualMoodLikelihoodContainers.Count(container => container.HighestMood == Mood.Irritated);
            if (numberOfIrritatedContainers == 2)
            {
                return false;
            }

            if (actualMoodLikelihoodContainers.Any(container => container.HighestMood == Mood.Hungry || container.HighestMood == Mood.Windy || container.HighestMood == Mood.Sleepy))
            {
                return false;
            }

            // Keep warming up until at least x seconds
            if (!this.firstAddedWordDateTime.HasValue || this.firstAddedWordDateTime.Value > DateTime.Now - RecognitionParameters.MaximumMoodControllerWarmUpTime)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Keeps all non-Burpy containers and the newest half, rounded up, of the Burpy ones.
        /// Example: five Burpy containers keep three. A single Burpy container is dropped because
        /// it fails the count check and was already excluded.
        /// </summary>
        private MoodLikelyhoodContainer[] FilterOverflowingBurpyContainers(MoodLikelyhoodContainer[] currentLikelyhoodContainers)
        {
            MoodLikelyhoodContainer[] currentContainers = currentLikelyhoodContainers.ToArray();
            IOrderedEnumerable<MoodLikelyhoodContainer> orderedBurpies = currentContainers.Where(container => container.HighestMood == Mood.Burpy).OrderByDescending(container => container.CreatedAt);
            List<MoodLikelyhoodContainer> finalContainers = currentContainers.Where(container => container.HighestMood != Mood.Burpy).ToList();

            int countBurpies = orderedBurpies.Count();

            if (countBurpies > 1)
            {
                //ceil to mitigate edge cases with loosed burpies.
                int keptBurpyCount = (int)Math.Ceiling(countBurpies / 2.0);

                var keptBurpies = orderedBurpies.Take(keptBurpyCount);

                finalContainers.AddRange(keptBurpies);
            }

            return finalContainers.ToArray();
        }

        /// <summary>
        /// Keeps containers created within MaximumValidMoodTimespan of now.
        /// </summary>
        private MoodLikelyhoodContainer[] FilterOldContainers(MoodLikelyhoodContainer[] currentLikelyhoodContainers)
        {
            MoodLikelyhoodContainer[] currentContainers = currentLikelyhoodContainers.ToArray();

            return currentContainers.Where(con => con.CreatedAt > DateTime.Now - RecognitionParameters.MaximumValidMoodTimespan).ToArray();
        }

        /// <summary>
        /// Applies per-mood integer scaling, with non-positive scores becoming 0. Example: Windy
        /// 100 gives 76 and Burpy 100 gives 20.
        /// </summary>
        private int DetermineValueOfScoreByMood(Mood mood, int score)
        {
            if (score <= 0)
            {
                return 0;
            }

            switch (mood)
            {
                case Mood.Hungry:
                    score /= 2;
                    break;

                case Mood.Windy:
                    score = (int)(score / 1.3);
                    break;

                case Mood.Sleepy:
                    score /= 2;
                    break;

                case Mood.Burpy:
                    score /= 5;
                    break;

                case Mood.Irritated:
                    score /= 4;
                    break;

                default:
                    break;
            }

            return score;
        }

        /// <summary>
        /// Divides by the square of the multiplier, treating multipliers below 1 as 1. Example:
        /// score 40 with multiplier 2 gives 10.
        /// </summary>
        private int TakeLoudnessMultiplierIntoAccount(int score, double usedMultiplier)
        {
            if (score <= 0)
            {
                return 0;
            }

            double divisionMultiplier = Math.Max(1, usedMultiplier);

            divisionMultiplier = Math.Pow(divisionMultiplier, 2);

            score = (int)(score / divisionMultiplier);

            return score;
        }

        private void OnMoodLikelyhoodContainerCreated(MoodLikelyhoodContainer moodContainer)
        {
            this.MoodLikelyhoodContainerCreated?.Invoke(this, moodContainer);
        }

        private void OnMoodsChanged()
        {
            // Subscribers receive a copy, so changing it does not alter the stored totals.
            Dictionary<Mood, int> currentMoods = this.moodMemmory.GetCopyOfCurrentMoods();

            this.MoodsChanged?.Invoke(this, currentMoods);
        }

        #endregion Private Methods
    }
}
