/*
 * Maps recognizer labels to Mood values and back through one five-entry table. ConvertToMood and
 * ConvertToPocketSphinxName use Single, so they throw for a label or mood that is not in the
 * table. CanBeConvertedToMood is the check to call first, and lookups use the dictionary's default
 * case-sensitive comparer.
 */
using System.Collections.Generic;
using System.Linq;

namespace VelroZa.Core.MoodRecognition
{
    internal static class MoodExtensions
    {
        private static readonly Dictionary<string, Mood> PocketSphinxToMoodDictionary = new Dictionary<string, Mood>()
        {
            {"n", Mood.Hungry},
            {"ee", Mood.Windy},
            {"e", Mood.Burpy},
            {"ow", Mood.Sleepy},
            {"h", Mood.Irritated},
        };

        public static string ConvertToPocketSphinxName(this Mood mood)
        {
            return PocketSphinxToMoodDictionary.Single(x => x.Value == mood).Key;
        }

        public static Mood ConvertToMood(this string pocketSphinxName)
        {
            return PocketSphinxToMoodDictionary.Single(x => x.Key == pocketSphinxName).Value;
        }

        public static bool CanBeConvertedToMood(this string pocketSphinxName)
        {
            if (string.IsNullOrWhiteSpace(pocketSphinxName))
            {
                return false;
            }

            return PocketSphinxToMoodDictionary.ContainsKey(pocketSphinxName);
        }
    }
}
