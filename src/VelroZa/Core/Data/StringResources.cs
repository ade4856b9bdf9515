/*
 * Loads the app's localized texts from embedded resources and serves them through one string-keyed
 * lookup. The language code comes from a language selection service resolved through MvvmCross,
 * with English used when that service is missing, fails, or returns a code outside Languages.
 * Startup code awaits EnsureResourcesAreLoadedAsync, which loads the key/value JSON for the
 * language into Values. It then adds the longer markdown texts under fixed keys and rebuilds the
 * mood repository so mood names follow the language. FilesAreInitialized and the in-progress flag
 * let concurrent callers wait for one load instead of running it twice.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using VelroZa.Core.Services;
using MvvmCross;
using Newtonsoft.Json;

namespace VelroZa.Core.Data
{
    internal static class StringResources
    {
        /// <summary>
        /// Cached once resolved. GetLanguageCode still resolves it again on every call while the
        /// container can provide it.
        /// </summary>
        private static ILanguageSelectionService languageSelectionService;
        /// <summary>
        /// Lazy, so the assembly lookup in FileResources runs on first use and all callers share
        /// one instance.
        /// </summary>
        private static readonly Lazy<FileResources> FileResources = new Lazy<FileResources>(() => new FileResources());
        /// <summary>
        /// True only after a full load has completed. ReloadResourcesAsync clears it.
        /// </summary>
        public static bool FilesAreInitialized { get; private set; }
        private static bool filesAreInitializing = false;
        /// <summary>
        /// Set only by EnsureResourcesAreLoadedAsync. While it is null, every language check below
        /// is false.
        /// </summary>
        public static string LoadedLanguageCode { get; private set; }
        public static bool IsRussian => LoadedLanguageCode == "ru";
        public static bool IsJapanese => LoadedLanguageCode == "jp";
        public static bool IsArabic => LoadedLanguageCode == "ar";
        /// <summary>
        /// Examples: "de" gives true, "ru" gives false, and an unloaded (null) code gives false.
        /// </summary>
        public static bool IsLatinAlphabetLanguage => !string.IsNullOrWhiteSpace(LoadedLanguageCode) && LatinAlphabetLanguages.Contains(LoadedLanguageCode);

        public const string AppName = "PriteBex";
        public const string DebugAppName = "PriteBex";
        public const string OsName = "Android";

        /// <summary>
        /// Its dictionary stays null until the first read or an explicit load.
        /// </summary>
        public static StringResourcesStringValues Values { get; } = new StringResourcesStringValues();

        /// <summary>
        /// Returns the loaded code, or else the one GetLanguageCode picks, lower-cased: a loaded
        /// "EN" becomes "en".
        /// </summary>
        public static string GetPreferedLanguageCode()
        {
            var lc = LoadedLanguageCode;
            if (String.IsNullOrEmpty(lc))
            {
                try
                {
                    lc = GetLanguageCode();
                }
                catch (Exception ex)
                {

                }

            }

            // Throws if lc is still null because GetLanguageCode threw.
            return lc.ToLower();
        }

        /// <summary>
        /// Takes the user's selected code, or else the device code, and returns it only if its
        /// trimmed form is a key of Languages. The value returned is the untrimmed one, and keys
        /// match case-sensitively. Anything else, including a missing service or any exception,
        /// gives DefaultLanguageCode; for example, a device code of "pt" yields "en".
        /// </summary>
        public static string GetLanguageCode()
        {
            try
            {
                if ((languageSelectionService != null) || Mvx.IoCProvider.CanResolve<ILanguageSelectionService>())
                {
                    languageSelectionService = Mvx.IoCProvider.Resolve<ILanguageSelectionService>();
                    string lc = languageSelectionService.GetSelectedLanguageCode();

                    if (String.IsNullOrEmpty(lc))
                    {
                        lc = languageSelectionService.GetDeviceLanguageCode();
                    }

                    if (lc != null && Languages.ContainsKey(lc.Trim()))
                    {
                        return lc;
                    }
                }
            }
            catch (Exception ex)
            {

            }

            return DefaultLanguageCode;
        }

        /// <summary>
        /// The same code as FileResources.DefaultLanguage, which text lookups fall back to.
        /// </summary>
        public static string DefaultLanguageCode = "en";
        /// <summary>
        /// The codes the app accepts from the language service, with their display names. The
        /// presence checks below take these keys as their languages.
        /// </summary>
        public static Dictionary<string, string> Languages = new Dictionary<string, string>()
        {
            { "en", "English" },
            { "cs", "Česky" },
            { "pl", "Polski" },
            { "ru", "Русский" },
            { "jp", "日本語"},
            { "ar", "العربية"},
            { "it", "Italiano"},
            { "fr", "Français"},
            { "es", "Español"},
            { "de", "Deutsch"}
        };

        public static Dictionary<string, string> MatchingLanguages = new Dictionary<string, string>()
        {
            { "PriteBex App", "en"},
            { "Diferencial do Bebê", "pt"}
        };

        public static string[] RtlLanguages = new[] { "ar" };
        public static string[] WideCoachMessageLanguages = new[] { "jp" };

        /// <summary>
        /// The codes IsLatinAlphabetLanguage accepts. It also lists codes that are not in
        /// Languages, so the check answers for any loaded code.
        /// </summary>
        public static string[] LatinAlphabetLanguages = new[] { "en", "cs", "pl", "ro", "da", "hr", "hu", "de", "nl", "nb", "pt", "sk", "es", "sv", "fi", "tr", "gr", "it", "fr", "es" };

        /// <summary>
        /// Holds the key/value texts for one language at a time. The JSON loader fills it, and
        /// EnsureResourcesAreLoadedAsync adds the longer texts under fixed keys.
        /// </summary>
        public class StringResourcesStringValues
        {
            /// <summary>
            /// May be the fallbackValues dictionary itself, in which case writes through the
            /// indexer change the fallback too.
            /// </summary>
            private Dictionary<string, string> values;
            /// <summary>
            /// Code of the last load, used to skip reloading the same language.
            /// </summary>
            private string selectedLanguage;
            private readonly Dictionary<string, string> fallbackValues;

            public string this[string key]
            {
                // The first read loads the language GetLanguageCode picks. A key absent from the
                // loaded dictionary throws KeyNotFoundException.
                get
                {
                    if (values == null)
                    {
                        LoadSmallResourceValues();
                    }

                    return values[key];
                }
                // Needs a prior load, because the setter does not load. It writes into whichever
                // dictionary is current.
                set
                {
                    values[key] = value;
                }
            }

            /// <summary>
            /// An empty code means the one GetLanguageCode picks. A code equal to the last load
            /// returns at once and keeps entries added through the indexer. A different code
            /// replaces the whole dictionary, dropping those entries until the loader sets them
            /// again.
            /// </summary>
            public void LoadSmallResourceValues(string languageCode = null)
            {
                if (String.IsNullOrEmpty(languageCode))
                {
                    languageCode = GetLanguageCode();
                }

                if (selectedLanguage == languageCode)
                {
                    return;
                }

                selectedLanguage = languageCode;

                var smallResources = GetSmallResourceFromFile(languageCode);
                // When the JSON gives no dictionary, the two fallback entries take its place.
                values = smallResources ?? fallbackValues;
            }

            /// <summary>
            /// English defines the expected keys. Every language in the argument must have each of
            /// them with a non-empty value, and keys that only other languages have are ignored.
            /// The loop keeps going after a failure rather than returning early.
            /// </summary>
            public bool AreSmallResourcesPresentForAllLanguages(Dictionary<string, string> languages)
            {
                //english has basic naming and if none are present then the resource file is missing
                var englishLanguageCode = "en";
                var englishSmallResources = GetSmallResourceFromFile(englishLanguageCode);
                if (isDebugging)
                {

                }

                var result = true;
                foreach (var language in languages)
                {
                    var smallResources = GetSmallResourceFromFile(language.Key);

                    foreach (var englishKeyValue in englishSmallResources)
                    {
                        if (!smallResources.ContainsKey(englishKeyValue.Key))
                        {
                            if (isDebugging)
                            {

                            }

                            result = false;
                        }
                        else if (String.IsNullOrEmpty(smallResources[englishKeyValue.Key]))
                        {
                            if (isDebugging)
                            {

                            }

                            result = false;
                        }
                    }

                    if (isDebugging)
                    {

                    }
                }

                if (isDebugging)
                {

                }

                return result;
            }

            /// <summary>
            /// Reads smallresources.json for the language, or English when that gives nothing, and
            /// deserializes it with Newtonsoft.Json. The as-cast yields null if the result is not a
            /// string dictionary.
            /// </summary>
            private Dictionary<string, string> GetSmallResourceFromFile(string languageCode)
            {
                var smallresourcesString = StringResources.FileResources.Value.GetTextResourceFromFile("smallresources.json", languageCode);
                Dictionary<string, string> smallresources;

                using (var stringReader = new StringReader(smallresourcesString))
                using (var jsonReader = new JsonTextReader(stringReader))
                {
                    var jsonSerializer = new JsonSerializer();
                    smallresources = jsonSerializer.Deserialize(jsonReader, typeof(Dictionary<string, string>)) as Dictionary<string, string>;
                }

                return smallresources;
            }

            /// <summary>
            /// Like the setter, this needs values loaded first.
            /// </summary>
            public bool Exists(string key)
            {
                return values.ContainsKey(key);
            }

            /// <summary>
            /// Sums CountWords over each trimmed value. A null dictionary sums to zero.
            /// </summary>
            private static void CountWordsInResource(Dictionary<string, string> smallresources)
            {
                var sum = 0;
                if (smallresources != null)
                {
                    foreach (var value in smallresources)
                    {
                        sum += CountWords(value.Value.Trim());
                    }
                }
            }

            /// <summary>
            /// A whitespace character closes a word only when the character before it was not
            /// whitespace, and the flags carry that fact one step late. Trace of "a  b": 'a' sets
            /// prevLast, the first space counts 1, the second space counts nothing, and 'b' is
            /// counted at the end, giving 2. Leading whitespace counts nothing.
            /// </summary>
            private static int CountWords(string text)
            {
                var wordCount = 0;
                var last = false;
                var prevLast = false;
                for (var i = 0; i < text.Length; i++)
                {
                    if (prevLast)
                    {
                        last = true;
                    }

                    if (char.IsWhiteSpace(text[i]))
                    {
                        if (last)
                        {
                            wordCount++;
                            last = false;
                        }

                        prevLast = false;
                    }
                    else
                    {
                        prevLast = true;
                    }
                }

                // A word running up to the end is counted here, a one-character one included.
                if (prevLast)
                {
                    wordCount++;
                }

                return wordCount;
            }

            /// <summary>
            /// The two entries used when the JSON cannot be turned into a dictionary.
            /// </summary>
            public StringResourcesStringValues()
            {
                fallbackValues = new Dictionary<string, string>()
                {
                    {"unrecognizedresource","?"},
                    {"AppName",StringResources.AppName }
                };
            }
        }

        /// <summary>
        /// Static, readonly and false, so the empty debugging branches never run.
        /// </summary>
        private static readonly bool isDebugging = false;

        /// <summary>
        /// Clearing the flag makes the next load read the language code and all texts again instead
        /// of returning early.
        /// </summary>
        public static async Task ReloadResourcesAsync()
        {
            FilesAreInitialized = false;
            await EnsureResourcesAreLoadedAsync();
        }

        /// <summary>
        /// Passes through to the shared FileResources instance.
        /// </summary>
        public static string[] GetModelResourcesNames()
        {
            return StringResources.FileResources.Value.GetModelResourcesNames();
        }

        public static Stream GetModelResourceStream(string sourceModelResourceName)
        {
            return StringResources.FileResources.Value.GetModelResourceStream(sourceModelResourceName);
        }

        /// <summary>
        /// While another load is running, callers poll every 500 ms, then return once the flag
        /// shows that load finished.
        /// </summary>
        public static async Task EnsureResourcesAreLoadedAsync()
        {
            while (filesAreInitializing)
            {
                await Task.Delay(500);
            }

            if (FilesAreInitialized)
            {
                return;
            }
            // The finally below clears this flag even when a step throws, so later callers do not
            // wait forever and the next one loads again.
            filesAreInitializing = true;
            try
            {
                // Order matters here. The language code comes first, then the JSON values, because
                // the indexer setter below writes into the dictionary that load creates.
                LoadedLanguageCode = GetLanguageCode();
                Values.LoadSmallResourceValues(LoadedLanguageCode);

                // Each text falls back to English. When neither file is readable, the key is set
                // to null rather than removed.
                Values["Mood.Hungry.Solution"] = FileResources.Value.GetTextResourceFromFile("hungry.whattodo.md", LoadedLanguageCode);

                Values["Mood.Windy.Solution"] = FileResources.Value.GetTextResourceFromFile("windy.whattodo.md", LoadedLanguageCode);

                Values["Mood.Burpy.Solution"] = FileResources.Value.GetTextResourceFromFile("burpy.whattodo.md", LoadedLanguageCode);

                Values["Mood.Sleepy.Solution"] = FileResources.Value.GetTextResourceFromFile("sleepy.whattodo.md", LoadedLanguageCode);

                Values["Mood.Irritated.Solution"] = FileResources.Value.GetTextResourceFromFile("irritated.whattodo.md", LoadedLanguageCode);

                Values["Mood.Hungry.Recognition"] = FileResources.Value.GetTextResourceFromFile("hungry.howtorecognize.md", LoadedLanguageCode);

                Values["Mood.Windy.Recognition"] = FileResources.Value.GetTextResourceFromFile("windy.howtorecognize.md", LoadedLanguageCode);

                Values["Mood.Burpy.Recognition"] = FileResources.Value.GetTextResourceFromFile("burpy.howtorecognize.md", LoadedLanguageCode);

                Values["Mood.Sleepy.Recognition"] = FileResources.Value.GetTextResourceFromFile("sleepy.howtorecognize.md", LoadedLanguageCode);

                Values["Mood.Irritated.Recognition"] = FileResources.Value.GetTextResourceFromFile("irritated.howtorecognize.md", LoadedLanguageCode);

                Values["Mood.Hungry.Prevention"] = FileResources.Value.GetTextResourceFromFile("hungry.howtoprevent.md", LoadedLanguageCode);

                Values["Mood.Windy.Prevention"] = FileResources.Value.GetTextResourceFromFile("windy.howtoprevent.md", LoadedLanguageCode);

                Values["Mood.Burpy.Prevention"] = FileResources.Value.GetTextResourceFromFile("burpy.howtoprevent.md", LoadedLanguageCode);

                Values["Mood.Sleepy.Prevention"] = FileResources.Value.GetTextResourceFromFile("sleepy.howtoprevent.md", LoadedLanguageCode);

                Values["Mood.Irritated.Prevention"] = FileResources.Value.GetTextResourceFromFile("irritated.howtoprevent.md", LoadedLanguageCode);

                Values["Mood.Hungry.Tooltip"] = FileResources.Value.GetTextResourceFromFile("hungry.tooltip.md", LoadedLanguageCode);
                Values["Mood.Windy.Tooltip"] = FileResources.Value.GetTextResourceFromFile("windy.tooltip.md", LoadedLanguageCode);
                Values["Mood.Burpy.Tooltip"] = FileResources.Value.GetTextResourceFromFile("burpy.tooltip.md", LoadedLanguageCode);
                Values["Mood.Sleepy.Tooltip"] = FileResources.Value.GetTextResourceFromFile("sleepy.tooltip.md", LoadedLanguageCode);
                Values["Mood.Irritated.Tooltip"] = FileResources.Value.GetTextResourceFromFile("irritated.tooltip.md", LoadedLanguageCode);

                Values["IsTrial.Message"] = FileResources.Value.GetTextResourceFromFile("trialmessage.md", LoadedLanguageCode);
                Values["IsTrial.AppBootMessage"] = FileResources.Value.GetTextResourceFromFile("trialmessage.appboot.md", LoadedLanguageCode);

                Values["Disclaimer.Message"] = FileResources.Value.GetTextResourceFromFile("disclaimer.md", LoadedLanguageCode);
                Values["HowItWorks.Message"] = FileResources.Value.GetTextResourceFromFile("howitworks.md", LoadedLanguageCode);
                Values["HowToUse.Message"] = FileResources.Value.GetTextResourceFromFile("howtouseapp.md", LoadedLanguageCode);
                Values["HowToUseFirstBoot.Message"] = FileResources.Value.GetTextResourceFromFile("howtouseappfirstboot.md", LoadedLanguageCode);
                Values["FinalNotes.Message"] = FileResources.Value.GetTextResourceFromFile("afterpurchasedfinalnotes.md", LoadedLanguageCode);
                Values["About.Story"] = FileResources.Value.GetTextResourceFromFile("about.md", LoadedLanguageCode);
                Values["PurchaseSucces.Message"] = FileResources.Value.GetTextResourceFromFile("purchasesuccesmessage.md", LoadedLanguageCode);
                Values["FirstTry.Message"] = FileResources.Value.GetTextResourceFromFile("firsttrymessage.md", LoadedLanguageCode);
                Values["ThankYouForSupport.Message"] = FileResources.Value.GetTextResourceFromFile("thankyouforsupport.md", LoadedLanguageCode);
                Values["Appendix.Message"] = FileResources.Value.GetTextResourceFromFile("appendix.md", LoadedLanguageCode);

                // Runs last so mood names are read from the new language's values.
                MoodDataRepository.Instance.RefreshMoods();

                // Set before the in-progress flag is cleared, so a waiting caller finds it loaded.
                FilesAreInitialized = true;
            }
            finally
            {
                filesAreInitializing = false;
            }
        }

        /// <summary>
        /// Checks that every listed file exists as an embedded text resource for each language key,
        /// matching full names exactly. It returns false if any file is missing, but still goes
        /// through all of them.
        /// </summary>
        private static bool AreResourceFilesPresentForAllLanguages(Dictionary<string, string> languages)
        {
            var englishResources = new string[]
            {
                "smallresources.json",
                "hungry.whattodo.md",
                "windy.whattodo.md",
                "burpy.whattodo.md",
                "sleepy.whattodo.md",
                "irritated.whattodo.md",
                "hungry.howtorecognize.md",
                "windy.howtorecognize.md",
                "burpy.howtorecognize.md",
                "sleepy.howtorecognize.md",
                "irritated.howtorecognize.md",
                "hungry.tooltip.md",
                "windy.tooltip.md",
                "burpy.tooltip.md",
                "sleepy.tooltip.md",
                "irritated.tooltip.md",
                "hungry.howtoprevent.md",
                "windy.howtoprevent.md",
                "burpy.howtoprevent.md",
                "sleepy.howtoprevent.md",
                "irritated.howtoprevent.md",
                "trialmessage.md",
                "trialmessage.appboot.md",
                "disclaimer.md",
                "howitworks.md",
                "howtouseapp.md",
                "howtouseappfirstboot.md",
                "afterpurchasedfinalnotes.md",
                "about.md",
                "purchasesuccesmessage.md",
                "firsttrymessage.md",
                "thankyouforsupport.md"
            };

            var fileResourcesPresentForAllLanguages = true;
            foreach (var language in languages)
            {
                foreach (var englishResource in englishResources)
                {
                    if (!FileResources.Value.DoesResourceExists(englishResource, language.Key))
                    {
                        if (isDebugging)
                        {

                        }

                        fileResourcesPresentForAllLanguages = false;
                    }
                }

                if (isDebugging)
                {

                }
            }

            if (isDebugging)
            {

            }

            return fileResourcesPresentForAllLanguages;
        }
    }
}
