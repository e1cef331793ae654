using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Domain.Barcodes
{
    /// <summary>
    /// Barcodes that start with <see cref="Prefix"/> carry, after it, one value per segment, in segment order.
    /// </summary>
    public class BarcodeMask
    {
        public BarcodeMask(string prefix, string mask)
        {
            Prefix = prefix;
            Mask = mask;
            Segments = new List<Segment>();
        }

        public int Id { get; set; }

        public string Prefix { get; private set; }

        public string Mask { get; private set; }

        public List<Segment> Segments { get; private set; }

        /// <summary>
        /// A run of <see cref="Length"/> digits whose meaning <see cref="Char"/> gives.
        /// </summary>
        public class Segment
        {
            public const string ItemChar = "I";
            public const string PriceChar = "P";
            public const string QuantityChar = "Q";

            public Segment(string ch, int length)
            {
                Char = ch;
                Length = length;
            }

            public string Char { get; private set; }

            public int Length { get; private set; }

            /// <summary>
            /// Number of the segment's last digits that are decimals.
            /// </summary>
            public int Decimals { get; set; }
        }
    }
}
