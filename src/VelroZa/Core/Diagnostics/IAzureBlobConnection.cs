/*
 * Uploads blob text for each batch id, reporting success and whether an upload is in progress.
 */
using System.Threading.Tasks;

namespace VelroZa.Core.Diagnostics
{
    public interface IAzureBlobConnection
    {
        bool IsSending { get; }

        Task<bool> TrySendAsync(string blob, string batchId);
    }
}
