/*
 * Holds one word's score for each mood, stamped with its creation time. The controller uses that
 * time to drop old containers and to order them. Every mood key is preset to 0, so indexing by any
 * Mood succeeds even when the analyzer skipped that mood.
 */
using System.Linq;
using VelroZa.Core.Diagnostics;
using VelroZa.Core.WordRecognition;
using System;
using System.Collections.Generic;

namespace VelroZa.Core.MoodRecognition
{
    internal class MoodLikelyhoodContainer
    {
        public string BatchId { get; set; }

        public WordContainer Word { get; private set; }

        public DateTime CreatedAt { get; }

        public Dictionary<Mood, int> Likelyhoods { get; private set; }

        /// <summary>
        /// Calls DeviceInformation.GetCopy on every read instead of storing a value.
        /// </summary>
        public DeviceInformation DeviceInfo => DeviceInformation.GetCopy();

        public MoodLikelyhoodContainer(WordContainer word)
        {
            this.Word = word;

            this.Likelyhoods = new Dictionary<Mood, int>()
            {
                { Mood.Hungry, 0 },
                { Mood.Windy, 0 },
                { Mood.Burpy, 0 },
                { Mood.Sleepy, 0 },
                { Mood.Irritated, 0 },
            };

            this.CreatedAt = DateTime.Now;
        }

        /// <summary>
        /// Uses a strict greater-than, so on ties the first enumerated entry wins, and an all-zero
        /// container reports the first enumerated mood.
        /// </summary>
        public Mood HighestMood =>
            this.Likelyhoods.Aggregate((agg, next) => next.Value > agg.Value ? next : agg).Key;
    }
}
