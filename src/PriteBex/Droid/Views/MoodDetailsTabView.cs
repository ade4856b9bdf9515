/*
 * Fragment that renders markdown text as native Android views inside a scrolling content layout.
 * SetContent and OnCreateView may come in either order. Both call CreateViewsFromMarkdownContent,
 * which does nothing until the view is inflated and content is set, so whichever call comes second
 * builds the views. Only the markdown and layout direction are used here; mood colour, mood and
 * tab kind are ignored.
 */
using System;
using System.IO;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using PriteBex.Droid.Helpers;
using PriteBex.Droid.Services;
using VelroZa.Core.MoodRecognition;
using Xamarin.MarkdownParser.Core;

namespace PriteBex.Droid.Views
{
    public class MoodDetailsTabView : MarkdownView
    {
        string markdownContent;
        View view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // The inflated root is kept and returned on later calls, so content is built only on
            // the first inflate or by SetContent.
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

            CreateViewsFromMarkdownContent();
        }

        void CreateViewsFromMarkdownContent()
        {
            // For example, SetContent before the view exists only stores the text, and the later
            // OnCreateView builds it; an empty string builds nothing and leaves any old views in
            // place.
            if (view == null || String.IsNullOrEmpty(markdownContent))
                return;

            var viewSupplier = new NormalViewSupplier(this.Activity);
            var mdParserSettings = viewSupplier.Settings;
            mdParserSettings.TextViewLayoutResourceId = Resource.Layout.view_markdown_moodDetailsText;
            mdParserSettings.BlockQuoteViewLayoutResourceId = Resource.Layout.view_markdown_moodDetailsQuote;
            mdParserSettings.ImageViewLayoutResourceId = Resource.Layout.view_markdown_moodDetailsImage;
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
            // Old views are removed first, so a second SetContent replaces the content instead of
            // appending to it.
            contentView.RemoveAllViews();
            contentView.LayoutDirection = this.LayoutDirection;

            using (var contentReader = new StringReader(markdownContent))
            {
                using (var mdParseStream = new MarkdownParseStream<View>(viewSupplier, contentReader))
                {
                    // Read hands back one view at a time until it returns null, and each view is
                    // added in document order; the stream and reader are disposed afterwards.
                    var v = mdParseStream.Read();
                    while (v != null)
                    {
                        contentView.AddView(v);

                        v = mdParseStream.Read();
                    }
                }
            }

            // Memory is written before and after a forced collection, so the two readings can be
            // compared.
            DebugService.WriteDebugMemmory();

            global::System.GC.Collect();

            DebugService.WriteDebugMemmory();
        }

        protected override void Dispose(bool disposing)
        {
            // Every view from GetAllOffspring is disposed, then the root, and the field is cleared
            // so a later OnCreateView inflates a fresh root.
            view?.GetAllOffspring()?.ForEach(v => v?.Dispose());
            view?.Dispose();
            view = null;

            base.Dispose(disposing);
        }
    }
}
