namespace MelriVik.Mobile.POS.Core.Domain.Items
{
    /// <summary>
    /// The stock of an item (variant) in a store.
    /// </summary>
    public class Inventory
    {
        public string ItemId { get; set; }

        public string VariantId { get; set; }

        public string StoreId { get; set; }

        public string BaseUnitOfMeasure { get; set; }

        public decimal QtyInventory { get; set; }

        public decimal QtyActualInventory { get; set; }

        public decimal QtyExpectedStock { get; set; }

        public decimal QtySoldNotPosted { get; set; }
    }
}
