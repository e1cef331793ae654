/*
 * Maps the web-service image view onto the domain ImageView, copying its id and image and nothing
 * else.
 */
using MelriVik.Mobile.POS.Core.Domain.Images;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.WS.Images
{
    public class ImageFactory
    {
        public ImageView BuildEntity(DordaVia.Contracts.Data.ImageView imageView)
        {
            return new ImageView(imageView.Id)
            {
                Image = imageView.Image
            };
        }
    }
}
