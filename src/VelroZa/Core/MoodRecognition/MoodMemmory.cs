/*
 * Keeps the running score for each mood, with every access done under syncRoot. The constructor
 * calls Reset, so all five moods are present at 0 from the start. SetMoodScore clamps values to
 * 0–100 before storing them as int. GetCopyOfCurrentMoods returns a separate dictionary that
 * callers can read without holding the lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelroZa.Core.MoodRecognition
{
    internal class MoodMemmory
    {
        private readonly object syncRoot = new object();
        private Dictionary<Mood, int> moodScoreDictionary;

        public MoodMemmory()
        {
            this.Reset();
        }

        public void Reset()
        {
            lock (this.syncRoot)
            {
                // A new dictionary is assigned rather than cleared, so copies already handed out
                // keep their values.
                this.moodScoreDictionary = new Dictionary<Mood, int>()
                {
                    { Mood.Hungry, 0 },
                    { Mood.Windy, 0 },
                    { Mood.Burpy, 0 },
                    { Mood.Sleepy, 0 },
                    { Mood.Irritated, 0 },
                };
            }
        }

        /// <summary>
        /// Example: 130.7 is stored as 100, -5 as 0, and 42.9 as 42 after truncation.
        /// </summary>
        public void SetMoodScore(Mood mood, double score)
        {
            score = Math.Max(0, score);
            score = Math.Min(100, score);

            lock (this.syncRoot)
            {
                this.moodScoreDictionary[mood] = (int)score;
            }
        }

        public int GetMoodScore(Mood mood)
        {
            lock (this.syncRoot)
            {
                return this.moodScoreDictionary[mood];
            }
        }

        public Dictionary<Mood, int> GetCopyOfCurrentMoods()
        {
            Dictionary<Mood, int> currentMoods;

            lock (this.syncRoot)
            {
                currentMoods = this.moodScoreDictionary.ToDictionary(entry => entry.Key, entry => entry.Value);
            }

            return currentMoods;
        }
    }
}
