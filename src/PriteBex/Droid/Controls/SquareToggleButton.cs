/*
 * Toggle button that stays square by using its measured width as its height.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace PriteBex.Droid.Controls
{
    public class SquareToggleButton : ToggleButton
    {
        protected SquareToggleButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public SquareToggleButton(Context context) : base(context) { }

        public SquareToggleButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public SquareToggleButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public SquareToggleButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // The base measure runs first so MeasuredWidth holds the width the parent allowed.
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            var height = MeasuredWidth;
            SetMeasuredDimension(height, height);
        }
    }
}
