/*
 * Image button that draws the theme's selectable-item background over its image as a touch
 * highlight and zooms an image when clicked. The highlight follows the drawable state and covers
 * the bounds recorded in OnSizeChanged. The zoom duration comes from the system's short animation
 * time, read once at construction, and the zoom receives the expanded view, backdrop and image
 * path fields as they stand at click time.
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
    public class TouchHighlightImageLayout : ImageButton
    {
        /// <summary>
        /// Theme highlight drawn over the image, with this view as its callback.
        /// </summary>
        private Drawable foregroundDrawable;
        /// <summary>
        /// Full view bounds, set in OnSizeChanged and used for the highlight on every draw.
        /// </summary>
        private readonly Rect cachedBounds = new Rect();
    
        private ImageView expandedImageView;
        private RelativeLayout imageBackground;
        private int shortAnimationDuration;
        private string imageUrl;

        public TouchHighlightImageLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Init();
        }
        public TouchHighlightImageLayout(Context context) : base(context) { Init(); }
        public TouchHighlightImageLayout(Context context, IAttributeSet attrs) : base(context, attrs) { Init(); }
        public TouchHighlightImageLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(); }
        public TouchHighlightImageLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) :
                base(context, attrs, defStyleAttr, defStyleRes) { Init(); }

        private void Init()
        {
            SetBackgroundColor(Color.Transparent);
                
            TypedArray attributeArray = Context.ObtainStyledAttributes(
                new[]
                {
                    Android.Resource.Attribute.SelectableItemBackground
                });
                
            // The theme's selectableItemBackground is read as the highlight before the typed array
            // is recycled.
            this.foregroundDrawable = attributeArray.GetDrawable(0);
            this.foregroundDrawable.SetCallback(this);
            attributeArray.Recycle();

            // System short animation time, passed to the zoom helper on click.
            this.shortAnimationDuration = this.Context.Resources.GetInteger(Android.Resource.Integer.ConfigShortAnimTime);
            
            //extended    
            this.Click += OnClick;
        }

        /// <summary>
        /// Returns the largest power-of-two divisor that keeps both halved sides at least the
        /// requested size. Example: 1200 by 800 for 300 by 300 halves to 600 by 400; divisor 1
        /// passes and 2 gives 300 by 200, so the result is 2.
        /// </summary>
        public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // Raw height and width of image
            int height = options.OutHeight;
            int width = options.OutWidth;
            int inSampleSize = 1;
        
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
                // Exceptions from the zoom are caught and ignored.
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
            // Forces a redraw so the highlight reflects the new state.
            Invalidate();
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            
            // The highlight is drawn last, over the image, using the size from the last layout.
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
            // Disposes the highlight and both referenced views before the base disposal.
            this.foregroundDrawable?.Dispose();
            this.expandedImageView?.Dispose();
            this.imageBackground?.Dispose();
            base.Dispose(disposing);
        }
    }
}
