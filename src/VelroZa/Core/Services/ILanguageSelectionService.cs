/*
 * Tracks the chosen language against the device language: whether one is chosen, whether language
 * selection or disclaimer confirmation must be shown, the available options, and traits of the
 * chosen language such as right-to-left text.
 */
using System.Threading.Tasks;
using VelroZa.Core.ViewModels;

namespace VelroZa.Core.Services
{
    public interface ILanguageSelectionService
    {
        bool HasSelectedLanguageCode();
        bool IsDisclaimerConfirmationNeeded();
        string GetSelectedLanguageCode();
        string GetDeviceLanguageCode();
        LanguageOption[] GetLanguageOptions();
        Task SetSelectedLanguageCode(string languageCode);
        bool AreDeviceAndSelecedLanguageEqual();
        bool HasAskedPreferredLanguageWhenDeviceLanguageWasAvailable();
        bool IsShowingLanguageSelectionRequired();
        void SetasAskedPreferredLanguageWhenDeviceLanguageWasAvailable();
        bool WriteSelectedLanguageRightToLeft();
        bool HasSelectedLanguageWideCoachMessages();
    }
}
