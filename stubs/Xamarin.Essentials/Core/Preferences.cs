// Stands in for Xamarin.Essentials' Preferences: typed values by key, kept in preferences.json in
// the app's data folder.
using System;
using System.Globalization;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Every type is kept as an invariant-culture string and parsed on each typed Get, so a bool is
    /// stored as True or False.
    /// </summary>
    public static class Preferences
    {
        private static readonly KeyValueFile store = new KeyValueFile("preferences.json");

        public static string Get(string key, string defaultValue) => store.Get(key) ?? defaultValue;

        public static bool Get(string key, bool defaultValue) => Get(key, defaultValue, bool.Parse);

        public static int Get(string key, int defaultValue) => Get(key, defaultValue, s => int.Parse(s, CultureInfo.InvariantCulture));

        public static long Get(string key, long defaultValue) => Get(key, defaultValue, s => long.Parse(s, CultureInfo.InvariantCulture));

        public static void Set(string key, string value) => store.Set(key, value);

        public static void Set(string key, bool value) => store.Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void Set(string key, int value) => store.Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void Set(string key, long value) => store.Set(key, value.ToString(CultureInfo.InvariantCulture));

        private static T Get<T>(string key, T defaultValue, Func<string, T> parse)
        {
            var stored = store.Get(key);
            return stored == null ? defaultValue : parse(stored);
        }
    }
}
