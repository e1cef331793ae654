using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Domain.Barcodes
{
    /// <summary>
    /// A barcode with the mask it matched (null when none) and the value of each of the mask's segments.
    /// </summary>
    public class BarcodeParseResult
    {
        public BarcodeParseResult(string barcode, BarcodeMask mask)
        {
            Barcode = barcode;
            Mask = mask;
            BarcodeSegmentsValues = new List<BarcodeSegmentValue>();
        }

        public string Barcode { get; private set; }

        public BarcodeMask Mask { get; private set; }

        public List<BarcodeSegmentValue> BarcodeSegmentsValues { get; private set; }

        public class BarcodeSegmentValue
        {
            public BarcodeMask.Segment Segment { get; set; }

            public string Value { get; set; }
        }
    }
}
