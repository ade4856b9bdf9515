// Stands in for Xamarin.MarkdownParser's Android view supplier (Xamarin.MarkdownParser.Android.ViewSupplier):
// builds Android views for the parsed markdown blocks from the layouts named in its Settings.
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Xamarin.MarkdownParser.Core;

namespace Xamarin.MarkdownParser.Android
{
    /// <summary>
    /// The app's suppliers derive from this one and build text, header and image views
    /// themselves. Quotes, lists, list items, stacks and thematic breaks are built here: the layout
    /// of a positive id in Settings is inflated, otherwise a plain view is created.
    /// </summary>
    public abstract class ViewSupplier : IViewSupplier<View>
    {
        private readonly Activity activity;

        protected ViewSupplier(Activity activity)
        {
            this.activity = activity;
            Settings = new ViewSupplierSettings();
        }

        public ViewSupplierSettings Settings { get; set; }

        public abstract View GetTextView(string content);

        public abstract View GetHeaderView(string content, int headerLevel);

        public abstract View GetImageView(string url, string subscription, string imageId);

        public virtual View GetBlockquotesView(View childView)
        {
            var layout = GetLayout(Settings.BlockQuoteViewLayoutResourceId, Orientation.Vertical);
            layout.AddView(childView);
            return layout;
        }

        public virtual View GetListView(List<View> items)
        {
            var layout = GetLayout(Settings.ListViewLayoutResourceId, Orientation.Vertical);
            foreach (var item in items)
            {
                layout.AddView(item);
            }

            return layout;
        }

        /// <summary>
        /// A bullet text view followed by the item's content. Text views of the content get the
        /// list item text layout when one is set.
        /// </summary>
        public virtual View GetListItemView(View childView, bool isOrderedList, int sequenceNumber, int listLevel)
        {
            var bulletView = Settings.ListItemBulletTextViewLayoutResourceId > 0
                ? (TextView)activity.LayoutInflater.Inflate(Settings.ListItemBulletTextViewLayoutResourceId, null)
                : new TextView(activity);
            bulletView.Text = ListBulletFormatter.GetListItemBullet(isOrderedList, sequenceNumber, listLevel,
                Settings.ListItemBulletOddCharacter, Settings.ListItemBulletEvenCharacter);

            if (childView is TextView textView)
            {
                childView = GetListItemTextView(textView);
            }
            else if (childView is ViewGroup group)
            {
                for (int index = 0; index < group.ChildCount; index++)
                {
                    if (group.GetChildAt(index) is TextView childTextView)
                    {
                        var listItemTextView = GetListItemTextView(childTextView);
                        if (listItemTextView != childTextView)
                        {
                            group.RemoveViewAt(index);
                            group.AddView(listItemTextView, index);
                        }
                    }
                }
            }

            var layout = GetLayout(Settings.ListItemViewLayoutResourceId, Orientation.Horizontal);
            layout.AddView(bulletView);
            layout.AddView(childView);
            return layout;
        }

        public virtual View GetStackLayoutView(List<View> childViews)
        {
            var layout = GetLayout(0, Orientation.Vertical);
            foreach (var childView in childViews)
            {
                layout.AddView(childView);
            }

            return layout;
        }

        public virtual View GetThematicBreak()
        {
            if (Settings.HorizontalRuleViewLayoutResourceId > 0)
            {
                return activity.LayoutInflater.Inflate(Settings.HorizontalRuleViewLayoutResourceId, null);
            }

            return new View(activity)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, 1)
            };
        }

        /// <summary>
        /// No placeholder has a view unless a supplier gives one.
        /// </summary>
        public virtual View GetPlaceholder(string placeholderName)
        {
            return null;
        }

        /// <summary>
        /// The inflated layout of a positive id, else a full-width LinearLayout of the given
        /// orientation.
        /// </summary>
        private ViewGroup GetLayout(int layoutResourceId, Orientation orientation)
        {
            if (layoutResourceId > 0)
            {
                return (ViewGroup)activity.LayoutInflater.Inflate(layoutResourceId, null);
            }

            return new LinearLayout(activity)
            {
                Orientation = orientation,
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
            };
        }

        /// <summary>
        /// The same text in the list item text layout; the view itself when no layout is set.
        /// </summary>
        private TextView GetListItemTextView(TextView textView)
        {
            if (Settings.ListItemTextViewLayoutResourceId <= 0)
            {
                return textView;
            }

            var listItemTextView = (TextView)activity.LayoutInflater.Inflate(Settings.ListItemTextViewLayoutResourceId, null);
            listItemTextView.Text = textView.Text;
            return listItemTextView;
        }
    }
}
