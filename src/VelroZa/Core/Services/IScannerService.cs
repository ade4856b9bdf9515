/*
 * Scans a QR code asynchronously and returns its text.
 */
using System.Threading.Tasks;

namespace VelroZa.Core.Services
{
    internal interface IScannerService
    {
        Task<string> ScanQrCode();
    }
}
