/*
 * Checks text loading and language choice. FileResources reads embedded files for a language code
 * and falls back to English. StringResources is reloaded for the language stored in UserSettings.
 * The language selection service reads the device's preferred codes from the IDeviceInfo fake,
 * saves the chosen code, reloads texts and resets the UI.
 */
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using VelroZa.Core.Data;
using VelroZa.Core.MoodRecognition;
using VelroZa.Core.Services;
using VelroZa.Core.Settings;
using Xunit;

namespace VelroZa.Tests
{
    /// <summary>
    /// Texts come from the embedded files of the chosen language, falling back to English; the
    /// language is asked for once and follows the device where it can.
    /// </summary>
    public class TextTests
    {
        public TextTests()
        {
            TestApp.Reset();
            // The device prefers Austrian German first and US English second; later tests read
            // "de" from this.
            TestApp.Get<IDeviceInfo>().Answers["GetPreferredLanguageCodes"] = new[] { "de-AT", "en-US" };
        }

        [Fact]
        public async Task LanguageWithoutItsOwnFilesReadsTheEnglishTexts()
        {
            var files = new FileResources();
            var english = files.GetTextResourceFromFile("hungry.whattodo.md", "en");
            Assert.False(string.IsNullOrWhiteSpace(english));
            // Italian has no file of its own, so the English text is returned, while a file
            // missing in every language gives null.
            Assert.Equal(english, files.GetTextResourceFromFile("hungry.whattodo.md", "it"));
            Assert.Null(files.GetTextResourceFromFile("nosuchfile.md", "it"));

            new UserSettings { LanguageCode = "it" };
            await StringResources.ReloadResourcesAsync();

            // The loaded code stays "it" even though the values come from the English files.
            Assert.Equal("it", StringResources.LoadedLanguageCode);
            Assert.Equal(english, StringResources.Values["Mood.Hungry.Solution"]);
            // The mood repository takes its names from the freshly loaded string resources.
            Assert.Equal(StringResources.Values["Mood.Hungry.Name"], MoodDataRepository.Instance[Mood.Hungry].Name);
        }

        [Fact]
        public async Task LanguageIsAskedForFirstAndChosenOneComesFirstInTheOptions()
        {
            new UserSettings { LanguageCode = string.Empty, AskedPreferredLanguageWhenDeviceLanguageWasAvailable = false };
            var languages = Mvx.IoCProvider.Resolve<ILanguageSelectionService>();
            // With no stored language, the selection dialog is required.
            Assert.True(languages.IsShowingLanguageSelectionRequired());
            // The region is dropped from "de-AT", giving "de".
            Assert.Equal("de", languages.GetDeviceLanguageCode());

            await languages.SetSelectedLanguageCode("en");
            Assert.Equal("en", StringResources.LoadedLanguageCode);
            // The chosen language comes first, followed by the device language.
            Assert.Equal(new[] { "en", "de" }, languages.GetLanguageOptions().Take(2).Select(o => o.LanguageCode));
            // The device language has texts and was never offered, so it is offered once.
            Assert.True(languages.IsShowingLanguageSelectionRequired());

            await languages.SetSelectedLanguageCode("de");
            // Switching the language resets the user interface through the controller fake.
            Assert.Contains(TestApp.Get<IUserInterfaceController>().Calls, c => c.Name == "ResetUserInterface");
            Assert.False(languages.IsShowingLanguageSelectionRequired());
            TestApp.Get<IDeviceInfo>().Answers["GetPreferredLanguageCodes"] = new[] { "fr-FR" };
            // After the device language has been offered once, a new device language does not
            // bring the question back.
            Assert.False(languages.IsShowingLanguageSelectionRequired());
        }
    }
}
