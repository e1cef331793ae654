using System;

namespace MelriVik.Mobile.POS.Core.Domain.Items
{
    /// <summary>
    /// A barcode that matches a barcode mask names an item that is not on file.
    /// </summary>
    public class ItemNotFoundException : Exception
    {
        public ItemNotFoundException(string itemId)
            : base(string.Format("Item {0} not found", itemId))
        {
        }
    }
}
