/*
 * Fragment that renders markdown as native views in the same way as MoodDetailsTabView, with two
 * differences. It uses a SpecialViewSupplier that is given the tab's image view, its container and
 * the mood colour, and it has its own image layout. SetContent stores the markdown, colour and
 * direction and then builds; OnCreateView builds on first inflate. The build waits until both the
 * view and the markdown exist, so the order of the two calls does not matter. Mood and tab kind
 * are not used.
 */
using System;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using PriteBex.Droid.Helpers;
using PriteBex.Droid.Services;
using VelroZa.Core.MoodRecognition;
using Xamarin.MarkdownParser.Android;
using Xamarin.MarkdownParser.Core;

namespace PriteBex.Droid.Views
{
    public class MoodDetailsTabWithExpandableImagesView : MarkdownView
    {
        string markdownContent;
        /// <summary>
        /// Kept so that a build which happens later in OnCreateView still passes the colour set by
        /// SetContent.
        /// </summary>
        Color moodColor;
        View view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            if (view == null)
            {
                view = inflater.Inflate(Resource.Layout.view_moodDetailsTabView, container, false);
                CreateViewsFromMarkdownContent();
            }
            return view;
        }

        public override void SetContent(string markdownContent, Color moodColor, Mood mood, string tabKind, LayoutDirection layoutDirection)
        {
            this.LayoutDirection = layoutDirection;

            this.markdownContent = markdownContent;
            // The colour is stored before the build below, which passes it to the view supplier.
            this.moodColor = moodColor;

            CreateViewsFromMarkdownContent();
        }

        void CreateViewsFromMarkdownContent()
        {
            if (view == null || String.IsNullOrEmpty(markdownContent))
                return;

            // Image
            var imageView = view.FindViewById<ImageView>(Resource.Id.moodDetailsImage);
            var imageContainerView = view.FindViewById<RelativeLayout>(Resource.Id.imageViewContainer);

            // The supplier gets the image view and its container from the inflated tab layout,
            // together with the stored mood colour.
            var viewSupplier = new SpecialViewSupplier(this.Activity, imageView, imageContainerView, moodColor);
            var mdParserSettings = viewSupplier.Settings;
            mdParserSettings.TextViewLayoutResourceId = Resource.Layout.view_markdown_moodDetailsText;
            mdParserSettings.BlockQuoteViewLayoutResourceId = Resource.Layout.view_markdown_moodDetailsQuote;
            // Images use the text image layout here, unlike the plain tab view.
            mdParserSettings.ImageViewLayoutResourceId = Resource.Layout.view_markdown_moodDetailsTextImage;
            mdParserSettings.ImageViewSubcriptionStyleResourceId = Resource.Layout.view_markdown_moodDetailsSubcription;
            mdParserSettings.ListViewLayoutResourceId = Resource.Layout.view_markdown_moodDetailsList;
            mdParserSettings.ListItemViewLayoutResourceId = Resource.Layout.view_markdown_moodDetailsListItem;
            mdParserSettings.ListItemBulletTextViewLayoutResourceId = Resource.Layout.view_markdown_moodDetailsListBullet;
            mdParserSettings.HorizontalRuleViewLayoutResourceId = Resource.Layout.view_markdown_horizontalRule;
            mdParserSettings.ListItemTextViewLayoutResourceId = Resource.Layout.view_markdown_moodDetailsListText;
            mdParserSettings.ListItemBulletOddCharacter = "ο";
            mdParserSettings.ListItemBulletEvenCharacter = "◊";
            // Header layouts are indexed directly by levels 1 to 6, so the array needs at least
            // seven slots.
            mdParserSettings.HeaderLevelLayoutResourceIds[1] = Resource.Layout.view_markdown_moodDetailsHeaderLevel1;
            mdParserSettings.HeaderLevelLayoutResourceIds[2] = Resource.Layout.view_markdown_moodDetailsHeaderLevel2;
            mdParserSettings.HeaderLevelLayoutResourceIds[3] = Resource.Layout.view_markdown_moodDetailsHeaderLevel3;
            mdParserSettings.HeaderLevelLayoutResourceIds[4] = Resource.Layout.view_markdown_moodDetailsHeaderLevel4;
            mdParserSettings.HeaderLevelLayoutResourceIds[5] = Resource.Layout.view_markdown_moodDetailsHeaderLevel5;
            mdParserSettings.HeaderLevelLayoutResourceIds[6] = Resource.Layout.view_markdown_moodDetailsHeaderLevel6;

            // Content Layout
            var contentView = view.FindViewById<LinearLayout>(Resource.Id.moodDetailsScrollContentLayout);
            // Clearing first makes a repeated SetContent replace the content; the image view found
            // above is not part of this clearing.
            contentView.RemoveAllViews();
            contentView.LayoutDirection = this.LayoutDirection;

            using (var contentReader = new StringReader(markdownContent))
            {
                using (var mdParseStream = new MarkdownParseStream<View>(viewSupplier, contentReader))
                {
                    // Views come out one at a time until null and are added in document order; the
                    // stream and reader are disposed once reading ends.
                    var v = mdParseStream.Read();
                    while (v != null)
                    {
                        contentView.AddView(v);

                        v = mdParseStream.Read();
                    }
                }
            }

            DebugService.WriteDebugMemmory();

            global::System.GC.Collect();

            DebugService.WriteDebugMemmory();
        }

        protected override void Dispose(bool disposing)
        {
            // Descendant views are disposed, then the root, and the field is cleared, so a later
            // OnCreateView inflates again.
            view?.GetAllOffspring()?.ForEach(v => v?.Dispose());
            view?.Dispose();
            view = null;

            base.Dispose(disposing);
        }
    }
}
