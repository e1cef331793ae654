/*
 * An item as the POS sells it: its tax group, unit price, flags for what must be keyed in,
 * blocking and cross-selling, and its variants, units of measure and images. The constructor
 * starts the three lists empty, so callers can add to them without a null check.
 */
using System;
using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Domain.Items
{
    public class RetailItem : Item
    {
        public RetailItem(string id)
            : base(id)
        {
            Variants = new List<Variant>();
            ItemUnitOfMeasures = new List<ItemUnitOfMeasure>();
            Images = new List<ItemImage>();
        }

        public string Detail { get; set; }

        public string TaxGroupId { get; set; }

        public decimal UnitPrice { get; set; }

        public bool ZeroPriceValid { get; set; }

        public bool DiscountAllowed { get; set; }

        public bool MustKeyInPrice { get; set; }

        public bool MustKeyInQty { get; set; }

        public bool MustKeyInComment { get; set; }

        public bool ScaleItem { get; set; }

        /// <summary>
        /// When this is set, ItemService's barcode lookup throws ItemBlockedException.
        /// </summary>
        public bool Blocked { get; set; }

        public DateTime BlockedDate { get; set; }

        public DateTime ActivateDate { get; set; }

        public bool CrossSellingExists { get; set; }

        /// <summary>
        /// The barcode the item was found by, if any.
        /// </summary>
        public Barcode Barcode { get; set; }

        public Variant SelectedVariant { get; set; }

        public List<Variant> Variants { get; set; }

        public List<ItemUnitOfMeasure> ItemUnitOfMeasures { get; set; }

        public List<ItemImage> Images { get; set; }
    }
}
