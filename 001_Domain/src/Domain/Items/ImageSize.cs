/*
 * Width and height for requesting an item image at a given size.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Items
{
    public class ImageSize
    {
        public ImageSize(int width, int height)
        {
            Width = width;
            // Both values are stored as given, without checks, and stay settable later.
            Height = height;
        }

        public int Width { get; set; }

        public int Height { get; set; }
    }
}
