/*
 * Lists the user's preferred locales, in the order held by the app's current configuration, as
 * locale strings. If the configuration gives none, it falls back to the JVM default locale. The
 * result can be empty.
 */
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.OS;

using VelroZa.Core.Services;

using Java.Util;

namespace PriteBex.Droid.Services
{
    class DeviceInfoService : IDeviceInfo
    {
        public string[] GetPreferredLanguageCodes()
        {
            var idsList = new List<string>();

            var appContext = Application.Context;
            // Every link in the chain may be null, and a null skips straight to the default-locale
            // fallback.
            var currentLocales = appContext?.Resources?.Configuration?.Locales;
            if (currentLocales != null)
            {
                for (int i = 0; i < currentLocales.Size(); i++)
                {
                    // Java's Locale.toString form is used, for example "en_US", and empty strings
                    // are skipped.
                    var localeStr = currentLocales.Get(i)?.ToString();
                    if (!string.IsNullOrEmpty(localeStr))
                    {
                        idsList.Add(localeStr);
                    }
                }
            }

            // The default locale is consulted only when the configuration gave nothing usable.
            if (!idsList.Any())
            {
                var defaultLocaleStr = Locale.Default?.ToString();
                if (!string.IsNullOrEmpty(defaultLocaleStr))
                {
                    idsList.Add(defaultLocaleStr);
                }
            }

            return idsList.ToArray();
        }
    }
}
