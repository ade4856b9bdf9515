// Stands in for Xamarin.Auth's account store (Xamarin.Auth.AccountStore): accounts per service kept in a
// file in the app's data folder (ANDROID_DATA, else a PriteBex folder under the local application data).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.Content;

namespace Xamarin.Auth
{
    public class AccountStore
    {
        private const string FileName = "accounts.json";
        private static readonly object gate = new object();
        private readonly string path;

        private AccountStore(string path)
        {
            this.path = path;
        }

        public static AccountStore Create(Context context)
        {
            var folder = Environment.GetEnvironmentVariable("ANDROID_DATA");
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PriteBex");
            }

            return new AccountStore(Path.Combine(folder, FileName));
        }

        /// <summary>
        /// Stores the account for the service, in place of a stored account of the same user name.
        /// </summary>
        public void Save(Account account, string serviceId)
        {
            lock (gate)
            {
                var records = ReadRecords();
                records.RemoveAll(r => r.ServiceId == serviceId && r.Username == account.Username);
                records.Add(new AccountRecord
                {
                    ServiceId = serviceId,
                    Username = account.Username,
                    Properties = new Dictionary<string, string>(account.Properties)
                });

                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, JsonSerializer.Serialize(records));
            }
        }

        /// <summary>
        /// Fresh copies of the stored accounts of the service.
        /// </summary>
        public IEnumerable<Account> FindAccountsForService(string serviceId)
        {
            lock (gate)
            {
                return ReadRecords()
                    .Where(r => r.ServiceId == serviceId)
                    .Select(ToAccount)
                    .ToList();
            }
        }

        private static Account ToAccount(AccountRecord record)
        {
            var account = new Account(record.Username);
            foreach (var property in record.Properties ?? new Dictionary<string, string>())
            {
                account.Properties[property.Key] = property.Value;
            }

            return account;
        }

        private List<AccountRecord> ReadRecords()
        {
            if (!File.Exists(path))
            {
                return new List<AccountRecord>();
            }

            return JsonSerializer.Deserialize<List<AccountRecord>>(File.ReadAllText(path)) ?? new List<AccountRecord>();
        }

        private class AccountRecord
        {
            public string ServiceId { get; set; }

            public string Username { get; set; }

            public Dictionary<string, string> Properties { get; set; }
        }
    }
}
