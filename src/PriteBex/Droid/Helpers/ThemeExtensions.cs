/*
 * Extension methods that tell whether a fragment's or activity's current configuration is in night
 * mode; a null anywhere on the way gives false.
 */
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Android.Content.Res;

namespace PriteBex.Droid.Helpers
{
    public static class ThemeExtensions
    {

        public static bool IsDarkTheme(this Fragment fragment)
        {
            if (fragment?.Resources?.Configuration == null)
                return false;

            // Masking keeps only the night bits, so NightNo and NightUndefined both give false.
            return (fragment.Resources.Configuration.UiMode & UiMode.NightMask) == UiMode.NightYes;
        }

        public static bool IsDarkTheme(this AppCompatActivity activity)
        {
            if (activity?.Resources?.Configuration == null)
                return false;

            return (activity.Resources.Configuration.UiMode & UiMode.NightMask) == UiMode.NightYes;
        }
    }
}
