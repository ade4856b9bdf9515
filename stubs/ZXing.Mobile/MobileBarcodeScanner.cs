// Stands in for ZXing.Net.Mobile's camera scanner (ZXing.Mobile.MobileBarcodeScanner): the camera sees
// the QR code whose text is in the file named by ANDROID_CAMERA; without it the user cancels the scan.
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Util;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        private const string Tag = "MobileBarcodeScanner";

        public bool UseCustomOverlay { get; set; }

        public string TopText { get; set; }

        public string BottomText { get; set; }

        /// <summary>
        /// The scanned QR code, or null for a cancelled scan (no camera picture, or a QR code is
        /// not among the formats looked for).
        /// </summary>
        public Task<Result> Scan(MobileBarcodeScanningOptions options)
        {
            var formats = options?.PossibleFormats;
            if (formats != null && formats.Count > 0 && !formats.Contains(BarcodeFormat.QR_CODE))
            {
                Log.Info(Tag, "scan cancelled: no code of the wanted formats in sight");
                return Task.FromResult<Result>(null);
            }

            var picture = Environment.GetEnvironmentVariable("ANDROID_CAMERA");
            if (string.IsNullOrEmpty(picture) || !File.Exists(picture))
            {
                Log.Info(Tag, "scan cancelled");
                return Task.FromResult<Result>(null);
            }

            var text = File.ReadAllText(picture).TrimEnd('\r', '\n');
            Log.Info(Tag, "scanned a QR code");
            return Task.FromResult(new Result(text, null, null, BarcodeFormat.QR_CODE));
        }
    }
}
