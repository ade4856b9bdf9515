/*
 * Reads the app's name and version.
 */
namespace VelroZa.Services
{
    public interface IManifestService
    {
        string GetAppName();
        string GetAppVersion();
    }
}
