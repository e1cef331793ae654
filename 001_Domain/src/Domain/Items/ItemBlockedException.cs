using System;

namespace MelriVik.Mobile.POS.Core.Domain.Items
{
    /// <summary>
    /// The item is blocked for sale on the POS.
    /// </summary>
    public class ItemBlockedException : Exception
    {
        public ItemBlockedException(string itemId)
            : base(string.Format("Item {0} is blocked", itemId))
        {
        }
    }
}
