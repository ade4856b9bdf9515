using System;
using Android.App;
using Android.Runtime;
using System.IO;
using System.Text;

namespace PriteBex.Droid.Helpers
{
    public static class ResourceHelper
    {
        public static string CreateTextViewFromRawResource(Activity activity, int textViewRawResource, string content)
        {
            return AddContentToTextView(ReadRawResource(activity, textViewRawResource), content);
        }

        /// <summary>
        /// Every "/&gt;" gets the attribute, so each self-closing tag in the text receives it. The
        /// content is escaped for XML inside double quotes.
        /// </summary>
        public static string AddContentToTextView(string textview, string content)
        {
            return textview.Replace("/>", "android:text=\"" + System.Security.SecurityElement.Escape(content) + "\" />");
        }

        /// <summary>
        /// Expects the trimmed view to end with "&lt;/LinearLayout&gt;"; its last 15 characters are
        /// cut without checking. The content is placed before the closing tag.
        /// </summary>
        public static string AddRawContentToLinView(string view, string content)
        {
            view = view.Trim();
            var endTag = "</LinearLayout>";
            view = view.Remove(view.Length - endTag.Length);
            return view + " " + content + endTag;
        }

        /// <summary>
        /// Expects an android:text="..." attribute; its value up to the next quote, unescaped, is
        /// carried into the new style's TextView.
        /// </summary>
        public static string RecreateTextViewWithNewStyle(Activity activity, string textview, int resourceId)
        {
            // With no layout set for the new style, the text view is kept as it is.
            if (resourceId <= 0)
            {
                return textview;
            }

            var startTag = @"android:text=""";
            int start = startTag.Length + textview.IndexOf(startTag, StringComparison.Ordinal);
            int end = textview.IndexOf(@"""", start, StringComparison.Ordinal);

            var oldContent = System.Net.WebUtility.HtmlDecode(textview.Substring(start, end - start));

            return CreateTextViewFromRawResource(activity, resourceId, oldContent);
        }

        /// <summary>
        /// Flattens XML into one line: each line is trimmed and the lines are joined by single
        /// spaces. When excluding, "&lt;?xml" lines are dropped and the first xmlns token on each
        /// line is removed.
        /// </summary>
        public static string ReadRawResource(Activity activity, int resourceId, bool excludeNamespaces = true)
        {
            var text = new StringBuilder();
            var xmlTag = "<?xml";
            var namespaceTag = "xmlns";

            using (var stream = activity.Resources.OpenRawResource(resourceId))
            using (var reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (excludeNamespaces && line.StartsWith(xmlTag))
                    {
                        continue;
                    }

                    if (excludeNamespaces && line.Contains(namespaceTag))
                    {
                        int start = line.IndexOf(namespaceTag, StringComparison.Ordinal);
                        // The attribute ends at the quote closing its value, so a ">" right after it
                        // stays; one without a closing quote runs to the end of the line.
                        int end = line.IndexOf("\"", line.IndexOf("\"", start, StringComparison.Ordinal) + 1, StringComparison.Ordinal) + 1;
                        if (end <= start)
                        {
                            end = line.Length;
                        }
                        line = line.Remove(start, end - start);
                    }

                    text.Append(line.Trim() + " ");
                }
            }
            return text.ToString().TrimEnd();
        }
    }
}
