using MelriVik.Mobile.POS.Core.Domain.Terminals;

namespace MelriVik.Mobile.POS.Core.Domain.Items
{
    /// <summary>
    /// An item's place on a page of a store's PLU menu.
    /// </summary>
    public class PLUMenuRetailItem
    {
        public RetailItem Item { get; set; }

        public Store Store { get; set; }

        public int PageId { get; set; }

        public int PageIndex { get; set; }
    }
}
