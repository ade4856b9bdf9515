// Stands in for Android.Content.Res.Resources and Configuration: ids by name, values from
// Resources/values*/*.xml, raw files, the display metrics and the night mode of the device.
using System;
using System.IO;
using Android.App;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal Resources()
        {
        }

        public DisplayMetrics DisplayMetrics { get; } = DisplayMetrics.Device();

        public Configuration Configuration => new Configuration();

        /// <summary>
        /// The id of a resource by name; <paramref name="name"/> may be "type/name" or
        /// "package:type/name". 0 when there is none.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            if (string.IsNullOrEmpty(name))
            {
                return 0;
            }

            var colon = name.IndexOf(':');
            if (colon >= 0)
            {
                name = name.Substring(colon + 1);
            }

            var slash = name.IndexOf('/');
            if (slash >= 0)
            {
                defType = name.Substring(0, slash);
                name = name.Substring(slash + 1);
            }

            // defPackage is ignored, and a "package:" prefix is dropped, so every lookup (even
            // "android:id/...") searches only the app's Resource class. Android instead uses the
            // package to choose the app's or the framework's table.
            return defType == null ? 0 : ResourceTable.IdOf(ResourceTable.KindOf(defType), name);
        }

        public int GetColor(int id)
        {
            return ResourceTable.ParseColor(ResourceTable.ValueText("Color", id));
        }

        public float GetDimension(int id)
        {
            return ResourceTable.ParseDimension(ResourceTable.ValueText("Dimension", id));
        }

        public int GetInteger(int id)
        {
            if (id == Android.Resource.Integer.ConfigShortAnimTime)
            {
                return 200;
            }

            if (id == Android.Resource.Integer.ConfigMediumAnimTime)
            {
                return 400;
            }

            return int.Parse(ResourceTable.Resolve(ResourceTable.ValueText("Integer", id), "Integer"), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Opens Resources/raw/&lt;name&gt;.* of the app.</summary>
        public Stream OpenRawResource(int id)
        {
            var name = ResourceTable.NameOf("Raw", id) ?? throw new NotFoundException($"Resource ID #0x{id:x}");
            var file = ResourceTable.FileOf("raw", name, "*");
            return file != null ? File.OpenRead(file) : throw new NotFoundException($"File res/raw/{name} from drawable resource ID #0x{id:x}");
        }

        public class NotFoundException : Java.Lang.Exception
        {
            public NotFoundException(string message)
                : base(message)
            {
            }
        }
    }

    public class Configuration : Java.Lang.Object
    {
        public UiMode UiMode => UiMode.TypeNormal | (AndroidDevice.NightMode ? UiMode.NightYes : UiMode.NightNo);

        public Android.OS.LocaleList Locales => new Android.OS.LocaleList(Java.Util.Locale.Default);
    }

    [Flags]
    public enum UiMode
    {
        TypeNormal = 0x01,
        NightNo = 0x10,
        NightYes = 0x20,
        NightMask = 0x30,
    }
}
