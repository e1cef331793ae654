/*
 * An image entity whose id comes through EntityBase, holding the image text and its size.
 */
using MelriVik.Mobile.POS.Core.Domain.Base;
using MelriVik.Mobile.POS.Core.Domain.Items;

namespace MelriVik.Mobile.POS.Core.Domain.Images
{
    public class ImageView : EntityBase
    {
        /// <summary>
        /// The parameterless constructor leaves the id to EntityBase's own default.
        /// </summary>
        public ImageView()
        {
        }

        public ImageView(string id)
            : base(id)
        {
        }

        /// <summary>
        /// The image, base64 encoded.
        /// </summary>
        public string Image { get; set; }

        /// <summary>
        /// ImgSize is settable apart from Image; nothing here checks them against each other.
        /// </summary>
        public ImageSize ImgSize { get; set; }
    }
}
