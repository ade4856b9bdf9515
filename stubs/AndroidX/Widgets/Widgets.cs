// Stands in for AndroidX.CardView.Widget.CardView and AndroidX.ConstraintLayout.Widget.ConstraintLayout:
// plain view groups (a card keeps its background colour).
using Android.Content;
using Android.Util;
using Android.Widget;

namespace AndroidX.CardView.Widget
{
    /// <summary>
    /// CardBackgroundColor is a plain int here and is 0 when no attribute sets it; AndroidX returns
    /// a ColorStateList with a themed default.
    /// </summary>
    public class CardView : FrameLayout
    {
        public CardView(Context context)
            : base(context)
        {
        }

        public CardView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            var color = (attrs as AttributeSet)?.GetAttributeValue("http://schemas.android.com/apk/res-auto", "cardBackgroundColor");
            if (color != null)
            {
                CardBackgroundColor = Android.Content.Res.ResourceTable.ParseColor(color);
            }
        }

        public int CardBackgroundColor { get; private set; }

        public void SetCardBackgroundColor(int color)
        {
            CardBackgroundColor = color;
        }
    }
}

namespace AndroidX.ConstraintLayout.Widget
{
    public class ConstraintLayout : Android.Views.ViewGroup
    {
        public ConstraintLayout(Context context)
            : base(context)
        {
        }

        public ConstraintLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }
}
