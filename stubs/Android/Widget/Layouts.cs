// Stands in for Android.Widget.FrameLayout, LinearLayout, RelativeLayout and ScrollView: view
// groups with their own layout parameters (nothing is measured or placed).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context)
            : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context)
            : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            var xml = attrs as AttributeSet;
            Orientation = xml?.Android("orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
            if (float.TryParse(xml?.Android("weightSum"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var weightSum))
            {
                WeightSum = weightSum;
            }
        }

        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Orientation Orientation { get; set; }

        public float WeightSum { get; set; } = -1;

        public GravityFlags Gravity { get; private set; }

        /// <summary>
        /// The flags are stored as given and start at none; Android's LinearLayout adds Start when
        /// no horizontal gravity is given and Top when no vertical one is, and starts at Start |
        /// Top.
        /// </summary>
        public void SetGravity(GravityFlags gravity)
        {
            Gravity = gravity;
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs)
        {
            return new LayoutParams(Context, attrs);
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams()
        {
            return Orientation == Orientation.Horizontal
                ? new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
                : new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight)
                : base(width, height)
            {
                Weight = weight;
            }

            public LayoutParams(Context c, IAttributeSet attrs)
                : base(c, attrs)
            {
                if (float.TryParse((attrs as AttributeSet)?.Android("layout_weight"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var weight))
                {
                    Weight = weight;
                }
            }

            public float Weight { get; set; }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context)
            : base(context)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs)
        {
            return new LayoutParams(Context, attrs);
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams()
        {
            return new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            /// <summary>
            /// Positioning attributes such as layout_below or layout_alignParentEnd are not read
            /// here, while Android's RelativeLayout.LayoutParams keeps them as rules for placing
            /// the child.
            /// </summary>
            public LayoutParams(Context c, IAttributeSet attrs)
                : base(c, attrs)
            {
            }
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context)
            : base(context)
        {
        }

        public HorizontalScrollView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }
}
