using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace VelroZa.Tests
{
    /// <summary>
    /// Starts host/ as a user would: a child process with its own data folder (kept between two
    /// starts of one session), the user's commands on standard input and what the device shows on
    /// standard output.
    /// </summary>
    internal sealed class HostSession
    {
        public string DataFolder { get; } = Path.Combine(Path.GetTempPath(), "velroza-host-" + Guid.NewGuid().ToString("N"));

        public Dictionary<string, string> Settings { get; } = new Dictionary<string, string>();

        public string Log { get; private set; }

        public HostSession()
        {
            Directory.CreateDirectory(DataFolder);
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
