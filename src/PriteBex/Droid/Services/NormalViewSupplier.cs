/*
 * Builds the Android views that a markdown parser asks for (plain text, headers, and images with
 * an optional caption) by extending ViewSupplier. Each method either inflates the layout resource
 * named in Settings or creates a plain widget when no resource id is set. Image sizing reads
 * weight and height keys parsed from the image id, and uses a screen height that is measured once
 * and cached on this instance.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using PriteBex.Droid.Helpers;
using VelroZa.Core.Common;
using Java.Lang;
using Xamarin.MarkdownParser.Android;

namespace PriteBex.Droid.Services
{
    public class NormalViewSupplier : ViewSupplier
    {
        protected readonly Activity Activity;

        /// <summary>
        /// Cached display height in pixels; zero means it has not been measured yet.
        /// </summary>
        private int screenHeight;
		protected int ScreenHeight
		{
			get
			{
				// The display is queried only once, so later calls reuse the first measured value
				// even if the window size changes.
				if (screenHeight == 0)
				{
					Point size = new Point();
					Activity.WindowManager.DefaultDisplay.GetSize(size);
					screenHeight = size.Y;
				}
				return screenHeight;
			}
		}

        protected readonly ViewGroup.LayoutParams DefaultLayout = new ViewGroup.LayoutParams(
            ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

        public NormalViewSupplier(Activity activity) : base(activity)
        {
            this.Activity = activity;
        }

        public override View GetTextView(string content)
        {
            TextView view;
            // A resource id of zero or less means no custom layout, so a plain TextView with
            // match-parent width and wrap-content height is built instead.
            if (Settings.TextViewLayoutResourceId > 0)
            {
                view = (TextView)Activity
                    .LayoutInflater.Inflate(Settings.TextViewLayoutResourceId, null);
            }
            else
            {
                view = new TextView(Activity);
                view.LayoutParameters = DefaultLayout;
            }

            view.Text = content;
            // Empty or whitespace-only text still gets a view, but Gone removes it from layout so
            // it takes no space.
            if (string.IsNullOrWhiteSpace(content))
            {
                view.Visibility = ViewStates.Gone;
            }

            return view;
        }

        public override View GetHeaderView(string content, int headerLevel)
        {
            TextView view;
            // The header level must have a positive layout id. The cast below requires that
            // layout's root to be a TextView, otherwise it throws.
            if (Settings.HeaderLevelLayoutResourceIds.ContainsKey(headerLevel) && Settings.HeaderLevelLayoutResourceIds[headerLevel] > 0)
            {
                view = (TextView)Activity
                       .LayoutInflater.Inflate(Settings.HeaderLevelLayoutResourceIds[headerLevel], null);
            }
            else
            {
                view = new TextView(Activity);
            }

            view.Text = content;
            return view;
        }

        public override View GetImageView(string url, string subscription, string imageId)
        {
            View view;
            if (Settings.ImageViewLayoutResourceId > 0)
            {
                view = Activity
                    .LayoutInflater.Inflate(Settings.ImageViewLayoutResourceId, null);
            }
            else
            {
                view = new ImageView(Activity);
                view.LayoutParameters = DefaultLayout;
                view.Id = Resource.Id.imageView;
            }

            // The image is looked up by id, so an inflated layout must contain
            // Resource.Id.imageView; the plain image view carries that id itself.
            var image = view.FindViewById<ImageView>(Resource.Id.imageView);

            // Urls ending in ".svg" go through the vector-drawable helper. All other images load
            // from assets and then get their colours adjusted for dark mode.
            if (url.EndsWith(".svg"))
            {
                ImageHelper.SetVectorXmlFromDrawableResource(image, url);
            }
            else
            {
                ImageHelper.SetImageFromAssets(image, url);
                ImageHelper.SwitchColorsWhenDarkMode(image);
            }

            // The raw image id is kept in the view's Tag alongside the sizing values parsed from
            // it.
            image.Tag = imageId;

            var values = DictionaryHelper.SplitValues(imageId);
            // Without a "w" key the weight is 100.
            var weight = values.ContainsKey("w") ? values["w"] : 100;

            // Zero width with a weight lets the parent LinearLayout share its width by weight.
            image.LayoutParameters = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, weight);

            // The cap applies only when an "h" key is present. Integer division drops the
            // remainder before multiplying: a 1920-pixel screen with h=50 gives 19 * 50 = 950
            // pixels.
            if (ScreenHeight > 0 && values.ContainsKey("h"))
            {
                var maxImageHeight = (ScreenHeight / 100) * values["h"];
                image.SetMaxHeight(maxImageHeight);
            }

            // With a caption, the image and caption are stacked in a new vertical LinearLayout,
            // and that wrapper is returned in place of the image view.
            if (!string.IsNullOrWhiteSpace(subscription))
            {
                TextView imageSubscriptionView;
                if (Settings.ImageViewSubcriptionStyleResourceId > 0)
                {
                    imageSubscriptionView = (TextView)Activity
                        .LayoutInflater.Inflate(Settings.ImageViewSubcriptionStyleResourceId, null);
                }
                else
                {
                    imageSubscriptionView = new TextView(Activity);
                    imageSubscriptionView.LayoutParameters = DefaultLayout;
                }

                imageSubscriptionView.Text = subscription;

                var layout = new LinearLayout(Activity);
                layout.Orientation = Orientation.Vertical;
                layout.LayoutParameters = DefaultLayout;
                layout.AddView(view);
                layout.AddView(imageSubscriptionView);

                view = layout;
            }

            return view;
        }
    }
}
