/*
 * A special-case item that ItemService's masked barcode lookup turns into ItemNotFoundException;
 * the parameterless constructor leaves its id null.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Items.SpecialCase
{
    public class UnknownItem : RetailItem
    {
        public UnknownItem()
            : base(null)
        {
        }

        public UnknownItem(string itemId)
            : base(itemId)
        {
        }
    }
}
