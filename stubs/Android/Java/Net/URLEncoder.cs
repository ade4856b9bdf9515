// Stands in for Mono.Android's Java.Net.URLEncoder: application/x-www-form-urlencoded encoding
// (letters, digits and ".-*_" stay, a space becomes "+", every other byte of the text in the
// given encoding becomes "%XX").
using System.Text;

namespace Java.Net
{
    public static class URLEncoder
    {
        public static string Encode(string s, string enc)
        {
            var encoded = new StringBuilder();
            foreach (byte b in Encoding.GetEncoding(enc).GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || ".-*_".IndexOf(c) >= 0)
                    encoded.Append(c);
                else if (c == ' ')
                    encoded.Append('+');
                else
                    encoded.Append('%').Append(b.ToString("X2"));
            }
            return encoded.ToString();
        }
    }
}
