// Stands in for Mono.Android's Java.Util: IIterator (a Java iterator), Locale (the default one is
// the process culture's) and MissingResourceException.
using System.Globalization;
using Android.Runtime;

namespace Java.Util
{
    public interface IIterator : IJavaObject
    {
        bool HasNext { get; }

        Java.Lang.Object Next();
    }

    public sealed class Locale : Java.Lang.Object
    {
        readonly string language;
        readonly string country;

        public Locale(string language)
            : this(language, "")
        {
        }

        public Locale(string language, string country)
        {
            this.language = language.ToLowerInvariant();
            this.country = country.ToUpperInvariant();
        }

        /// <summary>
        /// The current culture's language and region; en_US when the process has no culture set
        /// (the invariant one), as a phone falls back to.
        /// </summary>
        public static Locale Default
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentCulture;
                if (string.IsNullOrEmpty(culture.Name))
                    return new Locale("en", "US");
                string[] parts = culture.Name.Split('-');
                return new Locale(parts[0], parts.Length > 1 ? parts[parts.Length - 1] : "");
            }
        }

        public override string ToString()
        {
            return country.Length == 0 ? language : language + "_" + country;
        }
    }

    public class MissingResourceException : Java.Lang.RuntimeException
    {
        public MissingResourceException(string s, string className, string key)
            : base(s)
        {
            ClassName = className;
            Key = key;
        }

        public string ClassName { get; }

        public string Key { get; }
    }
}
