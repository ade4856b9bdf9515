using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PriteBex.Droid.Controls
{
    /// <summary>
    /// A TextView with font padding removed. It draws its text shifted upward by half the gap
    /// between its parent's height and its own height. It expects its parent to be a
    /// RelativeLayout, because OnDraw throws when the cast returns null.
    /// </summary>
    public class NoPaddingTextView : TextView
    {
        int mAdditionalPadding;

        public NoPaddingTextView(Context context) : base(context)
        {
            Init();
        }

        public NoPaddingTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        private void Init()
        {
            SetIncludeFontPadding(false);
            this.Gravity = GravityFlags.Center | GravityFlags.Top;
        }

        protected override void OnDraw(Canvas canvas)
        {
            TextPaint paint = base.Paint;
            paint.Color = new Android.Graphics.Color(base.CurrentTextColor);
            paint.DrawableState = base.GetDrawableState();

            canvas.Save();

            var parent = base.Parent as RelativeLayout;

            // The parent's height, so the offset does not depend on where the parent sits.
            int parentHeight = parent.Height;

            int viewHeight = this.Height;
            int difference = parentHeight - viewHeight;
            // For example, a parent height of 120 and a view height of 80 give a difference of 40,
            // so the text is drawn 20 pixels higher.
            int translationY = -difference / 2;

            canvas.Translate(0, translationY);

            base.Layout?.Draw(canvas);
            canvas.Restore();
        }

        /// <summary>
        /// When the height is not fixed, the view takes its text height minus the font's extra
        /// padding, plus its own padding. When the height is exact, the height is instead capped at
        /// the text size.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            CalculateAdditionalPadding();
            var specMode = MeasureSpec.GetMode(heightMeasureSpec);
            if (specMode != MeasureSpecMode.Exactly)
            {
                // The text is measured with a throwaway TextView that uses the same typeface and
                // pixel size.
                int measuredTextHeight = MeasureHeight(base.Text, widthMeasureSpec);
                var height = measuredTextHeight - mAdditionalPadding;
                height += this.PaddingTop + this.PaddingBottom;

                heightMeasureSpec = MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly);
            }
            else
            {
                float textSize = this.TextSize;
                heightMeasureSpec = MeasureSpec.MakeMeasureSpec((int)textSize, MeasureSpecMode.AtMost);
            }

            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        private int MeasureHeight(string text, int widthMeasureSpec)
        {
            float textSize = this.TextSize;
            TextView textView = new TextView(base.Context);
            textView.Paint.SetTypeface(base.Typeface);
            textView.SetTextSize(ComplexUnitType.Px, textSize);
            textView.Text = text;
            textView.Measure(widthMeasureSpec, 0);
            return textView.MeasuredHeight;
        }

        /// <summary>
        /// The extra padding is how far one line is taller than the text size. For example, a 60 px
        /// line at a 48 px text size gives 12. When the line is not taller, the previous value is
        /// kept.
        /// </summary>
        private int CalculateAdditionalPadding()
        {
            float textSize = this.TextSize;
            TextView textView = new TextView(base.Context);
            textView.Paint.SetTypeface(base.Typeface);
            textView.SetTextSize(ComplexUnitType.Px, textSize);

            textView.SetLines(1);
            textView.Measure(0, 0);
            int textViewHeight = textView.MeasuredHeight;
            if (textViewHeight - textSize > 0)
            {
                this.mAdditionalPadding = (int)(textViewHeight - textSize);
            }
            return this.mAdditionalPadding;
        }
    }
}
