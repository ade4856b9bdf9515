// Stands in for Android.Provider.Settings.Secure: the device's secure settings (its Android id).
using System;
using System.Security.Cryptography;
using System.Text;
using Android.Content;

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            public static string GetString(ContentResolver resolver, string name)
            {
                if (name != AndroidId)
                {
                    return null;
                }

                // A stable 64-bit id per device and app signing, as Android 8+ gives.
                var hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Android.App.AndroidDevice.PackageName));
                return Convert.ToHexString(hash, 0, 8).ToLowerInvariant();
            }
        }
    }
}
