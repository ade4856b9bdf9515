// Stands in for Android.Content.PM.PackageManager: the packages installed on the device, which are
// the app itself, described by its AndroidManifest.xml, and the other apps named in ANDROID_APPS.
using System;
using System.Linq;
using Android.App;

namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        internal PackageManager()
        {
        }

        /// <summary>
        /// The flags are ignored, so asking for Activities fills in nothing, unlike Android.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != AndroidDevice.PackageName)
            {
                var otherApps = (Environment.GetEnvironmentVariable("ANDROID_APPS") ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                if (!otherApps.Contains(packageName))
                {
                    throw new NameNotFoundException(packageName);
                }

                // Other apps get only their package name here, while Android also reports their
                // version.
                return new PackageInfo { PackageName = packageName };
            }

            return new PackageInfo
            {
                PackageName = AndroidDevice.PackageName,
                VersionName = AndroidDevice.VersionName,
            };
        }

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name)
                : base(name)
            {
            }
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public string VersionName { get; set; }
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 0x1,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
    }
}
