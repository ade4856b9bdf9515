// Stands in for Android.Net.Uri: a parsed URI string.
namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string text;

        private Uri(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// Keeps the string as given; no parts such as Scheme or Host can be read.
        /// </summary>
        public static Uri Parse(string uriString)
        {
            return new Uri(uriString ?? throw new System.ArgumentNullException(nameof(uriString)));
        }

        public override string ToString() => text;
    }
}
