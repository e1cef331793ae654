using MelriVik.Mobile.POS.Core.Domain.Items;

namespace MelriVik.Mobile.POS.Core.Domain.Barcodes
{
	/// <summary>
	/// Plain holder. RetailItem may be null, so check it before reading the item.
	/// </summary>
	public class BarcodeLookupResult
	{
        /// <summary>
        /// The item the barcode represents. Can be null.
        /// </summary>
        public RetailItem RetailItem { get; set; }

        /// <summary>
        /// The quantity the barcode represents.
        /// </summary>
        public decimal Qty { get; set; }

        /// <summary>
        /// The price the barcode represents.
        /// </summary>
        public decimal Price { get; set; }
	}
}
