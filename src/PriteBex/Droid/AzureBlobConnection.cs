/*
 * Never reports sending, and every send completes at once with true, ignoring its arguments.
 */
using System.Threading.Tasks;
using VelroZa.Core.Diagnostics;

internal class AzureBlobConnection : IAzureBlobConnection
{
	public bool IsSending => false;

	public Task<bool> TrySendAsync(string blob, string batchId) => Task.FromResult(true);
}
