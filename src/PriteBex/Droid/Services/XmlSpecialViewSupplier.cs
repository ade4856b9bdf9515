/*
 * Extends the XML string supplier with accent-coloured top-level headers, a row of four audio play
 * buttons for placeholders ending in -samples, and an image template rewritten into a
 * touch-highlight layout. Like the base class, each method returns markup text rather than view
 * objects.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using Android.Graphics.Drawables;
using PriteBex.Droid.Helpers;
using Xamarin.MarkdownParser.Core;

namespace PriteBex.Droid.Services
{
    public class XmlSpecialViewSupplier : XmlViewSupplier
    {
        /// <summary>
        /// Hex colour without the leading '#', which GetHeaderView prepends; for example FF8800
        /// becomes #FF8800.
        /// </summary>
        private readonly string accentColor;
        /// <summary>
        /// Match-parent width, unlike the base class's own private wrap-content default, so the
        /// sample row and the captioned image stack span the full width.
        /// </summary>
        private readonly string defaultLayout = "android:layout_width=\"match_parent\" android:layout_height=\"wrap_content\"";

        public XmlSpecialViewSupplier(Activity activity, string accentColor) : base(activity)
        {
            this.accentColor = accentColor;
        }

        public override string GetHeaderView(string content, int headerLevel)
        {
            var result = ResourceHelper.CreateTextViewFromRawResource(activity, Settings.HeaderLevelLayoutResourceIds[headerLevel], content);

            // Replace touches every '/>' in the header markup, so the background goes onto each
            // self-closing element it contains.
            if(headerLevel == 1)
                result = result.Replace("/>", "android:background=\"#" + accentColor + "\" />");

            return result;
        }

        public override string GetPlaceholder(string placeholderName)
        {
            // Any other placeholder yields null, the same as the base class.
            if (!placeholderName.EndsWith("-samples")) 
                return null;

            // Takes the text before the first hyphen: 'greetings-samples' gives 'greetings'.
            var wordGroupKey = placeholderName.Split('-')[0];

            var view = "<LinearLayout " + defaultLayout + " android:weightSum=\"4\" android:gravity=\"center_horizontal\" ></LinearLayout>";

            // i runs from 1 to 4, giving mp3Files/greetings1.mp3 up to greetings4.mp3; each button
            // has weight 1 against weightSum 4, so the four share the row equally.
            for (var i = 1; i < 5; i++)
            {
                var file = string.Format("mp3Files/{0}{1}.mp3", wordGroupKey, i);
                var button = "<PlayButtonView android:tag=\"" + file + "\" android:layout_width=\"0dp\" android:layout_height=\"match_parent\" android:layout_weight=\"1\"  />";
                view = ResourceHelper.AddRawContentToLinView(view, button);
            }

            return view;
        }

        /// <summary>
        /// Loads a predefined XML ImageView template resource file and sets its source and tag from the given url and image id.
        /// </summary>
        public override string GetImageView(string url, string subscription, string imageId)
        {
            var view = ResourceHelper.ReadRawResource(activity, Settings.ImageViewLayoutResourceId, true);
            var link = GetImageLinkFromUrl(url);

            // Renames the template's TouchHighlightImageButton opening tag to
            // TouchHighlightImageLayout and adds the drawable source and the image id as tag in
            // the same step.
            view = view.Replace("<pritebex.droid.controls.TouchHighlightImageButton", "<pritebex.droid.controls.TouchHighlightImageLayout android:src=\"@drawable/" + link + "\" android:tag=\"" + imageId + "\"");

            if (!string.IsNullOrWhiteSpace(subscription))
            {
                var subscriptionView = ResourceHelper.CreateTextViewFromRawResource(activity, Settings.ImageViewSubcriptionStyleResourceId, subscription);

                var stackLayout = "<LinearLayout " + defaultLayout + " android:orientation=\"vertical\" android:gravity=\"center_horizontal\" ></LinearLayout>";
                // The image goes before its caption, and the stack is centred horizontally.
                var childViews = new List<string> { view, subscriptionView };

                foreach (var childView in childViews)
                {
                    stackLayout = ResourceHelper.AddRawContentToLinView(stackLayout, childView);
                }

                view = stackLayout;
            }

            return view;
        }

      
    }
}
