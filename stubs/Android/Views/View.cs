// Stands in for Android.Views.View: a node of the device's view tree with its id, visibility,
// layout parameters, click handling and window attachment. Nothing is drawn or laid out, so sizes
// stay 0 unless the app measures a view itself.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views.Animations;

namespace Android.Views
{
    public class View : Java.Lang.Object, Drawable.ICallback
    {
        public static readonly Property X = new Property("x", (v, value) => ((View)v).TranslationX = value);
        public static readonly Property Y = new Property("y", (v, value) => ((View)v).TranslationY = value);

        private IOnClickListener onClickListener;
        private ViewGroup.LayoutParams layoutParameters;

        internal IViewParent ParentInternal;
        internal Window AttachedWindow;

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs, defStyleAttr, 0)
        {
        }

        /// <summary>
        /// Styles and themes are ignored here, so only attributes written on the element apply;
        /// Android also applies values from defStyleAttr, defStyleRes and the theme.
        /// </summary>
        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
        {
            Context = context;
            if (attrs is AttributeSet xml)
            {
                ApplyXmlAttributes(xml);
            }
        }

        protected View(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Context = Android.App.Application.Context;
        }

        public event EventHandler Click;

        public Context Context { get; }

        public Resources Resources => Context.Resources;

        public virtual int Id { get; set; } = -1;

        public virtual ViewStates Visibility { get; set; } = ViewStates.Visible;

        public virtual bool Enabled { get; set; } = true;

        public bool Clickable { get; set; }

        public float Alpha { get; set; } = 1f;

        public float PivotX { get; set; }

        public float PivotY { get; set; }

        internal float TranslationX { get; set; }

        internal float TranslationY { get; set; }

        public float ScaleX { get; set; } = 1f;

        public float ScaleY { get; set; } = 1f;

        public LayoutDirection LayoutDirection { get; set; }

        public Java.Lang.Object Tag { get; set; }

        public bool ClipToOutline { get; set; }

        public ViewOutlineProvider OutlineProvider { get; set; }

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public Drawable Background { get; set; }

        public IViewParent Parent => ParentInternal;

        public View RootView
        {
            get
            {
                var view = this;
                while (view.ParentInternal is View parent)
                {
                    view = parent;
                }

                return view;
            }
        }

        public ViewGroup.LayoutParams LayoutParameters
        {
            get => layoutParameters;
            set
            {
                layoutParameters = value ?? throw new ArgumentNullException(nameof(value), "Layout parameters cannot be null");
                RequestLayout();
            }
        }

        public Animations.Animation Animation { get; private set; }

        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Right { get; private set; }

        public int Bottom { get; private set; }

        public int Width => Right - Left;

        public int Height => Bottom - Top;

        public int MeasuredWidth { get; private set; }

        public int MeasuredHeight { get; private set; }

        internal bool HasOnClickListeners => onClickListener != null || Click != null;

        /// <summary>Whether this view and all its ancestors are visible.</summary>
        internal bool IsShown
        {
            get
            {
                for (View view = this; view != null; view = view.ParentInternal as View)
                {
                    if (view.Visibility != ViewStates.Visible)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public View FindViewById(int id)
        {
            return id == -1 ? null : FindViewTraversal(id);
        }

        public T FindViewById<T>(int id)
            where T : View
        {
            return (T)FindViewById(id);
        }

        internal virtual View FindViewTraversal(int id)
        {
            return Id == id ? this : null;
        }

        public static View Inflate(Context context, int resource, ViewGroup root)
        {
            return LayoutInflater.From(context).Inflate(resource, root);
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetBackgroundColor(Color color)
        {
            Background = new ColorDrawable(color);
        }

        public void SetOnClickListener(IOnClickListener listener)
        {
            if (listener != null)
            {
                Clickable = true;
            }

            onClickListener = listener;
        }

        /// <summary>Runs the click listener and the Click handlers; true when there was one.</summary>
        public virtual bool PerformClick()
        {
            var handled = false;
            if (onClickListener != null)
            {
                onClickListener.OnClick(this);
                handled = true;
            }

            if (Click != null)
            {
                Click(this, EventArgs.Empty);
                handled = true;
            }

            return handled;
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            var clickable = Clickable || HasOnClickListeners;
            if (!Enabled)
            {
                return clickable;
            }

            // Here any Up event clicks a clickable, enabled view, with no earlier Down or pressed
            // state needed. Android clicks only when the press began on the view and was not
            // cancelled or moved off it.
            if (clickable && e.Action == MotionEventActions.Up)
            {
                PerformClick();
            }

            return clickable;
        }

        /// <summary>
        /// Does nothing here; Android schedules a new measure and layout pass for the view tree.
        /// </summary>
        public void RequestLayout()
        {
        }

        /// <summary>
        /// Does nothing here; Android schedules a redraw of the view.
        /// </summary>
        public void Invalidate()
        {
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Android throws IllegalStateException when OnMeasure never calls
            // SetMeasuredDimension; this stub doesn't check, so the old measured size simply
            // stays.
            OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            SetMeasuredDimension(DefaultSize(widthMeasureSpec), DefaultSize(heightMeasureSpec));
        }

        private static int DefaultSize(int measureSpec)
        {
            // Unspecified gives 0 here; Android gives the suggested minimum size, taken from the
            // minimum width or height and the background. Exactly and AtMost give the spec's size
            // in both.
            return MeasureSpec.GetMode(measureSpec) == MeasureSpecMode.Unspecified ? 0 : MeasureSpec.GetSize(measureSpec);
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            MeasuredWidth = measuredWidth;
            MeasuredHeight = measuredHeight;
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        protected virtual void OnWindowVisibilityChanged([GeneratedEnum] ViewStates visibility)
        {
        }

        public virtual void OnWindowFocusChanged(bool hasWindowFocus)
        {
        }

        protected virtual void DrawableStateChanged()
        {
        }

        public int[] GetDrawableState()
        {
            // Only the enabled state is reported here; Android also adds states such as focused,
            // pressed, selected and window-focused.
            return Enabled ? new[] { Android.Resource.Attribute.StateEnabled } : Array.Empty<int>();
        }

        public bool GetGlobalVisibleRect(Rect r)
        {
            return GetGlobalVisibleRect(r, null);
        }

        /// <summary>Nothing is laid out, so every view has an empty rectangle at the origin.</summary>
        public bool GetGlobalVisibleRect(Rect r, Point globalOffset)
        {
            r?.Set(0, 0, 0, 0);
            if (globalOffset != null)
            {
                globalOffset.X = 0;
                globalOffset.Y = 0;
            }

            return false;
        }

        /// <summary>Starts the animation; with no renderer it runs on the looper for its duration and then ends.</summary>
        public void StartAnimation(Animations.Animation animation)
        {
            Animation = animation;
            animation?.Start(this);
        }

        public void InvalidateDrawable(Drawable drawable)
        {
        }

        // ---- window attachment ----

        internal virtual void DispatchAttached(Window window)
        {
            AttachedWindow = window;
            if (window.IsVisible)
            {
                OnWindowVisibilityChanged(ViewStates.Visible);
            }
        }

        internal virtual void DispatchDetached()
        {
            AttachedWindow = null;
            OnDetachedFromWindow();
        }

        protected virtual void OnDetachedFromWindow()
        {
        }

        internal virtual void DispatchWindowVisibilityChanged(ViewStates visibility)
        {
            OnWindowVisibilityChanged(visibility);
        }

        internal virtual void DispatchWindowFocusChanged(bool hasFocus)
        {
            OnWindowFocusChanged(hasFocus);
        }

        // ---- XML ----

        private void ApplyXmlAttributes(AttributeSet attrs)
        {
            var id = attrs.Android("id");
            if (id != null)
            {
                Id = ResourceTable.IdOfReference(id);
            }

            if (VisibilityOf(attrs.Android("visibility")) is ViewStates visibility)
            {
                Visibility = visibility;
            }

            var alpha = attrs.Android("alpha");
            if (alpha != null)
            {
                Alpha = float.Parse(ResourceTable.Resolve(alpha, "Dimension"), System.Globalization.CultureInfo.InvariantCulture);
            }

            var tag = attrs.Android("tag");
            if (tag != null)
            {
                Tag = new Java.Lang.String(ResourceTable.Resolve(tag, "String"));
            }

            Enabled = attrs.Android("enabled") != "false";
            Clickable = attrs.Android("clickable") == "true";

            var (left, top, right, bottom) = Sides(attrs, "padding");
            SetPadding(left, top, right, bottom);

            var backgroundValue = attrs.Android("background");
            if (backgroundValue != null)
            {
                Background = Drawable.FromReference(Context, backgroundValue);
            }

            switch (attrs.Android("layoutDirection"))
            {
                case "rtl":
                    LayoutDirection = LayoutDirection.Rtl;
                    break;
                case "ltr":
                    LayoutDirection = LayoutDirection.Ltr;
                    break;
            }
        }

        internal static int? Dimension(AttributeSet attrs, string name)
        {
            var value = attrs.Android(name);
            return value == null ? (int?)null : (int)ResourceTable.ParseDimension(value);
        }

        /// <summary>
        /// The left, top, right and bottom of a box attribute ("padding", "layout_margin"): each side's
        /// own value, else its start/end one, else the horizontal/vertical one, else the one for all sides, else 0.
        /// </summary>
        internal static (int Left, int Top, int Right, int Bottom) Sides(AttributeSet attrs, string prefix)
        {
            var all = Dimension(attrs, prefix);
            var horizontal = Dimension(attrs, prefix + "Horizontal") ?? all;
            var vertical = Dimension(attrs, prefix + "Vertical") ?? all;
            // Here each side's own value wins over the horizontal, vertical and all-sides forms.
            // In Android, android:padding and android:layout_margin win over every side-specific
            // value, and the horizontal and vertical forms win over left, right, top and bottom.
            // Start also always maps to left and End to right here, even when the layout direction
            // is rtl.
            return (
                Dimension(attrs, prefix + "Left") ?? Dimension(attrs, prefix + "Start") ?? horizontal ?? 0,
                Dimension(attrs, prefix + "Top") ?? vertical ?? 0,
                Dimension(attrs, prefix + "Right") ?? Dimension(attrs, prefix + "End") ?? horizontal ?? 0,
                Dimension(attrs, prefix + "Bottom") ?? vertical ?? 0);
        }

        /// <summary>The visibility an android:visibility value names, or null.</summary>
        internal static ViewStates? VisibilityOf(string value)
        {
            switch (value)
            {
                case "visible": return ViewStates.Visible;
                case "invisible": return ViewStates.Invisible;
                case "gone": return ViewStates.Gone;
                default: return null;
            }
        }

        /// <summary>The name of the view's id, or null.</summary>
        internal string IdName => Id != -1 ? ResourceTable.NameOf("Id", Id) : null;

        public override string ToString()
        {
            // Gives only the class name and the id name here; Android's text also holds the hash
            // code, state flags and bounds.
            return IdName != null ? $"{GetType().FullName}{{{IdName}}}" : GetType().FullName;
        }

        public interface IOnClickListener : IJavaObject
        {
            void OnClick(View v);
        }

        public static class MeasureSpec
        {
            private const int ModeShift = 30;
            private const int ModeMask = 0x3 << ModeShift;

            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & ModeMask);

            public static int GetSize(int measureSpec) => measureSpec & ~ModeMask;

            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & ~ModeMask) | ((int)mode & ModeMask);
        }
    }
}
