/*
 * Caches the screen size in statics, taken from the window manager's default display. A value
 * below 1, including the initial -1, triggers a lookup, and one lookup fills both width and
 * height. If the window service cannot be obtained, the values stay -1 and are returned as such,
 * and the next call tries again.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace PriteBex.Droid.Helpers
{
    internal static class ContextService
    {
        private static int screenHeight = -1;
        private static int screenWidth = -1;

        public static int GetScreenHeight(Context context)
        {
            if (screenHeight < 1)
            {
                SetScreenSizes(context);
            }
            return screenHeight;
        }

        public static int GetScreenWidth(Context context)
        {
            if (screenWidth < 1)
            {
                SetScreenSizes(context);
            }
            return screenWidth;
        }

        private static void SetScreenSizes(Context context)
        {
            var wm = context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
            if (wm == null)
            {
                return;
            }
            var size = new Android.Graphics.Point();
            wm.DefaultDisplay.GetSize(size);

            screenWidth = size.X;
            screenHeight = size.Y;
        }
    }
}
