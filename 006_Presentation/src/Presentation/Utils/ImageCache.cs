using System.Collections.Generic;
using System.Linq;
using MelriVik.Mobile.POS.Core.Domain.Items;

namespace Presentation.Utils
{
    /// <summary>
    /// Item images fetched from the back office, kept by item id and size.
    /// </summary>
    public class ImageCache
    {
        private readonly List<ItemImage> images = new List<ItemImage>();

        public ItemImage GetItemFromCache(string itemId, ImageSize imageSize)
        {
            // List<T> is not thread-safe, so every read and write goes through this lock.
            lock (images)
            {
                // Sizes match by Width and Height values, not by ImageSize reference.
                return images.FirstOrDefault(i => i.Id == itemId && i.ImgSize.Width == imageSize.Width && i.ImgSize.Height == imageSize.Height);
            }
        }

        public void AddImageToCache(ItemImage image)
        {
            lock (images)
            {
                // Nothing checks for an existing entry. The same id and size added twice are both
                // kept, and lookups return the first one.
                images.Add(image);
            }
        }
    }
}
