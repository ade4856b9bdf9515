/*
 * Wraps Xamarin.Essentials SecureStorage and ignores any exception it throws. As a result, a
 * failed save passes silently.
 */
using System.Threading.Tasks;

namespace VelroZa.Core.Services
{
    using System;

    using Xamarin.Essentials;

    internal class SecureKeyService : ISecureKeyService
    {
        public async Task SaveKey(string name, string value)
        {
            try
            {
                await SecureStorage.SetAsync(name, value);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns null both when the key is absent and when SecureStorage throws, so callers
        /// cannot tell these cases apart.
        /// </summary>
        public async Task<string> RetrieveKey(string name)
        {
            string keyValue = null;
            try
            {
                keyValue = await SecureStorage.GetAsync(name);
            }
            catch (Exception)
            {
            }

            return keyValue;
        }
    }
}
