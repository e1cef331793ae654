/*
 * Builds barcode masks and their segments from the current row of a data reader; the caller
 * positions the reader and chooses the builder that matches the row's table.
 */
using System.Data;
using MelriVik.Mobile.POS.Core.Domain.Barcodes;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Items
{
    internal class BarcodeMaskFactory
    {

        internal static class MaskFieldNames
        {
            public const string Id = "ID";
            public const string Mask = "MASK";
            public const string Prefix = "PREFIX";
            public const string MaskType = "TYPE";
            public const string Description = "DESCRIPTION";
            public const string Symbology = "SYMBOLOGY";
            public const string NumberSeries = "NUMBER_SERIES";
        }

        internal static class MaskSegmentFieldNames
        {
            public const string Id = "Id";
            public const string Number = "Number";
            public const string Length = "LENGTH";
            public const string SegmentType = "TYPE";
            public const string Decimal = "DECIMALS";
            public const string Char = "CHAR";
        }

        public BarcodeMask BuildMaskEntity(IDataReader reader)
        {
            return new BarcodeMask(
                reader[MaskFieldNames.Prefix] as string,
                reader[MaskFieldNames.Mask] as string)
            {
                Id = reader[MaskFieldNames.Id] as int? ?? 0
            };
        }

        public BarcodeMask.Segment BuildMaskSegmentEntity(IDataReader reader)
        {
            // CHAR and LENGTH feed the Segment constructor; a LENGTH that is not a boxed Int32
            // becomes 0, and a CHAR that is not a string becomes null.
            return new BarcodeMask.Segment(
                reader[MaskSegmentFieldNames.Char] as string,
                reader[MaskSegmentFieldNames.Length] as int? ?? 0)
            {
                Decimals = (int) reader[MaskSegmentFieldNames.Decimal],
            };
        }
    }
}
