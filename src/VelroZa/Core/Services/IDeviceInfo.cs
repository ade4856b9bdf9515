/*
 * Supplies the device's preferred language codes as an array.
 */
namespace VelroZa.Core.Services
{
    public interface IDeviceInfo
    {
        string[] GetPreferredLanguageCodes();
    }
}
