/*
 * Translates markdown parser elements into Android layout XML text: each method loads a raw
 * template through ResourceHelper, fills or edits it by plain string search and replace, and
 * returns the markup so callers can nest results, such as items inside GetListView and all views
 * inside WrapViewsInXmlFileFormat. Every template resource id comes from Settings. No XML parser
 * is involved; searches depend on exact tag text such as "<LinearLayout" and "/>".
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.App;
using Android.Graphics.Drawables;
using Android.Widget;
using PriteBex.Droid.Helpers;
using Java.Util;
using Xamarin.MarkdownParser.Android;
using Xamarin.MarkdownParser.Core;
using Debug = System.Diagnostics.Debug;
using Exception = System.Exception;
using String = System.String;
using StringBuilder = System.Text.StringBuilder;

namespace PriteBex.Droid.Services
{
    /// <summary>
    /// Xml Templates based Blog Post Rendering with inflatable Xml resource files.
    /// -- This class is responsible for translating the Xamarin.MarkdownParser's content into Xml resource file Strings.
    /// </summary>
    public class XmlViewSupplier : IViewSupplier<string>
    {
        /// <summary>
        /// Context handed to ResourceHelper to read raw resources; subclasses use it directly.
        /// </summary>
        protected Activity activity;
        /// <summary>
        /// Created empty in the constructor; callers can replace it or set its ids before use.
        /// </summary>
        public ViewSupplierSettings Settings { get; set; }

        private readonly string defaultLayout = "android:layout_width=\"wrap_content\" android:layout_height=\"wrap_content\"";

        public XmlViewSupplier(Activity activity)
        {
            this.activity = activity;
            Settings = new ViewSupplierSettings();
        }


        public string WrapViewsInXmlFileFormat(List<string> views, int xmlLayoutId)
        {
            var stringBuilder = new StringBuilder();

            foreach (var view in views)
            {
                stringBuilder.AppendLine(view);
            }

            // Views are joined with newlines, then trimmed so no blank line lands at either edge
            // of the inserted block.
            string joinedViews = stringBuilder.ToString().Trim();

            string xml = ResourceHelper.ReadRawResource(activity, xmlLayoutId,false);
            string laystart = "<LinearLayout";
            string layend = "</LinearLayout>";

            // The cut spans from the first <LinearLayout to the first </LinearLayout> after it, so
            // that layout must not contain a nested LinearLayout; if the template has none,
            // IndexOf returns -1 and the second search throws.
            int currentIndex = xml.IndexOf(laystart, StringComparison.OrdinalIgnoreCase);
            int endIndex = xml.IndexOf(layend, currentIndex, StringComparison.OrdinalIgnoreCase);
            // Example: opening tag at 40 and closing tag at 200 give length 200 - 40 + 15 = 175,
            // ending just after the closing tag.
            var length = (endIndex - currentIndex) + layend.Length;
            var outerLayout = xml.Substring(currentIndex, length);

            outerLayout = ResourceHelper.AddRawContentToLinView(outerLayout, joinedViews);

            // Removing and reinserting at the same index swaps in the filled layout while leaving
            // the text around it unchanged.
            xml = xml.Remove(currentIndex, length);
            xml = xml.Insert(currentIndex, outerLayout);

            return xml;
        }

        /// <summary>
        /// Loads a predefined xml template and sets its text to the given content.
        /// </summary>
        public string GetTextView(string content)
        {
            var view = ResourceHelper.CreateTextViewFromRawResource(activity, Settings.TextViewLayoutResourceId, content);
            

            // Empty or whitespace text keeps the element but marks it gone, so it takes no space;
            // every '/>' in the markup receives the attribute.
            if (string.IsNullOrWhiteSpace(content))
            {
                view = view.Replace("/>", "android:visibility=\"gone\" />");
            }

            return view;
        }


        public string GetBlockquotesView(string childView)
        {
            var rawResId = Settings.BlockQuoteTextViewStyleResourceId;

            throw new MissingResourceException("XmlViewSupplier.GetBlockquotesView() not Implemented",GetType().Name,"BlockQuoteTextViewStyleResourceId");
        }

        /// <summary>
        /// Virtual so subclasses can restyle headers; the level indexes
        /// Settings.HeaderLevelLayoutResourceIds directly.
        /// </summary>
        public virtual string GetHeaderView(string content, int headerLevel)
        {
            return ResourceHelper.CreateTextViewFromRawResource(activity, Settings.HeaderLevelLayoutResourceIds[headerLevel], content);
        }

        /// <summary>
        /// Turns an image path into a drawable name: 'images/foo-bar.png' has its last slash at 6
        /// and '.png' at 14, so Substring(7, 7) gives 'foo-bar' and the result is 'afoo_bar'. The
        /// 'a' prefix and underscores keep it a legal resource name, which cannot start with a
        /// digit or hold hyphens. With no slash the name starts at 0; a url without .png makes the
        /// length negative and Substring throws.
        /// </summary>
        public string GetImageLinkFromUrl(string url)
        {
            var link = url;
            var startIndex = link.LastIndexOf("/", StringComparison.OrdinalIgnoreCase) +1;
            var endIndex = link.LastIndexOf(".png", StringComparison.OrdinalIgnoreCase);
            link = link.Substring(startIndex, endIndex - startIndex);
            link = "a" + link.Replace("-", "_");

            return link;
        }

        /// <summary>
        /// Loads a predefined xml template and sets its source and tag from the given url and image id.
        /// </summary>
        public virtual string GetImageView(string url, string subscription, string imageId)
        {
            var view = ResourceHelper.ReadRawResource(activity, Settings.ImageViewLayoutResourceId, true);
            string link = GetImageLinkFromUrl(url);

            string start = "<pritebex.droid.controls.AdvancedImageView";
            string end = "/>";
            // Only the first AdvancedImageView element, up to its first '/>', is edited, so the
            // template must write it self-closing.
            int startIndex = view.IndexOf(start, StringComparison.OrdinalIgnoreCase);
            int endIndex = view.IndexOf(end, startIndex, StringComparison.OrdinalIgnoreCase);
            var length = (endIndex - startIndex) + end.Length;
            var source = view.Substring(startIndex, length);
            // Attributes are inserted before the closing '/>' so they stay inside that element.
            var target = source.Replace("/>", "android:src=\"@drawable/" + link + "\" android:tag=\"" + imageId + "\" />");

            view = view.Remove(startIndex, length);
            view = view.Insert(startIndex, target);

            if (!string.IsNullOrWhiteSpace(subscription))
            {
                var subscriptionView = ResourceHelper.CreateTextViewFromRawResource(activity, Settings.ImageViewSubcriptionStyleResourceId, subscription);

                var imageAndTextViews = new List<string> {view, subscriptionView };

                view = GetStackLayoutView(imageAndTextViews);
                // This Replace hits every LinearLayout opening tag in the stack, including any
                // inside the image template or the caption.
                view = view.Replace("<LinearLayout", "<LinearLayout android:gravity=\"center_horizontal\"");
            }

            return view;
        }

        public string GetListView(List<string> items)
        {
            // Items are added to the wrapper template in list order.
            var wrapperView = ResourceHelper.ReadRawResource(activity, Settings.ListViewLayoutResourceId, true);

            foreach (var item in items)
            {
                wrapperView = ResourceHelper.AddRawContentToLinView(wrapperView, item);
            }

            return wrapperView;
        }

        public string GetListItemView(string childView, bool isOrderedList, int sequenceNumber, int listLevel)
        {
            // Bullet text is formatted from list kind, sequence number and nesting level, then
            // wrapped in its own styled text view.
            var bullet = ListBulletFormatter.GetListItemBullet(isOrderedList, sequenceNumber, listLevel, Settings.ListItemBulletOddCharacter, Settings.ListItemBulletEvenCharacter);
            var bulletView = ResourceHelper.CreateTextViewFromRawResource(activity, Settings.ListItemBulletTextViewLayoutResourceId, bullet);

            // Apply another kind of style to our child view.
            // ATTENTION: Since we need to apply a different kind of style to our already created childView,
            // ATTENTION: we're going to need to recreate it from the ground up. So first we find out what kind of child view we got,
            // ATTENTION: specifically, if it's a TextView, like result of an Italic textstyle, or a LinearLayout.
            // ATTENTION: A TextView or a LinearLayout, or anything else. Then we recreate each TextView in the childView
            // ATTENTION: with the new style.
            if (childView.TrimStart().StartsWith("<TextView") || childView.TrimStart().StartsWith("<pritebex.droid.controls.DefaultFontTextView"))
            {
                // A single text child is rebuilt whole with the list-item text style.
                childView = ResourceHelper.RecreateTextViewWithNewStyle(activity, childView, Settings.ListItemTextViewLayoutResourceId);
            }
            else if (childView.TrimStart().StartsWith("<LinearLayout"))
            {
                string start = "<pritebex.droid.controls.DefaultFontTextView";
                string end = "/>";
                int searchIndex = 0;

                // Each DefaultFontTextView inside the layout is restyled in place; elements tagged
                // 'bullet', such as bullets of a nested list, keep bullet styling and the rest get
                // item text styling. Plain <TextView elements in the layout are not matched.
                while (childView.IndexOf(start, searchIndex, StringComparison.OrdinalIgnoreCase) > -1)
                {
                    int startIndex = childView.IndexOf(start, searchIndex, StringComparison.OrdinalIgnoreCase);
                    int endIndex = childView.IndexOf(end, startIndex, StringComparison.OrdinalIgnoreCase);
                    var length = (endIndex - startIndex) + end.Length;
                    var source = childView.Substring(startIndex, length);

                    var isBullet = source.Contains("android:tag=\"bullet\"");
                    var styleId = isBullet ? Settings.ListItemBulletTextViewLayoutResourceId : Settings.ListItemTextViewLayoutResourceId;
                    var target = ResourceHelper.RecreateTextViewWithNewStyle(activity, source, styleId);

                    childView = childView.Remove(startIndex, length);
                    childView = childView.Insert(startIndex, target);
                    // Moving two characters past the rewritten element's start means the next
                    // search cannot match that same element again, while anything after it can
                    // still be found.
                    searchIndex = startIndex + 2;
                }
            }
            else
            {
                // Any other root element, such as an image view, is rejected here.
                throw new Exception("XmlViewSupplier.GetListItemView() found element that was not Implemented");
            }

            // The item row gets the bullet first, then the restyled child.
            var view = ResourceHelper.ReadRawResource(activity, Settings.ListItemViewLayoutResourceId, true);
            view = ResourceHelper.AddRawContentToLinView(view, bulletView);
            view = ResourceHelper.AddRawContentToLinView(view, childView);

            return view;
        }

        public string GetStackLayoutView(List<string> childViews)
        {
            // Children are added in the given order into a full-width vertical layout; an empty
            // list returns the bare layout.
            var view = "<LinearLayout android:layout_width=\"match_parent\" android:layout_height=\"wrap_content\" android:orientation=\"vertical\" ></LinearLayout>";

            foreach (var childView in childViews)
            {
                view = ResourceHelper.AddRawContentToLinView(view, childView);
            }
            return view;
        }

        public string GetThematicBreak()
        {
            // Returns the horizontal rule template as read, with no edits.
            return ResourceHelper.ReadRawResource(activity, Settings.HorizontalRuleViewLayoutResourceId, true);
        }

        /// <summary>
        /// Null means no view for the placeholder; subclasses override this to produce one.
        /// </summary>
        public virtual string GetPlaceholder(string placeholderName)
        {
            return null;
        }
    }
}
