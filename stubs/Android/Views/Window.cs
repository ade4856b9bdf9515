// Stands in for Android.Views.Window: the window of an activity or dialog, holding its decor view
// (the root of its view tree), its flags and status bar colour, and telling the views when it is
// shown or focused.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;

namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        private readonly Context context;
        private FrameLayout decorView;

        internal Window(Context context)
        {
            this.context = context;
        }

        /// <summary>The root of the window's view tree; it is also the content frame (android:id/content).</summary>
        public ViewGroup DecorView
        {
            get
            {
                if (decorView == null)
                {
                    decorView = new FrameLayout(context) { Id = Android.Resource.Id.Content };
                    decorView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                    decorView.DispatchAttached(this);
                }

                return decorView;
            }
        }

        public WindowManagerFlags Flags { get; private set; }

        public Color StatusBarColor { get; private set; }

        public Drawable BackgroundDrawable { get; private set; }

        public int Width { get; private set; } = ViewGroup.LayoutParams.MatchParent;

        public int Height { get; private set; } = ViewGroup.LayoutParams.MatchParent;

        internal bool IsVisible { get; private set; }

        public void AddFlags(WindowManagerFlags flags)
        {
            Flags |= flags;
        }

        public void ClearFlags(WindowManagerFlags flags)
        {
            Flags &= ~flags;
        }

        public void SetStatusBarColor(Color color)
        {
            StatusBarColor = color;
        }

        public void SetBackgroundDrawable(Drawable drawable)
        {
            BackgroundDrawable = drawable;
        }

        public void SetBackgroundDrawableResource(int resId)
        {
            BackgroundDrawable = Drawable.FromResource(context, resId);
        }

        public void SetLayout(int width, int height)
        {
            Width = width;
            Height = height;
        }

        internal void SetVisible(bool visible)
        {
            if (IsVisible == visible)
            {
                return;
            }

            IsVisible = visible;
            DecorView.DispatchWindowVisibilityChanged(visible ? ViewStates.Visible : ViewStates.Gone);
        }

        internal void SetFocused(bool focused)
        {
            DecorView.DispatchWindowFocusChanged(focused);
        }
    }
}
