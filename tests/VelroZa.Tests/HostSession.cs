using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// Run in the host's process (DOTNET_STARTUP_HOOKS) for a session's purchased user: the test's own
/// call gives the store stand-in the full version. This assembly's module initializer points
/// ANDROID_DATA at a folder of its own, so it is set back to the session's data folder, which
/// HostSession makes the working directory.
/// </summary>
internal static class StartupHook
{
    internal const string FullVersion = "full_version_2523496b1720";

    public static void Initialize()
    {
        Environment.SetEnvironmentVariable("ANDROID_DATA", Environment.CurrentDirectory);
        Plugin.InAppBilling.CrossInAppBilling.AddOwnedProductForTest(FullVersion);
    }
}

namespace VelroZa.Tests
{
    /// <summary>
    /// Starts host/ as a user would: a child process with its own data folder (kept between two
    /// starts of one session), the user's commands on standard input and what the device shows on
    /// standard output.
    /// </summary>
    internal sealed class HostSession
    {
        /// <summary>
        /// The first start's questions answered and the tour done, as after a first day's use.
        /// </summary>
        private const string AnsweredSettings = "\"languageCode\":\"en\",\"AskedPreferredLanguageWhenDeviceLanguageWasAvailable\":\"True\",\"IsDisclaimerConfirmed\":\"True\","
            + "\"IsHowToUseTheAppShown\":\"True\",\"IsFinalNotesShown\":\"True\",\"IsFirstTryMessageShown\":\"True\",\"IsTourCompleted\":\"True\",\"TourStep\":\"255\"";

        public string DataFolder { get; } = Path.Combine(Path.GetTempPath(), "velroza-host-" + Guid.NewGuid().ToString("N"));

        public Dictionary<string, string> Settings { get; } = new Dictionary<string, string>();

        /// <summary>The user has bought the full version: StartupHook runs in the host before the app.</summary>
        public bool Purchased { get; set; }

        public string Log { get; private set; }

        public HostSession()
        {
            Directory.CreateDirectory(DataFolder);
        }

        /// <summary>
        /// A session whose first day is behind it: preferences.json holds the first start's answers,
        /// the tour done, and the given settings (JSON members, each after a comma).
        /// </summary>
        public static HostSession Answered(string settings = "")
        {
            var session = new HostSession();
            File.WriteAllText(Path.Combine(session.DataFolder, "preferences.json"), "{" + AnsweredSettings + settings + "}");
            return session;
        }

        /// <summary>The app's preferences as the session's data folder holds them now.</summary>
        public Dictionary<string, string> Preferences()
        {
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path.Combine(DataFolder, "preferences.json")));
        }

        /// <summary>Each `screen` of the output with what the device printed after it.</summary>
        public static string[] Screens(string output) => output.Split("activity: ").Skip(1).ToArray();

        /// <summary>The dialogs of a screen, the top one last.</summary>
        public static string[] Dialogs(string screen) => screen.Split("\ndialog: ").Skip(1).ToArray();

        /// <summary>The top dialog of a screen.</summary>
        public static string Dialog(string screen)
        {
            var start = screen.LastIndexOf("\ndialog:", StringComparison.Ordinal);
            Assert.True(start >= 0, "no dialog on the screen:\n" + screen);
            return screen.Substring(start);
        }

        public string Start(string intentData, params string[] commands)
        {
            var hostDll = typeof(Host.Program).Assembly.Location;
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = DataFolder,
            };
            start.ArgumentList.Add(hostDll);
            if (intentData != null)
            {
                start.ArgumentList.Add(intentData);
            }

            start.Environment["ANDROID_DATA"] = DataFolder;
            if (Purchased)
            {
                start.Environment["DOTNET_STARTUP_HOOKS"] = typeof(StartupHook).Assembly.Location;
            }

            foreach (var setting in Settings)
            {
                start.Environment[setting.Key] = setting.Value;
            }

            using var process = Process.Start(start);
            var output = process.StandardOutput.ReadToEndAsync();
            var log = process.StandardError.ReadToEndAsync();
            foreach (var command in commands)
            {
                process.StandardInput.WriteLine(command);
            }

            process.StandardInput.WriteLine("quit");
            if (!process.WaitForExit(120000))
            {
                process.Kill(true);
            }

            Log = log.Result;
            return output.Result;
        }
    }
}
