// Stands in for Xamarin.Essentials' VersionTracking: Track() adds the running version and build to
// the history kept in versiontracking.json in the app's data folder.
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        private const string versionsKey = "VersionTracking.Versions";
        private const string buildsKey = "VersionTracking.Builds";
        private static readonly KeyValueFile store = new KeyValueFile("versiontracking.json");

        public static bool IsFirstLaunchEver { get; private set; }

        public static bool IsFirstLaunchForCurrentVersion { get; private set; }

        /// <summary>
        /// The running program's assembly version stands for the installed package's version.
        /// </summary>
        public static void Track()
        {
            var version = (Assembly.GetEntryAssembly() ?? typeof(VersionTracking).Assembly).GetName().Version;
            IsFirstLaunchEver = store.Get(versionsKey) == null;
            IsFirstLaunchForCurrentVersion = Add(versionsKey, version.ToString(3));
            Add(buildsKey, version.Revision.ToString());
        }

        private static bool Add(string key, string value)
        {
            var history = store.Get(key);
            if (history != null && ("|" + history + "|").Contains("|" + value + "|"))
            {
                return false;
            }

            store.Set(key, history == null ? value : history + "|" + value);
            return true;
        }
    }
}
