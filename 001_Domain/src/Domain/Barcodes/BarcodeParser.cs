/*
 * Matches a scanned barcode against barcode masks and splits it into fixed-length segment values.
 * Parse tries the masks in enumeration order and returns the first match from Match. When none
 * matches, it still returns a result holding the barcode with a null mask, so callers get a
 * non-null result and check its mask instead.
 */
using System;
using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Domain.Barcodes
{
    public class BarcodeParser
    {
        public static BarcodeParseResult Parse(IEnumerable<BarcodeMask> masks, string barcode)
        {
            foreach (var currentMask in masks)
            {
                var matchResult = Match(currentMask, barcode);

                if (matchResult != null)
                {
                    return matchResult;
                }
            }

            return new BarcodeParseResult(barcode, null);
        }

        private static BarcodeParseResult Match(BarcodeMask mask, string barcode)
        {
            // A mask without a prefix never matches, not even an empty barcode.
            if (string.IsNullOrEmpty(mask.Prefix))
            {
                return null;
            }

            if (!barcode.StartsWith(mask.Prefix))
            {
                return null;
            }
            
            var result = new BarcodeParseResult(barcode, mask);
            //Continue the barcode removing prefix
            var remainBarcode = barcode.Substring(mask.Prefix.Length);

            // Segments consume consecutive characters after the prefix. Example: prefix "21",
            // segments of length 5 and 5, and barcode "211234567890X" give "12345" and "67890".
            // The trailing "X" is ignored and the mask still matches.
            foreach (var segment in mask.Segments)
            {
                //A barcode too short for the mask's segments does not match it
                if (remainBarcode.Length < segment.Length)
                {
                    return null;
                }

                result.BarcodeSegmentsValues.Add(new BarcodeParseResult.BarcodeSegmentValue
                {
                    Segment = segment,
                    Value = remainBarcode.Substring(0, segment.Length),
                });

                //Continue the barcode removing the value found.
                remainBarcode = remainBarcode.Substring(segment.Length);
            }

            return result;
        }
	}
}
