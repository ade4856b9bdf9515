// Stands in for Android.Widget.ImageView and ImageButton: the image a view holds (nothing drawn).
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        public ImageView(Context context)
            : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs, defStyleAttr, 0)
        {
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            // Only android:src is read here; Android also reads attributes such as scaleType,
            // tint, maxWidth and maxHeight.
            var src = (attrs as AttributeSet)?.Android("src");
            if (src != null)
            {
                Drawable = Drawable.FromReference(context, src);
            }
        }

        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Drawable Drawable { get; private set; }

        public ColorFilter ColorFilter { get; private set; }

        /// <summary>
        /// Always int.MaxValue here, since no maximum width can be set; Android returns the value
        /// given by SetMaxWidth or android:maxWidth.
        /// </summary>
        public int MaxWidth => int.MaxValue;

        public int MaxHeight { get; private set; } = int.MaxValue;

        public void SetImageBitmap(Bitmap bm)
        {
            Drawable = bm == null ? null : new BitmapDrawable(bm);
        }

        public void SetImageResource(int resId)
        {
            Drawable = Drawable.FromResource(Context, resId);
        }

        public void SetColorFilter(Color color)
        {
            ColorFilter = new PorterDuffColorFilter(color);
        }

        public void SetColorFilter(ColorFilter cf)
        {
            ColorFilter = cf;
        }

        public void SetMaxHeight(int maxHeight)
        {
            MaxHeight = maxHeight;
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context)
            : base(context)
        {
            Clickable = true;
        }

        public ImageButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Clickable = true;
        }

        public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            Clickable = true;
        }

        public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Clickable = true;
        }

        protected ImageButton(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }
}
