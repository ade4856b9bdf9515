// Stands in for Android.Widget.TextView, Button, CompoundButton, ToggleButton and CheckBox: text
// and checked state of the view tree (no text layout is made, as nothing is drawn).
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        private float textSize;
        private Typeface typeface;

        public TextView(Context context)
            : base(context)
        {
            textSize = TypedValue.ApplyDimension(ComplexUnitType.Sp, 14, Resources.DisplayMetrics);
        }

        public TextView(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs, defStyleAttr, 0)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            textSize = TypedValue.ApplyDimension(ComplexUnitType.Sp, 14, Resources.DisplayMetrics);
            if (attrs is AttributeSet xml)
            {
                var text = xml.Android("text");
                if (text != null)
                {
                    Text = ResourceTable.Resolve(text, "String");
                }

                var size = xml.Android("textSize");
                if (size != null)
                {
                    textSize = ResourceTable.ParseDimension(size);
                }

                var color = xml.Android("textColor");
                // A colour whose resolved value does not start with '#', such as a colour state
                // list, leaves the default colour here, while Android reads the attribute as a
                // ColorStateList.
                if (color != null && ResourceTable.Resolve(color, "Color")?.StartsWith("#", StringComparison.Ordinal) == true)
                {
                    CurrentTextColor = ResourceTable.ParseColor(color);
                }
            }
        }

        protected TextView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            textSize = TypedValue.ApplyDimension(ComplexUnitType.Sp, 14, Resources.DisplayMetrics);
        }

        public virtual string Text { get; set; } = string.Empty;

        /// <summary>The text size in pixels; set in sp, as Android's setTextSize(float).</summary>
        public float TextSize
        {
            get => textSize;
            set => SetTextSize(ComplexUnitType.Sp, value);
        }

        public int CurrentTextColor { get; private set; } = unchecked((int)0xDE000000);

        public Typeface Typeface
        {
            get => typeface;
            set => typeface = value;
        }

        public TextUtils.TruncateAt Ellipsize { get; set; }

        public GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Start;

        public float LineSpacingExtra { get; private set; }

        public float LineSpacingMultiplier { get; private set; } = 1f;

        public bool IncludeFontPadding { get; private set; } = true;

        public int Lines { get; private set; } = -1;

        /// <summary>The text layout; null, as the device lays nothing out.</summary>
        public Layout Layout => null;

        public TextPaint Paint { get; } = new TextPaint();

        public void SetTextSize(ComplexUnitType unit, float size)
        {
            textSize = TypedValue.ApplyDimension(unit, size, Resources.DisplayMetrics);
        }

        public void SetTextColor(Color color)
        {
            CurrentTextColor = color.ToArgb();
        }

        public void SetTypeface(Typeface tf, TypefaceStyle style)
        {
            // A null tf stays null whatever the style, whereas Android's setTypeface(Typeface,
            // int) takes the default typeface for a non-zero style; no fake bold or skew is set on
            // Paint either.
            typeface = tf != null && tf.Style != style ? Typeface.Create(tf, style) : tf;
        }

        public void SetLineSpacing(float add, float mult)
        {
            LineSpacingExtra = add;
            LineSpacingMultiplier = mult;
        }

        public void SetIncludeFontPadding(bool includepad)
        {
            IncludeFontPadding = includepad;
        }

        public void SetLines(int lines)
        {
            Lines = lines;
        }
    }

    public class Button : TextView
    {
        public Button(Context context)
            : base(context)
        {
            Clickable = true;
        }

        public Button(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Clickable = true;
        }

        protected Button(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    public interface ICheckable : IJavaObject
    {
        bool Checked { get; set; }
    }

    public abstract class CompoundButton : Button, ICheckable
    {
        private bool isChecked;

        protected CompoundButton(Context context)
            : base(context)
        {
        }

        protected CompoundButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            if (attrs is AttributeSet xml)
            {
                isChecked = xml.Android("checked") == "true";
            }
        }

        protected CompoundButton(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                {
                    return;
                }

                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public virtual void Toggle()
        {
            Checked = !Checked;
        }

        public override bool PerformClick()
        {
            Toggle();
            base.PerformClick();
            // Always true here; Android's CompoundButton returns whether a click listener ran, as
            // View.performClick reports it.
            return true;
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public class ToggleButton : CompoundButton
    {
        public ToggleButton(Context context)
            : base(context)
        {
        }

        public ToggleButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        /// <summary>
        /// defStyleAttr (and defStyleRes below) are dropped here, while Android's ToggleButton
        /// applies those styles.
        /// </summary>
        public ToggleButton(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs)
        {
        }

        public ToggleButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs)
        {
        }

        protected ToggleButton(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }
}
