// Stands in for Android.Manifest (permission names) and Android.Resource (the framework's resource
// ids), plus the namespaces the app imports without using a member (InputMethods, Webkit).
namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string RecordAudio = "android.permission.RECORD_AUDIO";
        }
    }

    public sealed class Resource
    {
        public static class Id
        {
            public const int Message = 16908299;
            public const int Title = 16908310;
            public const int Content = 16908290;
            public const int Button1 = 16908313;
            public const int Button2 = 16908314;
            public const int Button3 = 16908315;
            public const int Custom = 16908331;
            public const int Home = 16908332;
        }

        public static class Attribute
        {
            public const int SelectableItemBackground = 16843534;
            public const int StateEnabled = 16842910;
        }

        public static class Integer
        {
            public const int ConfigShortAnimTime = 17694720;
            public const int ConfigMediumAnimTime = 17694721;
        }
    }
}

namespace Android.Views.InputMethods
{
    public sealed class InputMethodManager : Java.Lang.Object
    {
        private InputMethodManager()
        {
        }
    }
}

namespace Android.Webkit
{
    /// <summary>
    /// Only the constructor is here: none of the real WebView's members, such as LoadUrl, exist, so
    /// nothing can load or show a page.
    /// </summary>
    public class WebView : Android.Views.View
    {
        public WebView(Android.Content.Context context)
            : base(context)
        {
        }
    }
}
