/*
 * Sizes an ImageView to a share of the screen while keeping the drawable's aspect ratio. Every
 * constructor runs Init, which reads "w" and "h" percentages from the view's Tag through
 * DictionaryHelper.SplitValues. OnMeasure takes the base measurement first and replaces it only
 * when a drawable is set. The width target is 95% of the screen width times the width percentage,
 * and the height follows from the drawable's proportions. If that height passes its own cap, the
 * height is clamped to the cap and the width is scaled down to match.
 */
using System;

using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using PriteBex.Droid;
using PriteBex.Droid.Helpers;
using VelroZa.Core.Common;

namespace PriteBex.Droid.Controls
{
    public class AdvancedImageView : ImageView
    {
        /// <summary>
        /// Percentages of the reduced screen size; zero or negative values (including "never
        /// parsed") fall back to the full reduced width or height in OnMeasure.
        /// </summary>
        private int widthPercent;
        private int heightPercent;
        /// <summary>
        /// Multiplies both screen dimensions before any percentage is applied.
        /// </summary>
        double screenSizeSaveFactor = 0.95;

        protected AdvancedImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Init();
        }

        public AdvancedImageView(Context context) : base(context)
        {
            Init();
        }

        public AdvancedImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        public AdvancedImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init();
        }

        public AdvancedImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Init();
        }

        public void Init()
        {
            SetPercentRatio();
        }

        void SetPercentRatio()
        {
            // An empty or whitespace tag leaves both fields at their current values, so an
            // untagged view stays at 0/0.
            var tag = this.Tag?.ToString();
            if (string.IsNullOrWhiteSpace(tag))
            {
                return;
            }

            var valuePairs = DictionaryHelper.SplitValues(tag);
            // A key absent from the parsed pairs counts as 100, the whole reduced screen
            // dimension.
            widthPercent = valuePairs.ContainsKey("w") ? valuePairs["w"] : 100;
            heightPercent = valuePairs.ContainsKey("h") ? valuePairs["h"] : 100;
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            // Both zero means nothing was parsed at construction, so a tag assigned after
            // construction is picked up on the next measure pass.
            if (widthPercent == 0 && heightPercent == 0)
            {
                SetPercentRatio();
            }

            // With no image yet, or with it cleared, the base measurement stands.
            if (Drawable == null)
            {
                return;
            }

            // Get the dimensions of the view
            int originalHeight = Drawable.IntrinsicHeight;
            int originalWidth = Drawable.IntrinsicWidth;

            double screenHeight = ContextService.GetScreenHeight(Context) * screenSizeSaveFactor;
            double screenWidth = ContextService.GetScreenWidth(Context) * screenSizeSaveFactor;

            // Example: a 1000×2000 px screen with w=50 gives screenWidth 950 and desiredWidth 475;
            // with h=100 the height cap is 1900.
            double desiredWidth = widthPercent > 0 ? screenWidth * widthPercent / 100 : screenWidth;
            double desiredHeightPx = heightPercent > 0 ? screenHeight * heightPercent / 100 : screenHeight;

            var finalWidth = (int)desiredWidth;

            double aspectRatio = (double)finalWidth / originalWidth;
            var finalHeight = (int)(aspectRatio * originalHeight);

            // Continuing the example with a 100×1000 drawable: 475/100 = 4.75 gives a height of
            // 4750, which is over 1900, so the height becomes 1900 and the width becomes 1.9×100 =
            // 190.
            if (finalHeight > desiredHeightPx)
            {
                finalHeight = (int)desiredHeightPx;

                aspectRatio = (double)finalHeight / originalHeight;
                finalWidth = (int)(aspectRatio * originalWidth);
            }

            SetMeasuredDimension(finalWidth, finalHeight);
        }
    }
}
