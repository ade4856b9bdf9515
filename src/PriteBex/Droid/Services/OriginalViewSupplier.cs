/*
 * Builds Android views for parsed markdown elements: text, headers, block quotes, images, lists,
 * list items, stacks and horizontal rules. Each builder creates a default view in code when its
 * layout resource id in Settings is zero or less. Otherwise it inflates that layout and casts the
 * root to the view type it expects. The parser passes views that have already been built back in
 * as children, so nested elements become nested LinearLayouts. Text views that need a different
 * style are rebuilt from a layout, and only their text is carried over.
 */
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Xamarin.MarkdownParser.Android;
using Xamarin.MarkdownParser.Core;

namespace PriteBex.Droid.Services
{
    public class OriginalViewSupplier : IViewSupplier<View>
    {
        private readonly Activity _activity;
        /// <summary>
        /// One shared LayoutParams object, full width and wrap-content height, is given to every
        /// default view this instance creates.
        /// </summary>
        private readonly ViewGroup.LayoutParams _defaultLayout = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

        /// <summary>
        /// The settings can be swapped after construction. Each builder reads them at call time, so
        /// a change affects only views built afterwards.
        /// </summary>
        public ViewSupplierSettings Settings { get; set; }

        public OriginalViewSupplier(Activity activity)
        {
            _activity = activity;
            Settings = new ViewSupplierSettings();
        }

        public virtual View GetTextView(string content)
        {
            TextView textView;
            // The inflated branch keeps whatever layout parameters the inflated view has; only a
            // view created in code gets the default full-width layout.
            if (Settings.TextViewLayoutResourceId <= 0)
            {
                textView = new TextView(_activity);
                textView.LayoutParameters = _defaultLayout;
            }
            else
            {
                // The root of the layout resource must be a TextView, or the cast throws.
                textView = (TextView)_activity.LayoutInflater.Inflate(Settings.TextViewLayoutResourceId, null);
            }
            textView.Text = content;
            return textView;
        }

        public virtual View GetBlockquotesView(View childView)
        {
            LinearLayout layout;
            if (Settings.BlockQuoteViewLayoutResourceId <= 0)
            {
                layout = new LinearLayout(_activity);
                layout.Orientation = Orientation.Vertical;
                layout.LayoutParameters = _defaultLayout;
            }
            else
            {
                layout = (LinearLayout)_activity.LayoutInflater.Inflate(Settings.BlockQuoteViewLayoutResourceId, null);
            }            
            // The child is restyled only when it is a single TextView. Other child views are added
            // unchanged.
            if (Settings.BlockQuoteTextViewStyleResourceId > 0 && childView is TextView)
            {
                childView = RecreateTextViewWithNewStyle((TextView)childView, Settings.BlockQuoteTextViewStyleResourceId);
            }
            layout.AddView(childView);
            return layout;
        }

        public virtual View GetHeaderView(string content, int headerLevel)
        {
            TextView textView;
            // When the level has no entry, or its id is zero or less, a plain TextView is used.
            // For example, with ids only for levels 1 and 2, a level-3 header gets a default
            // TextView.
            if (Settings.HeaderLevelLayoutResourceIds.ContainsKey(headerLevel) && Settings.HeaderLevelLayoutResourceIds[headerLevel] > 0)
            {
                textView = (TextView)_activity.LayoutInflater.Inflate(Settings.HeaderLevelLayoutResourceIds[headerLevel], null);
            }
            else
            {
                textView = new TextView(_activity);
            }
            textView.Text = content;
            // Unlike GetTextView, the default layout parameters are also applied to an inflated
            // header view.
            textView.LayoutParameters = _defaultLayout;
            return textView;
        }

        public virtual View GetImageView(string url, string subscription, string imageId)
        {            
            View view;
            if (Settings.ImageViewLayoutResourceId <= 0)
            {
                view = new ImageView(_activity);
                view.LayoutParameters = _defaultLayout;
            }
            else
            {
                // The root of this layout resource must be an ImageView, because the view is cast
                // to ImageView below.
                view = (ImageView)_activity.LayoutInflater.Inflate(Settings.ImageViewLayoutResourceId, null);
            }

            BitmapFactory.Options bitmapOptions = new BitmapFactory.Options() { InPreferredConfig = Bitmap.Config.Argb8888 };
            Bitmap bitmap = null;
            // The url is opened as a path inside the app's bundled assets, so only asset paths
            // work here. The stream is disposed once the bitmap has been decoded.
            using (Stream stream = _activity.Assets.Open(url))
            {
                bitmap = BitmapFactory.DecodeStream(stream, null, bitmapOptions);
            }
            // The decoded bitmap is scaled to the full screen width before it is shown.
            bitmap = GetScaledBitmap(bitmap);
            ImageView imageView = (ImageView)view;
            imageView.SetImageBitmap(bitmap);

            if (!string.IsNullOrWhiteSpace(subscription))
            {
                TextView subscriptionView;
                // The subscription view's layout comes from ImageViewSubcriptionStyleResourceId,
                // and its root must be a TextView.
                if (Settings.ImageViewSubcriptionStyleResourceId <= 0)
                {
                    subscriptionView = new TextView(_activity);
                    subscriptionView.LayoutParameters = _defaultLayout;             
                }
                else
                {
                    subscriptionView = (TextView)_activity.LayoutInflater.Inflate(Settings.ImageViewSubcriptionStyleResourceId, null);
                }
                subscriptionView.Text = subscription;

                // With a subscription, the returned view is a vertical wrapper holding the image
                // above its caption instead of the bare image view.
                LinearLayout layout = new LinearLayout(_activity);
                layout.Orientation = Orientation.Vertical;
                layout.LayoutParameters = _defaultLayout;
                layout.AddView(view);
                layout.AddView(subscriptionView);
                view = layout;
            }
            return view;
        }

        public virtual View GetListView(List<View> items)
        {
            LinearLayout layout;
            if (Settings.ListViewLayoutResourceId <= 0)
            {
                layout = new LinearLayout(_activity);
                layout.Orientation = Orientation.Vertical;
                layout.LayoutParameters = _defaultLayout;
            }
            else
            {
                layout = (LinearLayout)_activity.LayoutInflater.Inflate(Settings.ListViewLayoutResourceId, null);                        
            }
            // The items are added in list order. An empty list gives an empty layout.
            foreach (View item in items)
            {
                layout.AddView(item);
            }
            return layout;
        }

        public virtual View GetListItemView(View childView, bool isOrderedList, int sequenceNumber, int listLevel)
        {
            // The bullet text comes from ListBulletFormatter, using the ordered flag, the sequence
            // number, the nesting level and the odd and even bullet characters in Settings.
            string bullet = ListBulletFormatter.GetListItemBullet(isOrderedList, sequenceNumber, listLevel, Settings.ListItemBulletOddCharacter, Settings.ListItemBulletEvenCharacter);

            TextView bulletTextView;
            if (Settings.ListItemBulletTextViewLayoutResourceId <= 0)
            {
                bulletTextView = new TextView(_activity);
                bulletTextView.LayoutParameters = _defaultLayout;
            }
            else
            {
                bulletTextView = (TextView)_activity.LayoutInflater.Inflate(Settings.ListItemBulletTextViewLayoutResourceId, null);
            }
            bulletTextView.Text = bullet;

            // A single TextView child is rebuilt with the list item text layout. For a ViewGroup,
            // only its direct TextView children are rebuilt; deeper descendants are not touched.
            if (childView is TextView)
            {
                childView = RecreateTextViewWithNewStyle((TextView)childView, Settings.ListItemTextViewLayoutResourceId);
            }
            else if (childView is ViewGroup)
            {
                ViewGroup childViewGroup = (ViewGroup)childView;
                for (int index = 0; index < childViewGroup.ChildCount; index++)
                {
                    View view = childViewGroup.GetChildAt(index);
                    if (view is TextView)
                    {
                        TextView newTextView = RecreateTextViewWithNewStyle((TextView)view, Settings.ListItemTextViewLayoutResourceId);
                        // The replacement goes into the same index, so the order of the children
                        // and the loop's position stay the same.
                        childViewGroup.RemoveViewAt(index);
                        childViewGroup.AddView(newTextView, index);
                    }
                }
            }

            LinearLayout layout;
            if (Settings.ListItemViewLayoutResourceId <= 0)
            {
                layout = new LinearLayout(_activity);
                // The default item layout is horizontal, so the bullet sits to the left of the
                // content.
                layout.Orientation = Orientation.Horizontal;
                layout.LayoutParameters = _defaultLayout;
            }
            else
            {
                layout = (LinearLayout)_activity.LayoutInflater.Inflate(Settings.ListItemViewLayoutResourceId, null);
            }        
            layout.AddView(bulletTextView);
            layout.AddView(childView);
            return layout;
        }

        /// <summary>
        /// Always builds a vertical LinearLayout in code; no layout resource from Settings is used
        /// here.
        /// </summary>
        public virtual View GetStackLayoutView(List<View> childViews)
        {
            LinearLayout layout = new LinearLayout(_activity);
            layout.Orientation = Orientation.Vertical;
            layout.LayoutParameters = _defaultLayout;
            foreach (View childView in childViews)
            {
                layout.AddView(childView);
            }
            return layout;
        }

        public virtual View GetThematicBreak()
        {
            View layout;
            if (Settings.HorizontalRuleViewLayoutResourceId <= 0)
            {
                layout = new View(_activity);
                layout.Background = new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Gray);
                // The default rule is a gray view filling the width, with a fixed height of 5
                // pixels.
                layout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, 5);
            }
            else
            {
                layout = _activity.LayoutInflater.Inflate(Settings.HorizontalRuleViewLayoutResourceId, null);                     
            }            
            return layout;
        }

        public virtual View GetPlaceholder(string placeholderName)
        {
            // Placeholders produce no view.
            return null;
        }

        /// <summary>
        /// Returns a new TextView inflated from the given layout that carries only the old view's
        /// text; other properties of the old view are not copied. The caller must swap the new view
        /// in for the old one.
        /// </summary>
        private TextView RecreateTextViewWithNewStyle(TextView view, int resourceId)
        {
            // With no list item text layout set, the text view is kept as it is.
            if (resourceId <= 0)
            {
                return view;
            }

            TextView newTextView = (TextView)_activity.LayoutInflater.Inflate(resourceId, null);
            newTextView.Text = view.Text;
            return newTextView;            
        }

        private Bitmap GetScaledBitmap(Bitmap source)
        {
            DisplayMetrics displaymetrics = new DisplayMetrics();
            _activity.WindowManager.DefaultDisplay.GetMetrics(displaymetrics);
            int screenWidth = displaymetrics.WidthPixels;
            // The ratio keeps the aspect. For a 540×300 bitmap on a 1080-pixel-wide screen, the
            // ratio is 2.0, giving a 1080×600 bitmap. A bitmap wider than the screen is scaled
            // down in the same way.
            float ratio = ((float)screenWidth) / source.Width;
            int height = (int)(source.Height * ratio);
            // The final true turns on filtering when the bitmap is scaled.
            return Bitmap.CreateScaledBitmap(source, screenWidth, height, true);
        }
    }
}
