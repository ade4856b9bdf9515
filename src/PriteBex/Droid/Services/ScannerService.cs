/*
 * Opens the ZXing camera scanner with its default overlay and status texts, restricted to QR
 * codes, and returns the decoded text, or null when the scan yields no result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VelroZa.Core.Services;
using ZXing;
using ZXing.Mobile;

namespace PriteBex.Droid.Services
{
    public class ScannerService : IScannerService
    {

        public async Task<string> ScanQrCode()
        {
            MobileBarcodeScanningOptions options = new MobileBarcodeScanningOptions();
            // Restricting to QR_CODE means other barcode formats are not decoded.
            options.PossibleFormats = new List<BarcodeFormat>() { ZXing.BarcodeFormat.QR_CODE };


            MobileBarcodeScanner scanner = new MobileBarcodeScanner();

            scanner.UseCustomOverlay = false;
            scanner.TopText = "Hold camera up to the coupon to scan";
            scanner.BottomText = "Coupon will automatically scan";

            var result = await scanner.Scan(options);
            // A null result from the scanner becomes a null string rather than an exception.
            return result?.Text;
        }
    }
}
