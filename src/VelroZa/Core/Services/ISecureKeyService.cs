/*
 * Asynchronous key storage that saves and retrieves named string values.
 */
using System.Threading.Tasks;

namespace VelroZa.Core.Services
{
    public interface ISecureKeyService
    {
        Task SaveKey(string name, string value);
        Task<string> RetrieveKey(string name);
    }
}
