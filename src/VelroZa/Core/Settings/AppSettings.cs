/*
 * Reassignable static values for the support contact and the store identifier.
 */
namespace VelroZa.Core.Settings
{
    internal static class AppSettings
    {
        public static string SupportMailAdress = "support@app-support.example";

        public static string AppStoreIdApple = "APPLE_APP_STORE_ID";
    }
}
