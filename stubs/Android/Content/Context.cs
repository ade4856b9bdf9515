// Stands in for Android.Content.Context: the app's view of the device (resources, assets,
// package, system services, starting activities).
using System;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string ActivityService = "activity";
        public const string WindowService = "window";

        protected Context()
        {
        }

        protected Context(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public virtual Context ApplicationContext => AndroidDevice.Application;

        public virtual AssetManager Assets => AndroidDevice.Assets;

        public virtual Resources Resources => AndroidDevice.Resources;

        public virtual string PackageName => AndroidDevice.PackageName;

        public virtual PackageManager PackageManager => AndroidDevice.PackageManager;

        public virtual ContentResolver ContentResolver => AndroidDevice.ContentResolver;

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case LayoutInflaterService:
                    return new LayoutInflater(this);
                case ActivityService:
                    return new ActivityManager();
                case WindowService:
                    return (Java.Lang.Object)AndroidDevice.WindowManager;
                default:
                    Log.Warn("SystemServiceRegistry", $"No service published for: {name}");
                    return null;
            }
        }

        public virtual void StartActivity(Intent intent)
        {
            AndroidDevice.StartActivity(intent);
        }

        /// <summary>Theme attributes, as the device's default (Material) theme gives them.</summary>
        public TypedArray ObtainStyledAttributes(int[] attrs)
        {
            var values = new string[attrs?.Length ?? 0];
            for (var i = 0; i < values.Length; i++)
            {
                // Only selectableItemBackground gets a value, a fixed drawable. Every other
                // attribute stays null, where Android resolves each from the context's theme.
                if (attrs[i] == Android.Resource.Attribute.SelectableItemBackground)
                {
                    values[i] = "@android:drawable/item_background_material";
                }
            }

            return new TypedArray(this, values);
        }

        /// <summary>
        /// Reads, for each attribute id of <paramref name="attrs"/>, the XML attribute of the same
        /// local name (any namespace) from <paramref name="set"/>.
        /// </summary>
        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs)
        {
            var values = new string[attrs?.Length ?? 0];
            for (var i = 0; i < values.Length; i++)
            {
                // Matching is by local name in any namespace, with no theme or style fallback.
                // Android matches by attribute id instead.
                var name = ResourceTable.NameOf("Attribute", attrs[i]);
                if (name != null && set != null)
                {
                    values[i] = AttributeSet.ValueOfLocalName(set, name);
                }
            }

            return new TypedArray(this, values);
        }
    }
}
