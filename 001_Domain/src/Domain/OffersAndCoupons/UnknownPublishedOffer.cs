/*
 * A PublishedOffer subtype that adds nothing but its type, for type tests.
 */
namespace MelriVik.Mobile.POS.Core.Domain.OffersAndCoupons
{
    public class UnknownPublishedOffer : PublishedOffer
    {
        public UnknownPublishedOffer(string id)
            : base(id)
        {
        }
    }
}
