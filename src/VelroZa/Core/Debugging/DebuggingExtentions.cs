/*
 * Extension methods that walk mood tallies, mood likelihood results and word hypotheses for
 * debugging. Each returns at once unless the static isDebugging switch is on, and any exception
 * during the walk is caught and discarded.
 */
using System;
using System.Collections.Generic;
using VelroZa.Core.MoodRecognition;
using VelroZa.Core.WordRecognition;

namespace VelroZa.Core.Debugging
{
    internal static class DebuggingExtentions
    {
        /// <summary>
        /// Public and writable, so other code can turn the walks on at run time. It starts off.
        /// </summary>
        public static bool isDebugging = false;

        public static void WriteFullDebug(this Dictionary<Mood, int> moodDictionary)
        {
            if (!isDebugging)
            {
                return;
            }

            try
            {
                foreach (var mood in moodDictionary)
                {

                }
            }
            catch (Exception ex)
            {

            }
        }

        public static void WriteFullDebug(this MoodLikelyhoodContainer mood)
        {
            if (!isDebugging)
            {
                return;
            }

            try
            {
                foreach (var m in mood.Likelyhoods)
                {

                }

                foreach (var hypo in mood.Word.Hypotheses.NBestHypotheses)
                {

                }
            }
            catch
            {
            }
        }

        public static void WriteFullDebug(this WordContainer word)
        {
            if (!isDebugging)
            {
                return;
            }

            try
            {
                // When Hypotheses is null, the ?. gives null and foreach throws, which the catch
                // absorbs.
                foreach (var hypo in word.Hypotheses?.NBestHypotheses)
                {

                }
            }
            catch
            {
            }
        }
    }
}
