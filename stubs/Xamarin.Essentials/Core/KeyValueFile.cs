// Stands in for the storage under Xamarin.Essentials' Preferences and SecureStorage (Android keeps
// them in the app's data folder): a JSON file of string values in ANDROID_DATA, else in a PriteBex
// folder under the user's local application data, written through on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Caches the file's contents on first use and never rereads them; each change goes to a .tmp
    /// file that is then moved over the old one. Values are kept as plain text, whereas
    /// Xamarin.Essentials' SecureStorage on Android encrypts them.
    /// </summary>
    internal class KeyValueFile
    {
        private readonly string fileName;
        private Dictionary<string, string> values;

        public KeyValueFile(string fileName)
        {
            this.fileName = fileName;
        }

        private string FilePath
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("ANDROID_DATA");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "PriteBex");
                }

                return Path.Combine(folder, fileName);
            }
        }

        public string Get(string key)
        {
            lock (this)
            {
                return Load().TryGetValue(key, out var value) ? value : null;
            }
        }

        public void Set(string key, string value)
        {
            lock (this)
            {
                var current = Load();
                if (value == null)
                {
                    current.Remove(key);
                }
                else
                {
                    current[key] = value;
                }

                var path = FilePath;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(current));
                File.Move(path + ".tmp", path, true);
            }
        }

        private Dictionary<string, string> Load()
        {
            if (values == null)
            {
                var path = FilePath;
                values = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                    : new Dictionary<string, string>();
            }

            return values;
        }
    }
}
