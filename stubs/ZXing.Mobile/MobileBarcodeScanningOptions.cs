// Stands in for ZXing.Net.Mobile's scan options (ZXing.Mobile.MobileBarcodeScanningOptions): the code
// formats the scanner looks for.
using System.Collections.Generic;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        /// <summary>
        /// Formats to recognise; empty means any.
        /// </summary>
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
    }
}
