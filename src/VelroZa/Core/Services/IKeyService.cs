/*
 * Saves and retrieves string values by name, synchronously.
 */
namespace VelroZa.Core.Services
{
    public interface IKeyService
    {
        void SaveKey(string name, string value);
        string RetrieveKey(string name);
    }
}
