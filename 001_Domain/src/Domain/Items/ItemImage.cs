using MelriVik.Mobile.POS.Core.Domain.Images;

namespace MelriVik.Mobile.POS.Core.Domain.Items
{
    /// <summary>
    /// An image of an item; its id is the item's id.
    /// </summary>
    public class ItemImage : ImageView
    {
        public ItemImage()
        {
        }

        public ItemImage(string itemId)
            : base(itemId)
        {
        }
    }
}
