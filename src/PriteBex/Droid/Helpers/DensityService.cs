/*
 * Maps the display density factor to a resource bucket name by checking thresholds from the
 * highest down. For example, 2.625 gives "xhdpi" and 0.75 gives "ldpi".
 */
using Android.Content;

namespace PriteBex.Droid.Helpers
{
    public static class DensityService
    {
        public static string GetDensityName(Context context)
        {
            var density = context.Resources.DisplayMetrics.Density;

            if (density >= 4.0)
            {
                return "xxxhdpi";
            }

            if (density >= 3.0)
            {
                return "xxhdpi";
            }

            if (density >= 2.0)
            {
                return "xhdpi";
            }

            if (density >= 1.5)
            {
                return "hdpi";
            }

            if (density >= 1.0)
            {
                return "mdpi";
            }

            return "ldpi";
        }
    }
}
