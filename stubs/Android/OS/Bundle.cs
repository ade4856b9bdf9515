// Stands in for Android.OS.Bundle, Build and LocaleList: a key/value bag, the device's build
// facts and its list of locales.
using System.Collections.Generic;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public ICollection<string> KeySet() => values.Keys;

        public bool ContainsKey(string key) => key != null && values.ContainsKey(key);

        public void PutString(string key, string value) => values[key] = value;

        public string GetString(string key) => key != null && values.TryGetValue(key, out var value) ? value as string : null;

        public override string ToString() => "Bundle[{" + string.Join(", ", values) + "}]";
    }

    public static class Build
    {
        /// <summary>The device's hardware serial; apps without READ_PHONE_STATE see "unknown".</summary>
        public static string Serial => "unknown";
    }

    public sealed class LocaleList : Java.Lang.Object
    {
        private readonly List<Java.Util.Locale> locales;

        internal LocaleList(params Java.Util.Locale[] locales)
        {
            this.locales = new List<Java.Util.Locale>(locales);
        }

        public int Size() => locales.Count;

        public Java.Util.Locale Get(int index) => index >= 0 && index < locales.Count ? locales[index] : null;
    }
}
