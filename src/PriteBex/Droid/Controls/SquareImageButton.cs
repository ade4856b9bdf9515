/*
 * Image button that stays square, taking its measured width as its height and capping both at
 * MaxWidth when one is set.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace PriteBex.Droid.Controls
{
    public class SquareImageButton : ImageButton
    {
        protected SquareImageButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public SquareImageButton(Context context) : base(context) { }

        public SquareImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public SquareImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public SquareImageButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            // Example: a measured width of 300 with MaxWidth 200 gives 200 by 200; MaxWidth 0
            // means no cap.
            var height = MeasuredWidth;
            height = MaxWidth != 0 && height > MaxWidth ? MaxWidth : height;
            SetMeasuredDimension(height, height);
        }
    }
}
