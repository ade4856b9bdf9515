/*
 * Colors a window's status bar by clearing translucent status and enabling system-bar background
 * drawing, which SetStatusBarColor needs to take effect; a null window is ignored.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Content.Res;
using Android.Net;
using Android.Views.InputMethods;
using Android.Graphics;

namespace PriteBex.Droid.Helpers
{
    internal static class WindowService
    {

        public static void SetSystemBar(this Android.Views.Window window, Color bgColor)
        {
            if (window == null)
                return;

            window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            window.SetStatusBarColor(bgColor);
        }
    }
}
