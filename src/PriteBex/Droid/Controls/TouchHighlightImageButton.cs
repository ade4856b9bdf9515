/*
 * Image button that draws the theme's selectable-item background as a foreground over its image,
 * so touches show a state highlight, and zooms an image from the app's assets when clicked. Setup
 * must be called before a click, since it supplies the expanded image view, the backdrop, the
 * animation duration and the asset path the zoom uses; it also decodes that asset into the
 * button's own thumbnail. The highlight follows the button's drawable state through
 * DrawableStateChanged and is drawn over the full size recorded in OnSizeChanged.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using PriteBex.Droid.Helpers;
using IO = System.IO;

namespace PriteBex.Droid.Controls
{
    [DesignTimeVisible(true)]
    public class TouchHighlightImageButton : ImageButton
    {
        /// <summary>
        /// Theme highlight drawn over the image; its callback is this view so that its state
        /// changes can redraw it.
        /// </summary>
        private Drawable foregroundDrawable;
        /// <summary>
        /// Full view bounds, refreshed in OnSizeChanged and applied to the highlight on each draw.
        /// </summary>
        private readonly Rect cachedBounds = new Rect();
    
        private ImageView expandedImageView;
        private RelativeLayout imageBackground;
        private int shortAnimationDuration;
        private string imageUrl;

        public TouchHighlightImageButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Init();
        }
        public TouchHighlightImageButton(Context context) : base(context) { Init(); }
        public TouchHighlightImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Init(); }
        public TouchHighlightImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(); }
        public TouchHighlightImageButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) :
                base(context, attrs, defStyleAttr, defStyleRes) { Init(); }

        private void Init()
        {
            // The transparent background leaves only the image and the highlight visible.
            this.SetBackgroundColor(Android.Graphics.Color.Transparent);
                
            TypedArray attributeArray = Context.ObtainStyledAttributes(
                new[]
                {
                    Android.Resource.Attribute.SelectableItemBackground
                });
                
            // The theme's selectableItemBackground becomes the foreground highlight; the typed
            // array is recycled once the drawable is read.
            this.foregroundDrawable = attributeArray.GetDrawable(0);
            this.foregroundDrawable.SetCallback(this);
            attributeArray.Recycle();

            //extended    
            this.Click += OnClick;
        }

        public void Setup(string assetUrl, ImageView expandedImageView, RelativeLayout imageBackground, int shortAnimationDuration)
        {
            this.expandedImageView = expandedImageView;
            this.imageBackground = imageBackground;
            this.shortAnimationDuration = shortAnimationDuration;

            //extended
            this.imageUrl = assetUrl;

            // The asset is decoded at 32 bits per pixel, shown as this button's image and then
            // passed to the dark-mode colour helper.
            using (IO::Stream stream = this.Context.Assets.Open(assetUrl))
            {
                var opt = new BitmapFactory.Options { InPreferredConfig = Bitmap.Config.Argb8888 };
                using (Bitmap thumbimg = BitmapFactory.DecodeStream(stream, null, opt))
                {
                    this.SetImageBitmap(thumbimg);
                    ImageHelper.SwitchColorsWhenDarkMode(this);
                }
            }
        }

        /// <summary>
        /// Returns the largest power of two by which halving the image keeps both sides at least
        /// the requested size. Example: a 4000 by 3000 image for 500 by 500 halves to 2000 by 1500,
        /// and divisors 1 and 2 pass while 4 gives 500 by 375, so the result is 4.
        /// </summary>
        public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // Raw height and width of image
            int height = options.OutHeight;
            int width = options.OutWidth;
            int inSampleSize = 1;
        
            // An image already within the requested size keeps a sample size of 1.
            if (height > reqHeight || width > reqWidth)
            {
                int halfHeight = height / 2;
                int halfWidth = width / 2;

                // Calculate the largest inSampleSize value that is a power of 2 and keeps both
                // height and width larger than the requested height and width.
                while ((halfHeight / inSampleSize) >= reqHeight && (halfWidth / inSampleSize) >= reqWidth)
                {
                    inSampleSize *= 2;
                }
            }

            return inSampleSize;
        }

        private void OnClick(object sender, System.EventArgs e)
        {
            try
            {
                // Any exception from the zoom is caught and ignored, so a click before Setup has
                // no visible effect.
                ZoomableImageHelper.ZoomImageFromThumb(this, this.expandedImageView, this.imageBackground, imageUrl, shortAnimationDuration);
            }
            catch {}
        }
                
        protected override void DrawableStateChanged()
        {
            base.DrawableStateChanged();

            // The base constructor may refresh the state before Init has set the drawable.
            if (this.foregroundDrawable != null && this.foregroundDrawable.IsStateful)
            {
                this.foregroundDrawable.SetState(this.GetDrawableState());
            }

            // Redraws so the highlight's new state appears at once.
            Invalidate();
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            
            // The highlight is drawn after the image so it covers it.
            this.foregroundDrawable.SetBounds(this.cachedBounds.Left, this.cachedBounds.Top, this.cachedBounds.Right, this.cachedBounds.Bottom);
            this.foregroundDrawable.Draw(canvas);
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            this.cachedBounds.Set(0, 0, w, h);
        }
        
        protected override void Dispose(bool disposing)
        {
            // Releases the highlight and drops the references from Setup before the base disposal.
            this.foregroundDrawable?.Dispose();
            this.expandedImageView = null;
            this.imageBackground = null;
            base.Dispose(disposing);
        }
    }
}
