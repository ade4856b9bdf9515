/*
 * Keeps one shared table of display data for the five moods it defines, with names taken from the
 * localized string values. The table is built when the instance is first used. RefreshMoods
 * rebuilds it, and the resource loader calls that after loading a language so the names follow it.
 */
using System.Collections.Generic;
using VelroZa.Core.MoodRecognition;

namespace VelroZa.Core.Data
{
    internal class MoodDataRepository
    {
        private Dictionary<Mood, MoodData> moodDataDictionary;

        private static MoodDataRepository instance;

        /// <summary>
        /// Throws KeyNotFoundException for any Mood value outside the five entries.
        /// </summary>
        public MoodData this[Mood mood]
        {
            get { return moodDataDictionary[mood]; }
        }

        /// <summary>
        /// Created on first access. Reading any name then loads string values if none are loaded
        /// yet.
        /// </summary>
        public static MoodDataRepository Instance => instance ?? (instance = new MoodDataRepository());

        public void RefreshMoods()
        {
            SetMoods();
        }

        private MoodDataRepository()
        {
            SetMoods();
        }

        private void SetMoods()
        {
            // A new dictionary replaces the old one, so MoodData objects handed out earlier keep
            // their old names.
            this.moodDataDictionary = new Dictionary<Mood, MoodData>();
            // MoodBrushInt is MoodBrush read as a hexadecimal number: 0xe2f8c6 = 226·65536 +
            // 248·256 + 198 = 14874822.
            this.moodDataDictionary[Mood.Hungry] = new MoodData()
            {
                Mood = Mood.Hungry,
                Name = StringResources.Values["Mood.Hungry.Name"],
                IconFilename = "hungry_icon.png",
                IconSvgFilename = "hungry_icon.svg",
                MoodBrush = "e2f8c6",
                MoodBrushInt = 14874822
            };
            this.moodDataDictionary[Mood.Windy] = new MoodData()
            {
                Mood = Mood.Windy,
                Name = StringResources.Values["Mood.Windy.Name"],
                IconFilename = "windy_icon.png",
                IconSvgFilename = "windy_icon.svg",
                MoodBrush = "f3a3be",
                MoodBrushInt = 15967166

            };
            this.moodDataDictionary[Mood.Burpy] = new MoodData()
            {
                Mood = Mood.Burpy,
                Name = StringResources.Values["Mood.Burpy.Name"],
                IconFilename = "burpy_icon.png",
                IconSvgFilename = "burpy_icon.svg",
                MoodBrush = "bee6f6",
                MoodBrushInt = 12510966
            };
            this.moodDataDictionary[Mood.Sleepy] = new MoodData()
            {
                Mood = Mood.Sleepy,
                Name = StringResources.Values["Mood.Sleepy.Name"],
                IconFilename = "sleepy_icon.png",
                IconSvgFilename = "sleepy_icon.svg",
                MoodBrush = "97c9c0",
                MoodBrushInt = 9947584
            };
            this.moodDataDictionary[Mood.Irritated] = new MoodData()
            {
                Mood = Mood.Irritated,
                Name = StringResources.Values["Mood.Irritated.Name"],
                IconFilename = "irritated_icon.png",
                IconSvgFilename = "irritated_icon.svg",
                MoodBrush = "ddb08c",
                MoodBrushInt = 14528652
            };
        }
    }
}
