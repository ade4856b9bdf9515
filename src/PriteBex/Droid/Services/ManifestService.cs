/*
 * Supplies the app name from the string resources and the version name from the package manager,
 * returning "-" when the version cannot be read.
 */
using VelroZa.Core.Data;
using VelroZa.Services;

namespace PriteBex.Droid.Services
{
    public class ManifestService : IManifestService
    {
        private const string DefaultAppVersion = "-";

        /// <summary>
        /// Get application name
        /// </summary>
        /// <returns></returns>
        public string GetAppName() => StringResources.Values["AppName"];

        /// <summary>
        /// Get application version name 
        /// </summary>
        /// <returns></returns>
        public string GetAppVersion()
        {
            // A null top activity throws inside the try, and the catch then returns "-".
            var activity = AndroidApp.GetTopActivity();
            try
            {
                var info = activity.PackageManager.GetPackageInfo(activity.PackageName, 0);

                // A null PackageInfo also yields "-". Otherwise the manifest's version name is
                // returned, which may itself be null.
                return (info == null) ? DefaultAppVersion : info.VersionName;
            }
            catch
            {
                return DefaultAppVersion; // for default value
            }
        }
    }
}
