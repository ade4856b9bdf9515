/*
 * Supplies markdown views for a screen that has a fullscreen image overlay and an accent colour.
 * Text views match NormalViewSupplier. Level-1 headers get the accent background. Placeholders
 * named "...-samples" become a row of four audio play buttons. Images are touch buttons wired to
 * the shared fullscreen placeholder and background, which are passed in through the constructor.
 * Image sizing follows the same "w" and "h" rules as NormalViewSupplier, using a screen height
 * cached on first use.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using PriteBex.Droid.Controls;
using PriteBex.Droid.Views;
using VelroZa.Core.Common;
using Xamarin.MarkdownParser.Android;
using File = Java.IO.File;

namespace PriteBex.Droid.Services
{
    public class SpecialViewSupplier : ViewSupplier
    {
        private readonly Activity activity;
        private readonly ImageView fullscreenImagePlaceHolder;
        private readonly RelativeLayout fullscreenImageBackground;
        private readonly Color accentColor;
        /// <summary>
        /// The system's short animation time, read once from platform resources and handed to each
        /// image button for its fullscreen transition.
        /// </summary>
        public readonly int ShortAnimationDuration;

        private int screenHeight;
        int ScreenHeight
        {
            get
            {
                // Zero marks the height as not yet measured, so the display is queried once and
                // then reused.
                if (screenHeight == 0)
                {
                    Point size = new Point();
                    this.activity.WindowManager.DefaultDisplay.GetSize(size);
                    screenHeight = size.Y;
                }

                return screenHeight;
            }
        }

        ViewGroup.LayoutParams defaultLayout = new ViewGroup.LayoutParams(
            ViewGroup.LayoutParams.MatchParent,
            ViewGroup.LayoutParams.WrapContent);

        public SpecialViewSupplier(Activity activity, ImageView fullscreenImagePlaceHolder, RelativeLayout fullscreenImageBackground, Color accentColor)
            : base(activity)
        {
            this.activity = activity;
            this.ShortAnimationDuration = this.activity.Resources.GetInteger(
                Android.Resource.Integer.ConfigShortAnimTime);

            this.fullscreenImagePlaceHolder = fullscreenImagePlaceHolder;
            this.fullscreenImageBackground = fullscreenImageBackground;
            this.accentColor = accentColor;
        }

        public override View GetTextView(string content)
        {
            TextView view;
            if (Settings.TextViewLayoutResourceId > 0)
            {
                view = (TextView)activity
                    .LayoutInflater.Inflate(Settings.TextViewLayoutResourceId, null);
            }
            else
            {
                view = new TextView(activity);
                view.LayoutParameters = defaultLayout;
            }

            view.Text = content;
            // Whitespace-only content still yields a view, but it is hidden with Gone so it takes
            // no space.
            if (string.IsNullOrWhiteSpace(content))
            {
                view.Visibility = ViewStates.Gone;
            }

            return view;
        }

        public override View GetHeaderView(string content, int headerLevel)
        {
            View view;
            if (Settings.HeaderLevelLayoutResourceIds.ContainsKey(headerLevel) && Settings.HeaderLevelLayoutResourceIds[headerLevel] > 0)
            {
                view = activity
                       .LayoutInflater.Inflate(Settings.HeaderLevelLayoutResourceIds[headerLevel], null);
            }
            else
            {
                view = new TextView(activity);
            }

            var textView = view;
            // An inflated header layout whose root is not a TextView must contain a view with id
            // headerText. The cast below relies on that view being a TextView.
            if (!(view is TextView))
            {
                textView = view.FindViewById(Resource.Id.headerText);
            }

            // Only level-1 headers get the accent colour, and it is applied to the text view, not
            // to any wrapper around it.
            if (headerLevel == 1)
            {
                textView.SetBackgroundColor(this.accentColor);
            }

            ((TextView)textView).Text = content;

            return view;
        }

        public override View GetPlaceholder(string placeholderName)
        {
            // Any other placeholder name returns null.
            if (!placeholderName.EndsWith("-samples"))
            {
                return null;
            }

            // The key is the text before the first '-': "abc-samples" gives "abc" and the asset
            // paths mp3Files/abc1.mp3 through mp3Files/abc4.mp3.
            var sampleKey = placeholderName.Split('-')[0];

            var layout = new LinearLayout(activity);
            layout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            // Each of the four buttons has zero width and weight 1 against a weight sum of 4, so
            // each takes a quarter of the row.
            layout.WeightSum = 4;
            layout.SetGravity(GravityFlags.Center);

            layout.AddView(new PlayButtonView(activity, "mp3Files/" + sampleKey + "1.mp3")
            {
                LayoutParameters = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 1)
            });
            layout.AddView(new PlayButtonView(activity, "mp3Files/" + sampleKey + "2.mp3")
            {
                LayoutParameters = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 1)
            });
            layout.AddView(new PlayButtonView(activity, "mp3Files/" + sampleKey + "3.mp3")
            {
                LayoutParameters = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 1)
            });
            layout.AddView(new PlayButtonView(activity, "mp3Files/" + sampleKey + "4.mp3")
            {
                LayoutParameters = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 1)
            });

            layout.SetGravity(GravityFlags.Center);

            return layout;
        }

        public override View GetImageView(string url, string subscription, string imageId)
        {
            // There is no fallback widget here: the configured image layout must contain both
            // touchHighlightImageButton and relativeLayout, or the lookups below return null.
            var view = activity
                   .LayoutInflater.Inflate(Settings.ImageViewLayoutResourceId, null);

            var button = view.FindViewById<TouchHighlightImageButton>(Resource.Id.touchHighlightImageButton);
            // Every image button shares the same fullscreen placeholder and background, so they
            // all use one overlay.
            button.Setup(url, this.fullscreenImagePlaceHolder, this.fullscreenImageBackground, this.ShortAnimationDuration);


            var layout = view.FindViewById<RelativeLayout>(Resource.Id.relativeLayout);

            var values = DictionaryHelper.SplitValues(imageId);
            var weight = values.ContainsKey("w") ? values["w"] : 100;

            // The width share comes from the "w" weight, defaulting to 100.
            layout.LayoutParameters = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, weight);

            // The "h" value is a percentage of screen height, truncated per percent: 2000 pixels
            // with h=30 gives 20 * 30 = 600.
            if (ScreenHeight > 0 && values.ContainsKey("h"))
            {
                var maxImageHeight = (ScreenHeight / 100) * values["h"];
                button.SetMaxHeight(maxImageHeight);
            }

            // With a caption, the inflated image layout and the caption are stacked vertically in
            // a new LinearLayout, which is returned instead.
            if (!string.IsNullOrWhiteSpace(subscription))
            {
                TextView imageSubscriptionView;
                if (Settings.ImageViewSubcriptionStyleResourceId > 0)
                {
                    imageSubscriptionView = (TextView)activity
                        .LayoutInflater.Inflate(Settings.ImageViewSubcriptionStyleResourceId, null);
                }
                else
                {
                    imageSubscriptionView = new TextView(activity);
                    imageSubscriptionView.LayoutParameters = defaultLayout;
                }

                imageSubscriptionView.Text = subscription;

                var layoutView = new LinearLayout(activity);
                layoutView.Orientation = Orientation.Vertical;
                layoutView.LayoutParameters = defaultLayout;
                layoutView.AddView(view);
                layoutView.AddView(imageSubscriptionView);

                view = layoutView;
            }

            return view;
        }

        /// <summary>
        /// Scales to the display width and keeps the aspect ratio: a 540x300 source on a
        /// 1080-pixel-wide display gives ratio 2 and a 1080x600 bitmap.
        /// </summary>
        private Bitmap GetScaledBitmap(Bitmap source)
        {
            var metrics = new Android.Util.DisplayMetrics();
            this.activity.WindowManager.DefaultDisplay.GetMetrics(metrics);

            var containerWidth = metrics.WidthPixels;
            var scaleRatio = (float)containerWidth / source.Width;
            var containerHeight = (int)(source.Height * scaleRatio);

            return Bitmap.CreateScaledBitmap(source, containerWidth, containerHeight, true);
        }
    }
}
