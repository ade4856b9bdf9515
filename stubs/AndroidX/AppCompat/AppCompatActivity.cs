// Stands in for AndroidX.AppCompat.App.AppCompatActivity and ActionBar: an activity with an
// action bar (a Toolbar holding the title or a custom view, and the display options).
using System;
using System.Reflection;
using Android.App;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : FragmentActivity
    {
        private ActionBar actionBar;

        public AppCompatActivity()
        {
        }

        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Never null here; Android returns null when the activity's theme has no action bar, such
        /// as a NoActionBar theme.
        /// </summary>
        public ActionBar SupportActionBar => actionBar ??= new ActionBar(this);
    }

    public class ActionBar : Java.Lang.Object
    {
        public const int DisplayHomeAsUp = 0x4;
        public const int DisplayShowTitle = 0x8;
        public const int DisplayShowCustom = 0x10;
        public const int DisplayUseLogo = 0x1;

        internal ActionBar(Activity activity)
        {
            Toolbar = new Toolbar(activity);
            Toolbar.DispatchAttached(activity.Window);
            var label = activity.GetType().GetCustomAttribute<ActivityAttribute>()?.Label;
            Title = label != null ? Android.Content.Res.ResourceTable.Resolve(label, "String") : AndroidDevice.ApplicationLabel;
            DisplayOptions = DisplayShowTitle;
        }

        internal Toolbar Toolbar { get; }

        public string Title { get; set; }

        public int DisplayOptions { get; set; }

        public float Elevation { get; set; }

        public Drawable Background { get; private set; }

        public View CustomView { get; private set; }

        public void SetCustomView(View view, LayoutParams layoutParams)
        {
            if (CustomView != null)
            {
                Toolbar.RemoveView(CustomView);
            }

            CustomView = view;
            if (view != null)
            {
                Toolbar.AddView(view, layoutParams);
            }
        }

        public void SetDisplayShowCustomEnabled(bool showCustom) => SetOption(DisplayShowCustom, showCustom);

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => SetOption(DisplayHomeAsUp, showHomeAsUp);

        public void SetDisplayShowTitleEnabled(bool showTitle) => SetOption(DisplayShowTitle, showTitle);

        public void SetDisplayUseLogoEnabled(bool useLogo) => SetOption(DisplayUseLogo, useLogo);

        public void SetBackgroundDrawable(Drawable d)
        {
            Background = d;
        }

        private void SetOption(int option, bool enabled)
        {
            DisplayOptions = enabled ? DisplayOptions | option : DisplayOptions & ~option;
        }

        public class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    using Android.Content;
    using Android.Util;
    using Android.Widget;

    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context)
            : base(context)
        {
        }

        public int ContentInsetStartWithNavigation { get; set; }

        public int ContentInsetLeft { get; private set; }

        public int ContentInsetRight { get; private set; }

        public void SetContentInsetsAbsolute(int contentInsetLeft, int contentInsetRight)
        {
            ContentInsetLeft = contentInsetLeft;
            ContentInsetRight = contentInsetRight;
        }
    }

    public class AppCompatImageView : ImageView
    {
        public AppCompatImageView(Context context)
            : base(context)
        {
        }

        public AppCompatImageView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }
}
