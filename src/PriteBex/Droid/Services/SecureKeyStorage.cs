/*
 * Stores named string values as properties of one Xamarin.Auth account, found by the fixed service
 * name and username. The account is created and saved the first time it is looked up, so both
 * saving and reading work on a fresh install.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using VelroZa.Core.Services;
using Xamarin.Auth;

namespace PriteBex.Droid.Services
{
    public class SecureKeyStorage : IKeyService
    {
        private const string AppName = "enbyin";

        private const string AccountName = "BabyKeyStorageName";

        public void SaveKey(string name, string value)
        {
            var account = GetCurrentKeyStoreAccount();
            // Existing names are overwritten and new names added, then the whole account is saved
            // again under the service name.
            if (account.Properties.ContainsKey(name))
            {
                account.Properties[name] = value;
            }
            else
            {
                account.Properties.Add(name, value);
            }

            AccountStore.Create(Application.Context).Save(account, AppName);
        }

        /// <summary>
        /// Returns an empty string when the name has never been saved. Only a missing key is
        /// caught; other exceptions reach the caller.
        /// </summary>
        public string RetrieveKey(string name)
        {
            var value = string.Empty;
            try
            {
                var account = GetCurrentKeyStoreAccount();

                value = account.Properties[name];
            }
            catch (KeyNotFoundException)
            {

            }

            return value;
        }

        private Account GetCurrentKeyStoreAccount()
        {
            // SingleOrDefault throws if more than one stored account matches the username.
            var account = AccountStore.Create(Application.Context)
                          .FindAccountsForService(AppName)
                          .SingleOrDefault(a => a.Username == AccountName);

            if (account == null)
            {
                account = new Account(AccountName);
                AccountStore.Create(Application.Context).Save(account, AppName);
            }
            return account;
        }
    }
}
