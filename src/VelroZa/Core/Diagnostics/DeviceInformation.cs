/*
 * Snapshots device details from Xamarin.Essentials and the language codes from the language
 * selection service. They are read once and the result is cached in a static instance.
 */
using VelroZa.Core.Services;
using MvvmCross;
using Xamarin.Essentials;

namespace VelroZa.Core.Diagnostics
{
    public class DeviceInformation
    {
        private static DeviceInformation instance;

        /// <summary>
        /// Each call returns a fresh copy of the cached snapshot, so callers may change their copy
        /// without affecting later ones. Values stay as first read, so a later language choice is
        /// not reflected.
        /// </summary>
        public static DeviceInformation GetCopy()
        {
            if (instance == null)
            {
                instance = new DeviceInformation
                {
                    Model = DeviceInfo.Model,
                    Manufacturer = DeviceInfo.Manufacturer,
                    Name = DeviceInfo.Name,
                    VersionString = DeviceInfo.VersionString,
                    Platform = DeviceInfo.Platform.ToString(),
                    Idiom = DeviceInfo.Idiom.ToString(),
                    DeviceType = DeviceInfo.DeviceType.ToString()
                };

                // Resolved through MvvmCross on the first call only, so the service must be
                // registered by then.
                var languageService = Mvx.IoCProvider.Resolve<ILanguageSelectionService>();

                instance.DeviceLanguage = languageService.GetDeviceLanguageCode();
                instance.DisplayedLanguage = languageService.GetSelectedLanguageCode();
            }

            // Every property is copied one by one, so a property added to the class must be added
            // here and above as well.
            return new DeviceInformation
            {
                Model = instance.Model,
                Manufacturer = instance.Manufacturer,
                Name = instance.Name,
                VersionString = instance.VersionString,
                Platform = instance.Platform,
                Idiom = instance.Idiom,
                DeviceType = instance.DeviceType,
                DeviceLanguage = instance.DeviceLanguage,
                DisplayedLanguage = instance.DisplayedLanguage
            };
        }

        public string Model { get; set; }


        public string Manufacturer { get; set; }


        public string Name { get; set; }


        public string VersionString { get; set; }


        public string Platform { get; set; }


        public string Idiom { get; set; }


        public string DeviceType { get; set; }


        public string DeviceLanguage { get; set; }


        public string DisplayedLanguage { get; set; }
    }
}
