/*
 * Decides whether the user must be asked for a language, works out the device language from its
 * preferred codes, and stores the chosen code in UserSettings. IsShowingLanguageSelectionRequired
 * combines the other checks and can also record that the question was answered. A change of
 * language reloads string resources and resets the user interface. The language option list puts
 * the selected and device languages first.
 */
using System;
using System.Globalization;
using System.Linq;
using MvvmCross;

using VelroZa.Core.Data;
using VelroZa.Core.Settings;
using VelroZa.Core.ViewModels;
using System.Threading.Tasks;

namespace VelroZa.Core.Services
{
    public class LanguageSelectionService : ILanguageSelectionService
    {
        /// <summary>
        /// Settings are created on first use and then shared by every method of this instance.
        /// </summary>
        private readonly Lazy<UserSettings> userSettings = new Lazy<UserSettings>(() => new UserSettings());
        /// <summary>
        /// The device info service is resolved from the MvvmCross container only when it is first
        /// read.
        /// </summary>
        private readonly Lazy<IDeviceInfo> deviceInfo = new Lazy<IDeviceInfo>(() => Mvx.IoCProvider.Resolve<IDeviceInfo>());

        public bool HasSelectedLanguageCode()
        {
            // Only an empty string counts as no selection.
            return this.userSettings.Value.LanguageCode != string.Empty;
        }

        /// <summary>
        /// Decides the question in this order. With no stored code the answer is true. If the
        /// device and selected codes match, the asked flag is recorded and the answer is false. If
        /// the user was asked before, the answer is false. Otherwise the answer depends on whether
        /// the device language is offered. For example, selected en, device de offered, never asked
        /// gives true.
        /// </summary>
        public bool IsShowingLanguageSelectionRequired()
        {
            if (HasSelectedLanguageCode() == false)
            {
                return true;
            }

            if (AreDeviceAndSelecedLanguageEqual())
            {
                SetasAskedPreferredLanguageWhenDeviceLanguageWasAvailable();
                return false;
            }

            if (HasAskedPreferredLanguageWhenDeviceLanguageWasAvailable())
            {
                return false;
            }

            return IsDeviceLanguageAvailable();
        }

        public bool IsDisclaimerConfirmationNeeded()
        {
            return !this.userSettings.Value.IsDisclaimerConfirmed;
        }

        public string GetDeviceLanguageCode()
        {
            string[] preferredLanguageCodes = deviceInfo.Value.GetPreferredLanguageCodes();
            if (preferredLanguageCodes == null || preferredLanguageCodes.Length == 0)
            {
                return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            }

            foreach (string preferredLanguageCode in preferredLanguageCodes)
            {
                // Only the first two characters are kept, lowercased, so pt-BR becomes pt. A
                // direct match in Languages wins over a MatchingLanguages mapping.
                string twoletterCode = new string(preferredLanguageCode.Take(2).ToArray()).ToLower();
                if (StringResources.Languages.ContainsKey(twoletterCode))
                {
                    return twoletterCode;
                }

                if (StringResources.MatchingLanguages.ContainsKey(twoletterCode.ToLower()))
                {
                    return StringResources.MatchingLanguages[twoletterCode];
                }
            }

            // When no preferred code matches, the UI culture's code is returned even though it may
            // not be in Languages; IsDeviceLanguageAvailable checks that separately.
            return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        }

        public string GetSelectedLanguageCode()
        {
            return this.userSettings.Value.LanguageCode;
        }

        public bool AreDeviceAndSelecedLanguageEqual()
        {
            string deviceLanguageCode = GetDeviceLanguageCode();
            string selectedLanguageCode = GetSelectedLanguageCode();
            return deviceLanguageCode == selectedLanguageCode;
        }

        public bool IsDeviceLanguageAvailable()
        {
            string languageCode = GetDeviceLanguageCode();

            if (string.IsNullOrEmpty(languageCode))
            {
                return false;
            }

            return StringResources.Languages.ContainsKey(languageCode.Trim());
        }

        public bool HasAskedPreferredLanguageWhenDeviceLanguageWasAvailable()
        {
            return this.userSettings.Value.AskedPreferredLanguageWhenDeviceLanguageWasAvailable;
        }

        public void SetasAskedPreferredLanguageWhenDeviceLanguageWasAvailable()
        {
            // The flag is only set when the device language is actually offered, and never cleared
            // here.
            if (IsDeviceLanguageAvailable() && HasAskedPreferredLanguageWhenDeviceLanguageWasAvailable() == false)
            {
                this.userSettings.Value.AskedPreferredLanguageWhenDeviceLanguageWasAvailable = true;
            }
        }

        public bool WriteSelectedLanguageRightToLeft()
        {
            string languageCode = GetSelectedLanguageCode();
            return !string.IsNullOrEmpty(languageCode) && StringResources.RtlLanguages.Contains<string>(languageCode);
        }

        public bool HasSelectedLanguageWideCoachMessages()
        {
            string languageCode = GetSelectedLanguageCode();
            return !string.IsNullOrEmpty(languageCode) && StringResources.WideCoachMessageLanguages.Contains<string>(languageCode);
        }

        public async Task SetSelectedLanguageCode(string languageCode)
        {
            // Null or empty codes are ignored, leaving the stored selection unchanged.
            if (string.IsNullOrEmpty(languageCode))
            {
                return;
            }

            this.userSettings.Value.LanguageCode = languageCode;
            // The code is stored even when it is already the loaded language. In that case the
            // reload and interface reset are skipped.
            if (StringResources.LoadedLanguageCode == languageCode)
            {
                return;
            }

            await StringResources.ReloadResourcesAsync();
            IUserInterfaceController userInterfaceController = Mvx.IoCProvider.Resolve<IUserInterfaceController>();
            userInterfaceController?.ResetUserInterface();
        }

        public LanguageOption[] GetLanguageOptions()
        {
            string selectedLanguageCode = GetSelectedLanguageCode();
            string deviceLanguageCode = GetDeviceLanguageCode();

            var languageOptions = new System.Collections.Generic.List<LanguageOption>();
            foreach (System.Collections.Generic.KeyValuePair<string, string> language in StringResources.Languages)
            {
                languageOptions.Add(
                    new LanguageOption { LanguageCode = language.Key, LanguageName = language.Value, IsCurrentLanguage = selectedLanguageCode == language.Key }
                );
            }

            // The device language is moved to the front first, and then the selected one. The
            // selected language therefore ends up first and the device language second. For
            // example, Languages en, de, fr with selected fr and device de gives fr, de, en.
            MoveLanguageToBeginOfList(languageOptions, deviceLanguageCode);
            MoveLanguageToBeginOfList(languageOptions, selectedLanguageCode);

            return languageOptions.ToArray();
        }

        private void MoveLanguageToBeginOfList(System.Collections.Generic.List<LanguageOption> languageOptions, string languageCode)
        {
            LanguageOption languageOption = languageOptions.FirstOrDefault(option => option.LanguageCode == languageCode);
            if (languageOption != null)
            {
                languageOptions.Remove(languageOption);
                languageOptions.Insert(0, languageOption);
            }
        }
    }
}
