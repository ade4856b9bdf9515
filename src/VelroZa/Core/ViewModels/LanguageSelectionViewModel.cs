/*
 * Lets the user pick a display language. The options are fetched from the language selection
 * service once, at construction, and SetLanguageCommand stores the chosen option's code through
 * that service. The query methods tell a caller whether choosing is mandatory (no code stored yet)
 * and whether the disclaimer must follow.
 */
using VelroZa.Core.Services;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Threading.Tasks;

namespace VelroZa.Core.ViewModels
{
    public class LanguageOption
    {
        public string LanguageName { get; set; }
        public string LanguageCode { get; set; }
        public bool IsCurrentLanguage { get; set; }
    }

    public class LanguageSelectionViewModel : MvxViewModel
    {
        private readonly ILanguageSelectionService languageSelectionService;

        public LanguageSelectionViewModel(ILanguageSelectionService languageSelectionService)
        {
            this.languageSelectionService = languageSelectionService;
            // The array is not refreshed later, so it reflects the service's options at the time
            // this view model was built.
            LanguageOptions = languageSelectionService.GetLanguageOptions();
        }

        public LanguageOption[] LanguageOptions { get; }
        public MvxAsyncCommand<LanguageOption> SetLanguageCommand => new MvxAsyncCommand<LanguageOption>(SetLanguageAsync);

        public bool IsLanguageSelectionMandatory()
        {
            return !languageSelectionService.HasSelectedLanguageCode();
        }

        public bool IsDisclaimerViewRequiredToOpenAfterwards()
        {
            return languageSelectionService.IsDisclaimerConfirmationNeeded();
        }

        /// <summary>
        /// item must be non-null, since its LanguageCode is read directly. The command passes
        /// whichever option the view supplies.
        /// </summary>
        public async Task SetLanguageAsync(LanguageOption item)
        {
            await languageSelectionService.SetSelectedLanguageCode(item.LanguageCode);
        }

        public void EnsureLanguageIsAskedWhenDeviceLanguageWasAvailable()
        {
            languageSelectionService.SetasAskedPreferredLanguageWhenDeviceLanguageWasAvailable();
        }
    }
}
